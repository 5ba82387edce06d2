using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The program as a player starts it: host's scene loaded with its own save folder and a fixed
/// seed, driven by the console's commands. Restart ends the program and starts it again on the
/// same save.
/// </summary>
public sealed class Play : IDisposable
{
    readonly string saveDir;
    readonly StringWriter output = new StringWriter();
    readonly TextWriter stdout = Console.Out;
    GameConsole console;

    public Play(int seed = 1)
    {
        saveDir = Path.Combine(Path.GetTempPath(), "territory-test-" + Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", saveDir);
        Console.SetOut(output);
        Start(seed);
    }

    void Start(int seed)
    {
        // What a new process would have: the game's static caches empty.
        Reset(typeof(GameData), "_curData", "_curRewardData");
        Reset(typeof(GameData), "<NetAcDataMap>k__BackingField");
        Reset(typeof(IAP), "_instance");
        Application.quitRequested = false;
        Scene.Load(seed);
        console = new GameConsole(output);
    }

    static void Reset(Type type, params string[] fields)
    {
        foreach (var name in fields)
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(null, null);
    }

    public void Restart(int seed = 1)
    {
        Scene.Unload();
        Start(seed);
    }

    /// <summary>Runs console commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (var command in commands) console.Execute(command);
        return output.ToString().Substring(start);
    }

    public string Screen() { return Do("screen"); }

    public string Log { get { return output.ToString(); } }

    /// <summary>The text of the active object named NAME (or ending in the path A/B), null if none.</summary>
    public string Text(string name)
    {
        var g = Find(name);
        return g != null && g.GetComponent<UnityEngine.UI.Text>() != null ? g.GetComponent<UnityEngine.UI.Text>().text : null;
    }

    public bool Shows(string name) { return Find(name) != null; }

    static GameObject Find(string name)
    {
        foreach (var g in EngineLoop.SceneObjects)
        {
            if (!g.activeInHierarchy) continue;
            var path = g.name;
            for (var t = g.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
            if (path == name || path.EndsWith("/" + name)) return g;
        }
        return null;
    }

    /// <summary>A private field of Game (the round's state), for what the screen draws without text.</summary>
    public static T GameField<T>(string name)
    {
        return (T)typeof(Game).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Game.Instance);
    }

    /// <summary>Runs the local player up until it leaves the world.</summary>
    public void DieAtTheEdge()
    {
        var local = GameField<Player>("LocalPlayer");
        local.Direction = local.NextDirection = Vector2.up;
        for (int i = 0; i < 150 && local.IsAlive; i++) Do("frames 10");
    }

    public void Dispose()
    {
        Scene.Unload();
        Console.SetOut(stdout);
        if (Directory.Exists(saveDir)) Directory.Delete(saveDir, true);
    }
}
