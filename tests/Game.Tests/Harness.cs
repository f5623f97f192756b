using System;
using System.IO;
using Stubs.Servers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start command does, on a save folder and stand-ins of the test's own, and keeps its log.
public static class Harness
{
    public static StringWriter Log;

    public static string NewSaveFolder()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    // Boots to the world map; a test that fills the stand-ins first passes that as prepare, and a second start passes the first's folder.
    public static void Start(string saveFolder = null, Action prepare = null)
    {
        EngineHost.Reset();
        GameBackendServer.Reset();
        CRMServer.Reset();
        CloudSaveServer.Reset();
        AnalyticsServer.Reset();
        AppStore.Reset();
        LocalNotifications.Reset();
        EngineHost.PersistentDataPath = saveFolder ?? NewSaveFolder();
        Log = new StringWriter();
        Console.SetOut(Log);
        if (prepare != null)
        {
            prepare();
        }
        Program.Boot();
        RunUntil(() => Game.GameState == GameStateID.WorldMap);
    }

    public static void RunUntil(Func<bool> condition, int maxFrames = 3000)
    {
        for (int i = 0; i < maxFrames && !condition(); i++)
        {
            EngineHost.Frame();
        }
        Assert.True(condition(), "not reached in " + maxFrames + " frames; log:\n" + Log);
    }

    public static void Run(string script)
    {
        foreach (string line in script.Split('\n'))
        {
            Program.Run(line);
        }
    }

    public static void NoErrors()
    {
        Assert.DoesNotContain("ERROR: Exception", Log.ToString());
    }
}
