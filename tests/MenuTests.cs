/*
 * Tests the bottom menu: tabs that open a fresh panel and close the others, the item and skill
 * lists, skill prices and caps, rebirth and return, saved settings, the map, and the ad treasure
 * that waits for a reborn player.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Lets the caller change the manager or player on a new game before the tab is tapped, so the
    /// panel is built from those values.
    /// </summary>
    static MainMgr Open(string tab, System.Action<MainMgr, Player> before = null)
    {
        MainMgr m = Game.Start();
        before?.Invoke(m, Game.Find<Player>());
        Game.Click(tab, 2);
        return m;
    }

    [Fact]
    public void TabsOpenTheirPanelAnewAndMainClosesIt()
    {
        Open("MenuBtnItem");
        // The selected tab swaps in its Selected sprite, and the main tab loses its selection.
        Assert.True(Game.Find<MenuBtnItem>().isSelected);
        Assert.False(Game.Find<MenuBtnMain>().isSelected);
        Assert.Equal("MenuBtnItemSelected", Host.Find("MenuBtnItem").GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotNull(Host.Find("MItem"));

        Game.Click("MenuBtnSkill", 2);
        Assert.Null(Host.Find("MItem"));
        Assert.NotNull(Host.Find("MSkill"));
        Assert.False(Game.Find<MenuBtnItem>().isSelected);

        Game.Click("MenuBtnMain", 2);
        Assert.Null(Host.Find("MSkill"));
        Assert.True(Game.Find<MenuBtnMain>().isSelected);
    }

    [Fact]
    public void ItemsShowOnlyWhatIsHeldAndDescribeIt()
    {
        MainMgr m = Open("MenuBtnItem", (m, p) => m.num_item[1] = 2);
        // Item 0 is not held, so its slot is hidden and tapping it leaves the text empty; item 1,
        // held twice, shows its name, count and effect.
        Assert.False(Host.Find("Item0").GetComponent<Renderer>().enabled);
        Game.Click("Item0", 1);
        Assert.Equal("", m.mitem_text);
        Game.Click("Item1", 1);
        Assert.Equal("Power Fruit x2\nSTR +1.", m.mitem_text);
    }

    [Fact]
    public void SkillsAreBoughtWithCrystals()
    {
        MainMgr m = Open("MenuBtnSkill", (m, p) => p.crystal = 1);
        Player player = Game.Find<Player>();
        Assert.Equal("Skill1  Lv 0  Crystal 1", m.mskill_text[0]);

        // Buying spends the shown price of 1 and raises the level and the next price to 2; with no
        // crystal left the slot hides and a second tap does nothing.
        Game.Click("Skill0", 1);
        Assert.Equal(1, player.skill[0]);
        Assert.Equal(0, player.crystal);
        Assert.Equal("Skill1  Lv 1  Crystal 2", m.mskill_text[0]);
        Assert.False(Host.Find("Skill0").GetComponent<Renderer>().enabled);
        Game.Click("Skill0", 1);
        Assert.Equal(1, player.skill[0]);
    }

    [Theory]
    [InlineData(0, 0, "1", 50)]
    [InlineData(1, 999, "1000", 1000)]
    [InlineData(2, 1, "3", 90)]
    [InlineData(3, 4, "8", 25)]
    [InlineData(4, 14, "1", 15)]
    public void SkillPricesAndMaxLevels(int id, int level, string price, int max)
    {
        MainMgr m = Open("MenuBtnSkill", (m, p) => { p.skill[id] = level; p.crystal = 100000; });
        Assert.EndsWith("Crystal " + price, m.mskill_text[id]);
        Game.Find<Player>().skill[id] = max;
        // Switching tabs rebuilds the skill panel, so the raised level is read again.
        Game.Click("MenuBtnItem", 1);
        Game.Click("MenuBtnSkill", 2);
        Assert.EndsWith("Crystal -", m.mskill_text[id]);
        Assert.False(Host.Find("Skill" + id).GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void RebornFadesToANewGameAtA1WithCrystals()
    {
        // Level 200 at distance 3 is expected to be reborn at A-1 at level 1, with 3 crystals and
        // STR 6.
        Open("MenuBtnOther", (m, p) => { p.level = 200; m.distance = 3; });
        Game.Click("BtnReborn", 130);

        MainMgr m = Game.Find<MainMgr>();
        Player player = Game.Find<Player>();
        Assert.Equal("A-1", m.base_title);
        Assert.Equal(1, player.level);
        Assert.Equal(3, player.crystal);
        Assert.Equal(1, player.reborn_num);
        Assert.Equal(6, player.str);
    }

    [Fact]
    public void RebornCrystalsAndStatsWithCrystals()
    {
        Game.Start();
        Player player = Game.Find<Player>();
        // Rebirth crystals step up with level: none at 99, 1 at 100, 3 at 299 and 6 at 300.
        foreach (var (level, crystal) in new[] { (99, 0), (100, 1), (299, 3), (300, 6) })
        {
            player.level = level;
            Assert.Equal(crystal, player.CalcGetCrystal());
        }
        player.crystal = 10;
        player.RefreshParams();
        Assert.Equal(10, player.str);
        Assert.Equal(20, player.hp_max);
    }

    [Fact]
    public void ReturnGoesBackToDistanceOneThroughTheSlowFade()
    {
        MainMgr m = Game.Start();
        Game.GoTo(m, "B-3");
        Game.Click("MenuBtnOther", 2);
        // Return from B-3 uses the slow fade: the menu closes and play stops at once, and 70 steps
        // later the player stands at B-1 with play active.
        Game.Click("BtnReturn1", 50);
        Assert.False(m.isActive);
        Assert.Null(Host.Find("MOther"));
        Host.Run(70);
        Assert.Equal("B-1", m.base_title);
        Assert.True(m.isActive);
    }

    [Fact]
    public void RebornAndReturnHideWhenTheyCannotBeUsed()
    {
        // At level 99 on a new game, both buttons are hidden.
        Open("MenuBtnOther", (m, p) => p.level = 99);
        Assert.Null(Host.Find("BtnReborn"));
        Assert.Null(Host.Find("BtnReturn1"));

        // Return is also hidden during a battle, even at distance 2.
        Open("MenuBtnOther", (m, p) => { m.distance = 2; m.isBattle = true; });
        Assert.Null(Host.Find("BtnReturn1"));
    }

    [Fact]
    public void SettingsAreSwitchedAndSaved()
    {
        MainMgr m = Open("MenuBtnSetting");
        Game.Click("sound_off", 1);
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, PlayerPrefs.GetInt("is_sound"));
        Assert.Equal("sound_offSelected", Host.Find("sound_off").GetComponent<SpriteRenderer>().sprite.name);
        Game.Click("move_fade_on", 1);
        Game.Click("auto_treasure_on", 1);
        Assert.True(m.isMoveFade && m.isAutoEnemyTreasure);

        StringWriter output = new StringWriter();
        System.Console.SetOut(output);
        Game.Click("Website", 1);
        Game.Click("Othergame", 1);
        Application.platform = RuntimePlatform.Android;
        Game.Click("Othergame", 1);
        Assert.Equal(2, output.ToString().Split("OpenURL").Length - 1);
        Assert.Contains("play.google.com", output.ToString());

        // 100 taps on Ura set flag 52, after which tapping the player grants 1000000 crystals.
        for (int i = 0; i < 100; i++) Game.Click("Ura", 0);
        Assert.Equal(1, m.flag[52]);
        Game.Click("Player", 1);
        Assert.Equal(1000000, Game.Find<Player>().crystal);
    }

    [Fact]
    public void TheMapShowsTheFloorsVisitedOutsideBattles()
    {
        MainMgr m = Game.Start();
        Game.Click("BtnMap", 2);
        Assert.NotNull(Host.Find("MapA"));
        Assert.Null(Host.Find("MapB"));
        Game.Click("MenuBtnMain", 2);
        Assert.Null(Host.Find("MapA"));

        m.isBattle = true;
        Game.Click("BtnMap", 2);
        // During a battle, the map button opens nothing.
        Assert.Null(Host.Find("Map"));
    }

    [Fact]
    public void TheAdTreasureShowsAfterItsWaitForARebornPlayer()
    {
        MainMgr m = Game.Start();
        AdsTreasure ads = Game.Find<AdsTreasure>();
        // targetTicks is forced to 0 by reflection so the wait is over; even then the chest stays
        // hidden until reborn_num is 1, and tapping it opens its panel and hides the chest.
        typeof(AdsTreasure).GetField("targetTicks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(ads, 0L);
        Host.Run(1);
        Assert.False(ads.GetComponent<SpriteRenderer>().enabled);

        Game.Find<Player>().reborn_num = 1;
        Host.Run(1);
        Assert.True(ads.GetComponent<SpriteRenderer>().enabled);
        Game.Click("AdsTreasure", 2);
        Assert.NotNull(Host.Find("MAdstreasure"));
        Assert.False(ads.GetComponent<SpriteRenderer>().enabled);
    }
}
