using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in and the game keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a new start of the game: the game's statics as at launch, a clean engine, a save
/// folder of its own, a fixed random seed, and the printed output captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    private static Dictionary<FieldInfo, object> _launchStatics;
    private readonly TextWriter _console = Console.Out;
    private readonly string _folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        _launchStatics ??= typeof(DataManager).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters)
            .ToDictionary(f => f, f => f.GetValue(null));
        foreach (KeyValuePair<FieldInfo, object> field in _launchStatics)
            field.Key.SetValue(null, field.Value);
        Engine.Reset();
        Scenes.Register();
        UnityEngine.Random.InitState(7);
        Directory.CreateDirectory(_folder);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", _folder);
        Console.SetOut(output);
    }

    protected string SavePath => Path.Combine(_folder, "_Data" + SaveData.extension);

    /// <summary>Starts the game at a scene, as the host does.</summary>
    protected void Launch(string scene = "Start")
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    /// <summary>A save with Level_2 reached, a best distance of 7, and music and vibration off.</summary>
    protected static readonly (string key, object value)[] QuietSave =
    {
        ("Level_1", true), ("Start_Endless", true), ("Level_2", true), ("Best_Distance", 7),
        ("Music_On", false), ("Vibrating", false),
    };

    /// <summary>A save file as an earlier run would have left it.</summary>
    protected void Saved(params (string key, object value)[] values)
    {
        SaveData data = new SaveData("_Data");
        foreach ((string key, object value) in values)
            data[key] = value;
        data.Save(SavePath);
    }

    /// <summary>Presses a menu zone (dy pixels off its centre) and holds until the zoom ends.</summary>
    protected void PressZone(string zone, float dy = 0)
    {
        (string name, float x, float y) z = Scenes.MenuZones.Concat(Scenes.EndlessZones).First(q => q.name == zone);
        Play("mouse " + (540 + z.x * 192) + " " + (960 + z.y * 192 + dy), "down", "wait 20", "up", "wait 1");
    }

    /// <summary>From the menu into a zone's level, past its intro, with the pointer at the centre.</summary>
    protected void EnterLevel(string zone, float dy = 0)
    {
        PressZone(zone, dy);
        Play("mouse 540 960", "wait 130");
    }

    protected static T Find<T>(string name) where T : Component =>
        UnityEngine.Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

    protected static WanderingSpark Spark => (WanderingSpark)global::Spark.Instance;

    /// <summary>A copy of one of the level's prefabs, placed beside the spark.</summary>
    protected static GameObject Place(GameObject prefab, float dx = 0, float dy = 0) =>
        UnityEngine.Object.Instantiate(prefab, Spark.transform.position + new Vector3(dx, dy), Quaternion.identity);

    protected string Scene => SceneManager.GetActiveScene().name;

    /// <summary>Runs the example host's input commands.</summary>
    protected void Play(params string[] commands)
    {
        foreach (string command in commands)
            Program.Run(command);
    }

    public void Dispose()
    {
        Console.SetOut(_console);
        Directory.Delete(_folder, true);
    }
}
