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

    public Play() { Start(); }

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

    public void Do(params string[] lines) { foreach (var line in lines) Host.Execute(line); }

    public static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    public static bool Active(string name) => Host.Find(name).activeInHierarchy;
    public static GameControllerScript Controller => GameControllerScript.Controller;

    public void Dispose()
    {
        Host.Stop();
        Directory.Delete(Folder, true);
    }
}
