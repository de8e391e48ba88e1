/*
 * Tests scene characters. It checks the cat's dialogue and the flags it sets, and the elder cat
 * that appears only once flag 2 is set. It also covers the sign and switch that clear the rock on
 * A-6, and the comparison rules that decide whether a Chara stays or a FlagDestroy object goes.
 */
using UnityEngine;
using Xunit;

public class CharaTests
{
    [Fact]
    public void TheCatTalksSetsFlagsAndShowsACopyThatCannotBeTapped()
    {
        MainMgr m = Game.Start();
        Game.Click("front");

        Game.Click("Cat01");
        Assert.Equal(1, m.flag[1]);
        Assert.Equal("Cat", m.head_right_title);
        Assert.Equal("Monsters live further in. Take care.", m.head_right_message);
        // The speaking picture is shown as a copy on the HeadRight sorting layer, with tapping
        // turned off.
        Chara picture = Host.Find("HeadRight").GetComponent<Chara>();
        Assert.False(picture.isClick);
        Assert.Equal("HeadRight", picture.GetComponent<Renderer>().sortingLayerName);

        // The second message and flag 2 come only on the fourth talk, and repeated talks keep a
        // single HeadRight copy.
        Game.Click("Cat01");
        Game.Click("Cat01");
        Assert.Equal(0, m.flag[2]);
        Game.Click("Cat01");
        Assert.Equal("You again? Take the left at the fork to go down.", m.head_right_message);
        Assert.Equal(1, m.flag[2]);
        Assert.Single(Host.Live(), g => g.name == "HeadRight");

        m.ShowHeadRightBase("", "");
        Host.Run(1);
        Assert.Null(Host.Find("HeadRight"));
    }

    [Fact]
    public void TheElderCatOnFloorBWaitsForTheFlag()
    {
        MainMgr m = Game.Start();
        Game.GoTo(m, "B-2");
        Assert.Null(Host.Find("Cat02"));

        m.flag[2] = 1;
        Game.GoTo(m, "B-2");
        // No steps run after the tap: flag 70 at 1 starts the ending on the next step, so the flag
        // is checked first.
        Game.Click("Cat02", 0);
        Assert.Equal("Elder Cat", m.head_right_title);
        Assert.Equal(1, m.flag[70]);
    }

    [Fact]
    public void TheSignTheSwitchAndTheRockOnA6()
    {
        MainMgr m = Game.Start();
        Game.GoTo(m, "A-6");

        Game.Click("Sign");
        Assert.Equal("Sign", m.head_right_title);
        Assert.Equal("There is a switch behind the rock.", m.head_right_message);
        Assert.NotNull(Host.Find("Rock"));
        Game.Click("Switch");
        Assert.Equal(1, m.flag[3]);

        Game.GoTo(m, "A-6");
        Assert.NotNull(Host.Find("Sign"));
        Assert.Null(Host.Find("Rock"));
    }

    [Theory]
    [InlineData("<", 0, 1)]
    [InlineData("<=", 1, 2)]
    [InlineData("==", 1, 2)]
    [InlineData(">=", 1, 0)]
    [InlineData(">", 2, 1)]
    public void CharaStaysAndFlagDestroyGoesWhileTheRuleHolds(string e, int holds, int fails)
    {
        MainMgr m = Game.Start();
        foreach (int v in new[] { holds, fails })
        {
            bool rule = v == holds;
            m.flag[5] = v;
            m.num_item[5] = 1;
            Assert.Equal(rule, Survives<Chara>("Chara", c => { c.condition_flag = 5; c.condition_flag_expression = e; c.condition_flag_num = 1; }));
            m.flag[5] = 1;
            m.num_item[5] = v;
            Assert.Equal(rule, Survives<Chara>("Chara", c => { c.condition_item_id = 5; c.condition_item_expression = e; c.condition_item_num = 1; }));
            m.flag[5] = v;
            Assert.Equal(!rule, Survives<FlagDestroy>("Floor", d => { d.condition_flag = 5; d.condition_flag_expression = e; d.condition_flag_num = 1; }));
        }
        m.flag[5] = 2;
        Assert.False(Survives<FlagDestroy>("Floor", d => { d.condition_flag = 5; d.condition_flag_expression = "!="; d.condition_flag_num = 1; }));
    }

    /// <summary>
    /// Sets the rule on the prefab itself, adding the component if missing, so the clone copies it.
    /// Then it runs one step and uses Unity's destroyed-object truth test to report whether the
    /// clone still exists.
    /// </summary>
    static bool Survives<T>(string kind, System.Action<T> rule) where T : Component, new()
    {
        GameObject prefab = (GameObject)Scenes.LoadPrefab("Prefabs/" + kind + "/Test");
        rule(prefab.GetComponent<T>() ?? prefab.AddComponent<T>());
        GameObject clone = Object.Instantiate(prefab);
        Host.Run(1);
        return clone;
    }
}
