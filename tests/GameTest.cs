using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the start's own scenes through the stand-in engine, from empty PlayerPrefs, as the start does.
public abstract class GameTest
{
    readonly StringWriter _screen = new StringWriter();

    protected GameTest()
    {
        Engine.Out = _screen;
        Scenes.Register();
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        StartMenuBehaviour.CurrentGameMode = gameType.Story;
    }

    // What the screen showed so far, whole and a line each, and the sounds among it.
    protected string Seen => _screen.ToString();
    protected string[] Lines => Seen.Replace("\r", "").Split('\n');
    protected string Heard => string.Join(", ", Lines.Where(l => l.StartsWith("sound") || l == "quit"));

    protected static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands) Host.Do(command);
    }

    protected static void Wait(float seconds) => Engine.Run(seconds);

    // A left drag from one screen pixel to another.
    protected static void Thrust(int x1, int y1, int x2, int y2)
        => Do($"mouse {x1} {y1}", "press 0", $"mouse {x2} {y2}", "release 0");

    protected static void RightClick(int x, int y) => Do($"mouse {x} {y}", "press 1", "release 1");

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    protected static GameController Controller => GameController.instance;
}
