/*
 * Drives the game from the console: Main loads the Main scene, plays a second of frames and prints
 * the screen, then handles one typed command per line until quit or end of input. A handled
 * command is followed by another second of frames and a new print, while a bad command only prints
 * the usage. Frames pass only inside Play, which steps the host at 50 per second with a real sleep
 * between steps.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;

// The host of the game, in the Unity player's place: it builds the scenes, runs 50 frames a second
// and turns typed commands into clicks and key presses, then prints the screen.
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Host.LoadScene("Main");
        Play(1);
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            if (w[0] == "quit") break;
            // The target is the first live object whose name starts with the second word, so
            // "MenuBtnI" finds MenuBtnItem; no match leaves null, and the click and hold cases
            // then fall through to the usage.
            GameObject target = w.Length > 1 ? Host.Find(w[1]) : null;
            switch (w[0])
            {
                case "click" when target != null:
                    // Each click gets one frame after it, so "click front 3" sends three clicks a
                    // frame apart.
                    for (int i = w.Length > 2 ? int.Parse(w[2]) : 1; i > 0; i--)
                    {
                        Host.Click(target);
                        Play(1f / Host.FramesPerSecond);
                    }
                    break;
                case "hold" when target != null && w.Length > 2:
                    Host.MouseDown(target);
                    Play(float.Parse(w[2]));
                    Host.MouseUp(target);
                    break;
                case "key" when w.Length > 1:
                    Host.HoldKey(w[1]);
                    break;
                case "wait" when w.Length > 1:
                    Play(float.Parse(w[1]));
                    break;
                default:
                    Console.WriteLine("? " + line + "  (click NAME [TIMES], hold NAME SECONDS, key up|down|left|right, wait SECONDS, quit)");
                    continue;
            }
            Play(1);
            Print();
        }
    }

    private static void Play(float seconds)
    {
        // The frame count is seconds × 50 rounded up: 1 s gives 50 frames, and 0.01 s gives 1
        // because 0 < 0.5.
        for (int i = 0; i < seconds * Host.FramesPerSecond; i++)
        {
            Host.Step();
            Thread.Sleep(1000 / Host.FramesPerSecond);
        }
    }

    private static readonly string[] Panels = { "MItem", "MSkill", "MOther", "MSetting", "Map", "MAdstreasure" };

    private static void Print()
    {
        MainMgr m = UnityEngine.Object.FindObjectOfType<MainMgr>();
        if (m)
        {
            Console.WriteLine("== " + m.base_title + " ==  " + m.base_message);
            Console.WriteLine(m.head_left);
            Console.WriteLine("[" + m.head_right_title + "] " + m.head_right_message);
            // The open menu panel is found by its clone name; for example, "MItem(Clone)" matches
            // MItem.
            string panel = Host.Live().Select(g => g.name.Replace("(Clone)", "")).FirstOrDefault(Panels.Contains);
            if (panel != null)
            {
                Console.WriteLine("panel " + panel + ": " + string.Join(", ", Host.Live()
                    .Where(g => g.GetComponent<MSettingParam>() != null || g.GetComponent<MapParts>() != null)
                    .Select(g => g.name + "=" + g.GetComponent<SpriteRenderer>().sprite.name)));
                if (panel == "MSkill") Console.WriteLine(string.Join("\n", m.mskill_text));
                if (panel == "MItem" && m.mitem_text != "") Console.WriteLine(m.mitem_text);
            }
        }
        else
        {
            Console.WriteLine("== " + Host.SceneName + " ==  " + string.Join(", ", Host.Live().Select(g => g.name)));
        }
        // Lists objects that take OnMouseDown and are not hidden by a disabled renderer or by a
        // Chara with isClick off.
        Console.WriteLine("click: " + string.Join(", ", Host.Live()
            .Where(g => Host.Receives(g, "OnMouseDown") && (g.GetComponent<Renderer>()?.enabled ?? true) && (g.GetComponent<Chara>()?.isClick ?? true))
            .Select(g => g.name)));
        Console.WriteLine();
    }
}
