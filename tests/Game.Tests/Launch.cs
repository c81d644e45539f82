// Starts the game the way the host does, for the tests: engine and plug-in state are global, so the
// tests run one at a time and each begins with a fresh start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Launch
{
    // The game's static fields (menu panel, settings request, counters...) as a new process has them.
    static Dictionary<FieldInfo, object> statics;

    /// <summary>A fresh start of the host; PlayerPrefs in memory, or loaded afresh from the file.</summary>
    public static void Start(string prefsFile = null)
    {
        Player.Reset();
        Plugins.Reset();
        if (statics == null)
        {
            statics = typeof(GameManager).Assembly.GetTypes()
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                .Where(f => !f.IsLiteral && !f.IsInitOnly && !f.DeclaringType.ContainsGenericParameters
                    && (f.FieldType.IsValueType || f.FieldType == typeof(string)))
                .ToDictionary(f => f, f => f.GetValue(null));
        }
        foreach (KeyValuePair<FieldInfo, object> field in statics)
        {
            field.Key.SetValue(null, field.Value);
        }
        if (prefsFile != null)
        {
            PlayerPrefs.UseFile(prefsFile);
        }
        Program.Start();
    }

    /// <summary>Runs the commands as typed into the host; returns what the last `show` printed.</summary>
    public static string Run(params string[] commands)
    {
        string shown = null;
        foreach (string command in commands)
        {
            shown = Program.Execute(command) ?? shown;
        }
        return shown;
    }

    /// <summary>
    /// A start (saved in a new file) after the game's own calls made this progress: the first-stage tutorial
    /// done and the stage reached, then the rest given. Returns the file.
    /// </summary>
    public static string AtStage(int stage, System.Action progress = null)
    {
        string file = TempFile();
        Start(file);
        PlayerProperties.SetTutorialFinished();
        for (int i = 0; i < stage; i++)
        {
            PlayerProperties.SetStageNumber();
        }
        if (progress != null)
        {
            progress();
        }
        Start(file);
        return file;
    }

    public static string TempFile()
    {
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
    }
}
