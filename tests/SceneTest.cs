using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scripts keep their state in statics and PlayerPrefs: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as the example does, with a saved file of its own.</summary>
public abstract class SceneTest : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefs);
        Start();
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>A new start of the program: Statici as at launch, the scene built again from the saved file.</summary>
    protected static void Start()
    {
        foreach (KeyValuePair<FieldInfo, object> launch in AtLaunch)
            launch.Key.SetValue(null, launch.Value);
        GameScene.Build();
    }

    static readonly Dictionary<FieldInfo, object> AtLaunch =
        typeof(Statici).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).ToDictionary(f => f, f => f.GetValue(null));

    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
            Commands.Run(command);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected static string Printed(params string[] commands)
    {
        TextWriter console = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { Do(commands); }
        finally { Console.SetOut(console); }
        return printed.ToString();
    }

    protected static GameObject Object(string name) => GameScene.Find(name);
    protected static string Text(string name) => Object(name).GetComponent<Text>().text;
    protected static bool Shown(string name) => Object(name).activeInHierarchy;
    protected static T Controller<T>() => Object("GameController").GetComponent<T>();
    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static string Coins => Text("monetePosseduteGarageText");
    protected static string Snapshot => GameScene.Mixer.current.name;
}
