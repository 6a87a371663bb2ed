/*
 * Runs each test as a launch of the app. It sends console output into a log the tests read, and
 * points the prefs at a temporary file used only by this instance. Each Restart clears the static
 * game state, fixes the random seed and loads StartScene. Helpers find scene objects by name, read
 * labels and feed single touches. Dispose puts the console back and deletes the prefs file.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A fresh engine and game per test, as a new launch of the app; Restart keeps the saved prefs.
public sealed class Play : IDisposable
{
    /// <summary>
    /// Console.Out and the game's statics belong to the whole process, so tests run one at a time.
    /// </summary>
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// A new GUID per Play keeps tests from sharing progress. Restart reuses the same file, as a
    /// relaunch on one device would.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), "runner-" + Guid.NewGuid() + ".prefs");

    public Play()
    {
        Console.SetOut(log);
        Restart();
    }

    public void Restart()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        Host.Reset();
        // Statics outlive Host.Reset, so they are set back here to what a new launch would hold.
        GameContent.initialized = false;
        GameContent.bongoCatch = false;
        GlobalOptions.muted = false;
        GlobalAdvert.FullScreenAdv = 1;
        GameContent.aspectRatio = AspectRatio.RatioUnset;
        UnityEngine.Random.seed = 7;
        Game.Setup();
        Host.LoadScene("StartScene");
    }

    public string Log => log.ToString();

    /// <summary>
    /// Counts whole lines only, trimming the end of each so a trailing \r doesn't spoil a match.
    /// </summary>
    public int Count(string line) => Log.Split('\n').Count(l => l.TrimEnd() == line);

    public void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    public static GameObject Find(string name) =>
        Host.SceneObjects().Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();

    public static string Text(string name) => Find(name).GetComponent<TextMesh>().text;

    public static bool Active(string name) => Find(name) != null && Find(name).activeInHierarchy;

    public static T One<T>() where T : Component =>
        Host.SceneObjects().Select(g => g.GetComponent<T>()).First(c => c != null);

    // One finger at the middle of the screen, moved sideways by dx, for one frame.
    public static void Touch(TouchPhase phase, float dx = 0, int finger = 0)
    {
        Host.SetTouches(new Touch(finger, new Vector2(Screen.width / 2 + dx, Screen.height / 2), phase));
        Host.Step();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(prefs);
    }
}
