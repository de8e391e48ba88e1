using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A new game, built and run as the example runs it, frames driven as fast as they go.
public static class Game
{
    public static MainMgr Start(bool newGame = true)
    {
        // Passing false keeps the saved PlayerPrefs, so the game resumes where it was saved.
        if (newGame) PlayerPrefs.DeleteAll();
        Application.systemLanguage = SystemLanguage.English;
        Application.platform = RuntimePlatform.LinuxPlayer;
        Scenes.Register();
        Host.LoadScene("Main");
        // Two frames let the scene set itself up before the manager is looked up.
        Host.Run(2);
        return Object.FindObjectOfType<MainMgr>();
    }

    public static T Find<T>() where T : Object
    {
        return Object.FindObjectOfType<T>();
    }

    // 移動の経路で next_floor へ
    public static void GoTo(MainMgr m, string floor)
    {
        m.next_floor = floor;
        m.Move("front");
        // 25 frames are enough for one step of movement to finish.
        Host.Run(25);
    }

    public static void Click(string name, int frames = 25)
    {
        Host.Click(Host.Find(name));
        Host.Run(frames);
    }
}
