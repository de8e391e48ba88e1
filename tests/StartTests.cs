/*
 * Checks a new game's first stage, its music, its active state and the status line with the
 * starting stats.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameStartsAtTheCaveMouthWithTheStatusLine()
    {
        MainMgr m = Game.Start();

        Assert.Equal("A-1", m.base_title);
        Assert.Equal("The mouth of the cave. Let's go deeper.", m.base_message);
        Assert.Equal("bgm_main", Sound.PlayingBgm);
        Assert.True(m.isActive);
        Assert.Equal("Lv 1  NEXT 10  HP 10/10  STR 5  DEF 5  SPD 5  LUK 5  Crystal 0", m.head_left);
    }
}
