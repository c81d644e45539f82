// Starts the game the way the host does, for the tests: engine and plug-in state are global, so the
// tests run one at a time and each begins with a fresh start.
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Launch
{
    /// <summary>A fresh start of the host; PlayerPrefs in memory, or loaded afresh from the file.</summary>
    public static void Start(string prefsFile = null)
    {
        Player.Reset();
        Plugins.Reset();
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

    public static string TempFile()
    {
        return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
    }
}
