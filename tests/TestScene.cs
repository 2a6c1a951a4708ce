using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Opens a scene of the example afresh for a test, with the logs kept and the saves in a temporary folder.</summary>
public static class TestScene
{
    public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "firefighter-tests");

    /// <summary>The exceptions and errors logged since the scene was opened.</summary>
    public static readonly List<string> Errors = new List<string>();

    static TestScene()
    {
        Application.logMessageReceived += (message, stack, type) =>
        {
            if (type == LogType.Exception || type == LogType.Error) Errors.Add(message);
        };
    }

    /// <summary>Opens the named scene; with build, a scene frame (Frame.Create) plus what build adds stands in for it.</summary>
    public static Host Open(string scene, Action<Frame> build = null, bool keepSave = false)
    {
        Application.printLogs = false;
        Errors.Clear();
        Scenes.Setup();
        EngineHost.Reset();
        Application.persistentDataPath = SaveFolder;
        if (!keepSave) SaveSystem.DeleteAllData();
        if (build != null) EngineHost.SceneBuilder = _ => build(Frame.Create());
        var host = new Host(TextWriter.Null);
        host.Open(scene);
        return host;
    }

    public static T Find<T>(string name = null) where T : Component
    {
        foreach (var c in UnityEngine.Object.FindObjectsOfType<T>()) if (name == null || c.name == name) return c;
        return null;
    }

    public static void Run(this Host host, params string[] commands)
    {
        foreach (var c in commands) host.Run(c);
    }
}
