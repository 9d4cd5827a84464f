using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game as the start loads it, in a data folder of its own; typed lines drive it.</summary>
public sealed class Play : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "orbit-test-" + Guid.NewGuid().ToString("N"));
    public Host Host;

    private readonly StringWriter _output = new StringWriter();
    private readonly TextWriter _console = Console.Out;

    /// <summary>What the game and the stand-ins printed.</summary>
    public string Output => _output.ToString();

    public Play()
    {
        Console.SetOut(_output);
        Start();
    }

    public void Start()
    {
        Host = new Host(Folder);
        Host.Frames(1);
    }

    public void Restart()
    {
        Host.Stop();
        Start();
    }

    /// <summary>Waits on the menu, then presses play.</summary>
    public void Begin() => Do("frames 50", "click PlayButton");

    public void Do(params string[] lines) { foreach (var line in lines) Host.Execute(line); }

    public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    public static bool Active(string name) => Host.Find(name).activeInHierarchy;
    public static GameControllerScript Controller => GameControllerScript.Controller;

    public void Dispose()
    {
        Host.Stop();
        Console.SetOut(_console);
        Directory.Delete(Folder, true);
    }
}
