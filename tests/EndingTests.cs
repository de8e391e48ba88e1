/*
 * Plays the true ending from flag 70 through all its pictures and back to the title, on a desktop
 * platform and on a phone, where a review dialog comes first.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingTests
{
    // フラグ 70 から、絵をすべて見てタイトル (Main) に戻るまで
    static List<string> PlayEnding(RuntimePlatform platform)
    {
        MainMgr m = Game.Start();
        Application.platform = platform;
        m.isSound = false;
        // Flag 70 at 1 stops play within a step and is saved as 2, and it is still 2 after the
        // return to the title.
        m.flag[70] = 1;
        Host.Run(1);
        Assert.False(m.isActive);
        Assert.Equal(2, PlayerPrefs.GetString("flag").Split(',').Select(int.Parse).ElementAt(70));

        Host.Run(130);
        Assert.Equal("Endingtrue", Host.SceneName);
        Assert.Equal("bgm_endingtrue", Sound.PlayingBgm);
        Assert.Equal(0f, AudioListener.volume);

        List<string> seen = new List<string>();
        // Each picture's name is recorded once, when it first appears; the loop stops when the
        // scene changes, or after 5000 steps.
        for (int i = 0; i < 5000 && Host.SceneName == "Endingtrue"; i++)
        {
            Host.Step();
            EndingtrueImage image = Game.Find<EndingtrueImage>();
            if (image && !seen.Contains(image.name)) seen.Add(image.name);
        }
        Assert.Equal("Title", Host.SceneName);
        Host.Run(1);
        Assert.Equal(2, Game.Find<MainMgr>().flag[70]);
        return seen;
    }

    [Fact]
    public void FlagSeventyPlaysThePicturesOneByOneAndReturnsToTheTitle()
    {
        List<string> seen = PlayEnding(RuntimePlatform.LinuxPlayer);
        List<string> expected = Enumerable.Range(1, 12).Select(n => "EndingtrueImage" + n + "(Clone)").ToList();
        expected.Add("EndingtrueImageFin(Clone)");
        Assert.Equal(expected, seen);
    }

    [Fact]
    public void OnAPhoneTheReviewDialogComesBeforeTheTitle()
    {
        StringWriter log = new StringWriter();
        System.Console.SetError(log);
        PlayEnding(RuntimePlatform.Android);
        // The dialog is answered No, and the title still follows.
        Assert.Contains("Dialog: Thank you for playing.Please give me the app review! -> No", log.ToString());
    }
}
