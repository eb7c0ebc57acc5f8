using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

// In-process tests share the engine's and the game's statics: one collection, one test at a time, one data folder.
[CollectionDefinition("InProcess", DisableParallelization = true)]
public sealed class InProcess : ICollectionFixture<InProcess>, IDisposable
{
    static readonly string s_DataPath = Path.Combine(Path.GetTempPath(), "game-inprocess-" + Guid.NewGuid().ToString("N"));

    // Before any game class reads Application.persistentDataPath (Saver keeps its paths).
    [ModuleInitializer]
    internal static void SetDataPath()
    {
        Directory.CreateDirectory(s_DataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", s_DataPath);
    }

    // Ends a test's scene: all objects go at once, as at a level change.
    public static void Clear()
    {
        foreach (GameObject go in Engine.s_Objects.ToArray())
            if (go && go.transform.parent == null) UnityEngine.Object.DestroyImmediate(go);
        Pool.Reset();
    }

    public void Dispose() { Directory.Delete(s_DataPath, true); }
}
