/*
 * Tests walking: arrows and keys move between the stages the data names, and moves can run through
 * the black fade or its slow form. It also covers holding an arrow to keep walking, stage events
 * tied to flags and items, and resuming at the last stage.
 */
using UnityEngine;
using Xunit;

public class WalkTests
{
    [Fact]
    public void ArrowsAndKeysWalkToTheStagesTheDataNames()
    {
        MainMgr m = Game.Start();

        Host.Click(Host.Find("front"));
        Assert.True(m.isActive);
        // During the move the front icon shows and play stays active; the icon is gone once A-2 is
        // reached.
        Assert.NotNull(Host.Find("IconFront"));
        Host.Run(25);
        Assert.Equal("A-2", m.base_title);
        Assert.Null(Host.Find("IconFront"));

        Game.Click("back");
        Assert.Equal("A-1", m.base_title);
        Assert.Equal("The mouth of the cave. Let's go deeper.", m.base_message);

        Host.HoldKey("up");
        Host.Run(25);
        Assert.Equal("A-2", m.base_title);

        Game.GoTo(m, "A-4");
        // A-4 has no front way, so front leaves the player there, while left goes down to B-1.
        Game.Click("front");
        Assert.Equal("A-4", m.base_title);
        Game.Click("left");
        Assert.Equal("B-1", m.base_title);
        Assert.Equal("You have come down a level. It is cold here.", m.base_message);

        Game.GoTo(m, "A-7");
        Game.Click("front");
        Assert.Equal("A-7", m.base_title);
        Assert.Equal("A dead end.", m.base_message);
    }

    [Fact]
    public void MoveFadeWalksThroughTheBlackFade()
    {
        MainMgr m = Game.Start();
        m.isMoveFade = true;
        SpriteRenderer black = Host.Find("Black").GetComponent<SpriteRenderer>();

        Host.Click(Host.Find("front"));
        Host.Run(10);
        // With isMoveFade the stage changes while the screen is fully black, and play stays active
        // through the fade.
        Assert.True(black.color.a >= 1f);
        Assert.Equal("A-2", m.base_title);
        Assert.True(m.isActive);
        Host.Run(12);
        Assert.True(black.color.a <= 0f);
        Assert.True(m.isActive);

        // ゆっくり消えて、終わりを MainMgr に伝える
        m.isForcedMoveFade = true;
        Host.Click(Host.Find("front"));
        Host.Run(10);
        Game.Find<Black>().FadeOutSlow();
        Host.Run(12);
        Assert.True(black.color.a > 0.5f);
        Host.Run(16);
        Assert.True(black.color.a <= 0f);
        Assert.Equal(100f, black.transform.position.y);
        Assert.False(m.isForcedMoveFade);
    }

    [Fact]
    public void HoldingAnArrowWalksOnFasterWithSkill4AndAKeyIsOneStep()
    {
        MainMgr m = Game.Start();
        int[] walked = new int[2];
        for (int i = 0; i < 2; i++)
        {
            // Skill 4 is 0 on the first pass and 15 on the second; holding front for 50 steps must
            // walk at least 3 stages, more with the skill, and walking stops once the arrow is
            // released.
            Game.Find<Player>().skill[4] = 15 * i;
            Game.GoTo(m, "B-1");
            Host.MouseDown(Host.Find("front"));
            Host.Run(50);
            Host.MouseUp(Host.Find("front"));
            Host.Run(25);
            walked[i] = m.distance;
            Host.Run(50);
            Assert.Equal(walked[i], m.distance);
        }
        Assert.True(walked[0] >= 3 && walked[1] > walked[0]);

        // A held key, unlike a held arrow, moves only one stage.
        Host.HoldKey("up");
        Host.Run(50);
        Assert.Equal(walked[1] + 1, m.distance);
        Host.HoldKey("down");
        Host.Run(50);
        Assert.Equal(walked[1], m.distance);
    }

    [Fact]
    public void StageEventsFollowFlagsItemsAndMapCodes()
    {
        MainMgr m = Game.Start();
        Stage stage = Game.Find<Stage>();

        // SetStage takes the floor letter and number: A-3 shows a message only once flag 2 is set,
        // and A-6 only while item 1 is held.
        stage.SetStage("A", 3);
        Assert.Equal("", m.base_message);
        Assert.True(stage.isFront && stage.isBack && !stage.isLeft);
        Assert.Equal("A-4", stage.move_front);
        Assert.Equal("A-2", stage.move_back);
        m.flag[2] = 1;
        stage.SetStage("A", 3);
        Assert.Equal("You remember the cat's words: at the fork, go left.", m.base_message);

        stage.SetStage("A", 6);
        Assert.Equal("", m.base_message);
        m.num_item[1] = 1;
        stage.SetStage("A", 6);
        Assert.Equal("Your Power Fruit tells you the rock could be moved.", m.base_message);

        stage.SetStage("A", 4);
        // A-4 is a fork with left and right ways but no front, and it sets isEnemyNone.
        Assert.True(stage.isLeft && stage.isRight && !stage.isFront && m.isEnemyNone);
        Assert.Equal("B-1", stage.move_left);
        Assert.Equal("A-5", stage.move_right);

        stage.SetStage("A", 7);
        Assert.False(stage.isFront);

        stage.SetStage("B", 1);
        Assert.False(stage.isBack);
        Assert.Equal(1, m.flag[54]);
    }

    [Fact]
    public void ANewStartIsOnTheLastStage()
    {
        MainMgr m = Game.Start();
        Game.Click("front");
        Game.Click("front");

        // Without clearing the saved data, the game resumes at A-3, distance 3, where the last
        // walk ended.
        m = Game.Start(newGame: false);
        Assert.Equal("A-3", m.base_title);
        Assert.Equal(3, m.distance);
    }
}
