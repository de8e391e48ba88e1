// Stand-in for the game's sound plug-in (Sound.LoadBgm, PlayBgm, PlaySe, StopBgm). There is no
// audio device: it keeps which BGM is playing and writes each play to the log.
using System.Collections.Generic;
using UnityEngine;

public static class Sound
{
    private static readonly Dictionary<string, string> bgms = new Dictionary<string, string>();

    public static string PlayingBgm { get; private set; }

    public static void LoadBgm(string key, string resourceName)
    {
        bgms[key] = resourceName;
    }

    public static void PlayBgm(string key, bool loop)
    {
        if (!bgms.ContainsKey(key)) return;
        PlayingBgm = key;
        Debug.Log("BGM " + bgms[key] + (loop ? " (loop)" : ""));
    }

    public static void PlaySe(string key, int channel)
    {
        Debug.Log("SE " + key + " ch" + channel);
    }

    public static void StopBgm()
    {
        PlayingBgm = null;
        Debug.Log("BGM stop");
    }
}
