// The example host: does the engine's part for the game's scripts. It registers the scenes that
// Scenes.cs builds, starts at "Start", and runs the player's commands from standard input (see
// README.md): pointer, button, frames, and the clicks that UI buttons and the slider would make.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        // A fixed seed, so that the same input replays the same run.
        UnityEngine.Random.InitState(1);
        SceneManager.LoadScene("Start");
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
            Run(line);
    }

    /// <summary>Runs one command line; a blank line or one starting with # does nothing.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        switch (w[0])
        {
            case "mouse":
                Engine.SetPointer(Number(w[1]), Number(w[2]));
                break;
            case "down":
                Engine.Press();
                break;
            case "up":
                Engine.Release();
                break;
            case "wait":
                Engine.Step(int.Parse(w[1]));
                Console.WriteLine(ScreenLine());
                break;
            case "press":
                Press(w[1], w[2]);
                break;
            case "slide":
                // The scene wires the slider's change to its VolumeSlider, as the inspector would.
                foreach (Slider slider in Object.FindObjectsOfType<Slider>().Where(s => s.name == w[1]))
                    slider.value = Number(w[2]);
                Press(w[1], "UpdateSlider");
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>What a click on a UI button does: calls the method on the named active object's behaviours.</summary>
    static void Press(string objectName, string method)
    {
        bool found = false;
        foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.name == objectName))
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            if (m == null)
                continue;
            found = true;
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Console.WriteLine("error: " + e.InnerException.Message + " (in " + method + ")"); }
        }
        if (!found)
            Console.WriteLine("nothing to press: " + objectName + " " + method);
    }

    /// <summary>The scene's name and the text of each active text object.</summary>
    public static string ScreenLine() =>
        "screen: " + SceneManager.GetActiveScene().name +
        string.Concat(Object.FindObjectsOfType<TMP_Text>().Select(t => " | " + t.name + ": " + t.text));
}
