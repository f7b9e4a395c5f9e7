// Test helper: one start of the game on a prefs file, played through the same Player as the start.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
    public readonly string Prefs;
    public Player Player { get; private set; }
    public string Log = "";

    public TestGame(string prefs = null)
    {
        Prefs = prefs ?? Path.Combine(Path.GetTempPath(), "traffic-test-" + Guid.NewGuid().ToString("N") + ".prefs");
        Start();
    }

    // The game's static fields as a new process has them, read before any test plays.
    static readonly (FieldInfo field, object value)[] Statics = typeof(Game_Manager).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .Select(f => (f, f.GetValue(null))).ToArray();

    // A new start of the app, as a new process would make it: a fresh engine and fresh static state.
    public void Start()
    {
        Host.Reset();
        foreach (var (field, value) in Statics)
            field.SetValue(null, value);
        Player = new Player(Prefs);
        Log = Player.StartLog;
    }

    public void Restart()
    {
        Do("quit");
        Start();
    }

    // Runs the commands; returns what they printed (also kept in Log).
    public string Do(params string[] commands)
    {
        string output = string.Concat(commands.Select(Player.Do));
        Log += output;
        return output;
    }

    public static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    public static GameObject Named(string name) => Host.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    public static bool Shown(string name) => Named(name) != null;

    public int Coins => GameDataManager.s_Instance.GetCoin();

    public void Dispose()
    {
        File.Delete(Prefs);
    }
}
