/*
 * Tests the battle against the Golem on A-5. A strong tap wins and leaves a treasure box, and a
 * weak player dies and is sent back. The tests also check the damage floor of 1, critical
 * doubling, level-ups that follow skills, auto treasure skipping the box, and item 44 lowering
 * enemy HP.
 */
using UnityEngine;
using Xunit;

public class BattleTests
{
    // A-5 の敵 (Golem: HP 200, DEF 12, EXP 100, アイテム 60 を必ず落とす) の前へ
    static Enemy MeetGolem(MainMgr m, long str = 5)
    {
        Player player = Game.Find<Player>();
        player.str_base = str;
        player.RefreshTextParams();
        Game.GoTo(m, "A-5");
        Host.Run(10);
        Assert.True(m.isBattle);
        return Game.Find<Enemy>();
    }

    [Fact]
    public void TapsWinTheBattleAndTheTreasureIsTaken()
    {
        MainMgr m = Game.Start();
        MeetGolem(m, 1000);
        Assert.Equal("Golem  Lv 10", m.head_right_title);

        Host.Click(Host.Find("Golem"));
        Assert.NotNull(Host.Find("Slash"));
        // The 100 EXP from one kill is enough to level up at once, so the level-up effect is
        // already present.
        Assert.NotNull(Host.Find("Levelup"));
        Host.Run(25);
        Assert.Null(Game.Find<Enemy>());
        Assert.StartsWith("Lv 5  NEXT 10  HP ", m.head_left);
        // The battle stays on until the dropped box is opened.
        Assert.True(m.isBattle);

        Game.Click("front");
        Assert.Equal("A-5", m.base_title);
        Game.Click("Treasure");
        Assert.Null(Game.Find<PartsTreasure>());
        Assert.Equal(1, m.num_item[60]);
        Assert.Equal("You got Way-back Map!", m.head_right_message);
        Assert.False(m.isBattle);
        Assert.Equal("1", PlayerPrefs.GetString("num_item").Split(',')[60]);
    }

    [Fact]
    public void ADeadPlayerComesBackAliveSomeStepsBack()
    {
        MainMgr m = Game.Start();
        m.num_item[60] = 97;
        Player player = Game.Find<Player>();
        MeetGolem(m);

        // With the starting stats the player dies within 90 steps; the message then names 3 steps,
        // which takes the player from A-5 back to A-2 with full HP.
        Host.Run(90);
        Assert.True(player.isDead);
        Host.Run(30);
        Assert.Equal("Player is dead. I will return 3 steps.", m.head_right_message);
        Host.Run(130);
        Assert.Equal("A-2", m.base_title);
        Assert.False(player.isDead);
        Assert.Equal(player.hp_max, player.hp);
        Assert.True(m.isActive);
        Assert.False(m.isBattle);
    }

    [Fact]
    public void DamageIsAtLeastOneAndACriticalDoublesItWithAFlash()
    {
        MainMgr m = Game.Start();
        Player player = Game.Find<Player>();
        player.luck_base = 1000000;
        player.def_base = 1000;
        Enemy golem = MeetGolem(m);

        long before = golem.hp;
        bool critical = false;
        for (int i = 0; i < 60 && !critical; i++)
        {
            Host.Click(golem.gameObject);
            // A player critical shows as the manager going inactive during the white flash; each
            // tap takes 1 HP, or 2 on a critical, and with LUK 1000000 the chance is near the 20%
            // cap.
            critical = !m.isActive;
            Assert.Equal(critical ? 2 : 1, before - golem.hp);
            before = golem.hp;
            Host.Run(10);
        }
        Assert.True(critical);
        Assert.True(m.isActive);

        long hp = player.hp;
        // DEF 1000 floors the Golem's hit at 1, and exactly one hit is expected within 83 steps.
        Host.Run(83);
        Assert.Equal(hp - 1, player.hp);
    }

    [Fact]
    public void LevelUpsFollowSkillsZeroAndOne()
    {
        Game.Start();
        Player player = Game.Find<Player>();
        player.skill[0] = 50;
        player.skill[1] = 2;

        // 10 EXP with skill 0 at 50 and skill 1 at 2 is expected to end at level 2 with 5 EXP
        // left, STR 8 and max HP 40.
        player.EnemyBuster(10);
        Assert.Equal(2, player.level);
        Assert.Equal(5, player.exp);
        Assert.Equal(8, player.str_base);
        Assert.Equal(40, player.hp_max_base);
    }

    [Fact]
    public void AutoTreasureTakesTheDropAtOnce()
    {
        MainMgr m = Game.Start();
        m.isAutoEnemyTreasure = true;
        MeetGolem(m, 1000);

        Game.Click("Golem");
        Assert.Null(Game.Find<PartsTreasure>());
        Assert.Equal(1, m.num_item[60]);
        Assert.False(m.isBattle);
    }

    [Fact]
    public void Item44LowersEnemyHp()
    {
        MainMgr m = Game.Start();
        m.num_item[44] = 5000;
        Enemy golem = MeetGolem(m);
        Assert.Equal(100, golem.hp);
        Assert.Equal(200, golem.hp_max);
    }
}
