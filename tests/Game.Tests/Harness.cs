using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
        ResetStatics();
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

    // Each start is a fresh process to the game: its static fields (and the collections they hold) go back to
    // what they were before the first start.
    static List<(FieldInfo field, object value, object[] items)> s_statics;

    static void ResetStatics()
    {
        if (s_statics == null)
        {
            s_statics = typeof(Game).Assembly.GetTypes()
                .Where(t => !t.ContainsGenericParameters)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral)
                .Select(f => (f, f.GetValue(null), (f.GetValue(null) as IEnumerable)?.Cast<object>().ToArray()))
                .ToList();
        }
        foreach ((FieldInfo field, object value, object[] items) in s_statics)
        {
            if (!field.IsInitOnly)
            {
                field.SetValue(null, value);
            }
            if (value is IList list && !list.IsFixedSize)
            {
                list.Clear();
                Array.ForEach(items, item => list.Add(item));
            }
            else if (value is IDictionary dictionary)
            {
                dictionary.Clear();
                Array.ForEach(items, item => dictionary.Add(((dynamic)item).Key, ((dynamic)item).Value));
            }
            else if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(HashSet<>))
            {
                ((dynamic)value).Clear();
                Array.ForEach(items, item => ((dynamic)value).Add((dynamic)item));
            }
            else if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Stack<>))
            {
                ((dynamic)value).Clear();
                Array.ForEach(items.Reverse().ToArray(), item => ((dynamic)value).Push((dynamic)item));
            }
        }
    }

    public static void RunUntil(Func<bool> condition)
    {
        for (int i = 0; i < 3000 && !condition(); i++)
        {
            EngineHost.Frame();
        }
        Assert.True(condition(), "not reached in 3000 frames; log:\n" + Log);
    }

    public static void Run(string script)
    {
        foreach (string line in script.Split('\n'))
        {
            Program.Run(line);
        }
    }

    // How often the log holds this text.
    public static int Count(string text)
    {
        return Log.ToString().Split(text).Length - 1;
    }

    public static void NoErrors()
    {
        Assert.DoesNotContain("ERROR: Exception", Log.ToString());
    }
}
