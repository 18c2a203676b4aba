using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example program does (its scenes, the stand-in's frames) in a fresh world with its
/// own PlayerPrefs file, and drives it with the example's commands.
/// </summary>
static class World
{
    public static readonly string Prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
    private static StringWriter output;

    /// <summary>A fresh world and fresh game singletons; keepSave keeps the PlayerPrefs file of the last run.</summary>
    public static void New(bool keepSave = false)
    {
        Engine.Reset();
        Engine.PlayerPrefsPath = Prefs;
        if (!keepSave) File.Delete(Prefs);
        foreach (Type type in new[] { typeof(PublicInfos), typeof(SaveDataManager), typeof(TimeScale) })
        {
            type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
        output = new StringWriter();
        Console.SetOut(output);
    }

    /// <summary>Boots the game and runs frames until the lobby is open.</summary>
    public static void Boot(bool keepSave = false)
    {
        New(keepSave);
        Scenes.Start();
        Engine.Step();
        Do("wait 1");
    }

    /// <summary>Runs example commands; each must be taken.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Assert.Null(Commands.Run(command));
    }

    /// <summary>What was printed since the last call.</summary>
    public static string Printed()
    {
        string text = output.ToString();
        output.GetStringBuilder().Clear();
        return text;
    }

    public static bool Open(string panel) { return UIManager.Instance.IsOpend(panel); }

    public static Player Player { get { return Commands.Player(); } }

    public static T Get<T>(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo info = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            if (info != null) return (T)info.GetValue(target);
        }
        throw new MissingFieldException(field);
    }
}
