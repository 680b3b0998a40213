/*
 * Turns text commands into engine input. Start registers the scene builders, resets the engine and
 * queues scene 0, and its one frame then loads that scene at the frame's end. Do sets the pointer,
 * presses a button or key, or sends a message, then runs one frame so scripts see the input. Wait
 * runs its frames instead, and an empty line or an unknown command runs none.
 */
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part of the engine: registers the scenes, loads the first one and feeds the player's input.
// Each input takes one frame.
public static class Host
{
    public static void Start()
    {
        Scenes.Register();
        Engine.Reset();
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    public static void Do(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "wait":
                // Engine.Run rounds the seconds to 0.02 s frames, so "wait 1" runs 50 frames and
                // skips the frame added below.
                Engine.Run(Number(words[1]));
                return;
            case "mouse":
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                break;
            case "press":
                Input.Press(int.Parse(words[1]));
                break;
            case "release":
                Input.Release(int.Parse(words[1]));
                break;
            case "key":
                Input.Key(Enum.Parse<KeyCode>(words[1]));
                break;
            case "send":
                // What a UI button's click does.
                var target = GameObject.Find(words[1]);
                if (target == null) Debug.LogError("no active object " + words[1]);
                else target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
                break;
            default:
                Debug.LogError("unknown command " + words[0]);
                return;
        }
        Engine.Frame();
    }

    /// <summary>
    /// The invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
