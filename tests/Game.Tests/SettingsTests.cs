using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

/// <summary>
/// The remote settings come from the server stand-in through http_proxy, are saved and used;
/// a failed answer keeps the saved values; the launch counter of the rate prompt. HttpClient reads
/// http_proxy once per process, so the host runs as a child process for these.
/// </summary>
public class SettingsTests
{
    [Fact]
    public void ALaunchSavesTheServerValuesAndTheGameUsesThem()
    {
        string file = Launch.TempFile();
        int port;
        using (Process server = Server(ServerFolder(), out port))
        {
            try
            {
                Host(port, file, "wait 0.1");
                PlayerPrefs.UseFile(file);
                Assert.Equal(1, PlayerPrefs.GetInt("intersStatus"));
                Assert.Equal(1, PlayerPrefs.GetInt("bannerStatus"));
                Assert.Equal(3, PlayerPrefs.GetInt("rateCounter"));
                Assert.Equal(1, PlayerPrefs.GetInt("ratePopup"));
                Assert.Equal("market://details?id=com.example.castledefence", PlayerPrefs.GetString("rateUrl"));

                // Past the first stage, so that the stage played next is a normal one.
                UserPrefs.SetInt("stageNumber", 1);
                UserPrefs.SetInt("tutorial", 1);

                // On the second launch the count (2) is one short of rateCounter 3, so the prompt opens; the lost stage shows the ads.
                string output = Host(port, file, "show", "click CloseRatePanel", "click PlayButton", "click NextButton", "click StartGame", "wait 40", "show");
                Assert.Contains("[ratePanel]", output);
                Assert.Contains("[defeatPanel]", output);
                Assert.Contains("AdMob: interstitial shown", output);
                Assert.Contains("AdMob: banner shown", output);
            }
            finally
            {
                server.Kill();
            }
        }
    }

    [Fact]
    public void AFailedAnswerKeepsTheSavedValues()
    {
        string file = Launch.TempFile();
        PlayerPrefs.UseFile(file);
        PlayerPrefs.SetInt("intersStatus", 0);
        PlayerPrefs.SetInt("rateCounter", 7);

        // A copy of the stand-in answers with whatever its settings.json holds.
        string folder = Directory.CreateTempSubdirectory().FullName;
        File.Copy(Path.Combine(ServerFolder(), "server.py"), Path.Combine(folder, "server.py"));
        string settings = File.ReadAllText(Path.Combine(ServerFolder(), "settings.json"));
        int port;
        using (Process server = Server(folder, out port))
        {
            string Answer(string body)
            {
                File.WriteAllText(Path.Combine(folder, "settings.json"), body);
                string output = Host(port, file, "wait 0.1");
                PlayerPrefs.UseFile(file);
                Assert.Equal(0, PlayerPrefs.GetInt("intersStatus"));
                Assert.Equal(7, PlayerPrefs.GetInt("rateCounter"));
                Assert.False(PlayerPrefs.HasKey("lastValuesUpdate"));
                return output;
            }

            // Not JSON arrives without an error; the decoder logs it and WebSettings drops it.
            Assert.Contains("Json: the text is not JSON", Answer("<html>busy</html>"));
            Assert.Contains("WebSettings Exception: System.NullReferenceException", Answer(settings.Replace("\"rateCounter\": 3,", "")));
            server.Kill();
            server.WaitForExit();
            Assert.Contains("WebSettings Error: ", Answer(settings));
        }
        Directory.Delete(folder, true);
    }

    [Fact]
    public void TheLaunchCounterWrapsAtRateCounter()
    {
        string file = Launch.TempFile();
        PlayerPrefs.UseFile(file);
        PlayerPrefs.SetInt("rateCounter", 3);
        PlayerPrefs.SetInt("ratePopup", 1);
        List<bool> prompts = new List<bool>();
        List<int> counts = new List<int>();
        for (int i = 0; i < 4; i++)
        {
            Launch.Start(file);
            prompts.Add(Launch.Run("show").Contains("[ratePanel]"));
            counts.Add(PlayerProperties.GetEnterCounter());
        }

        // The prompt's launch counts once more and so reaches 3, which wraps to 0.
        Assert.Equal(new List<bool> { false, true, false, true }, prompts);
        Assert.Equal(new List<int> { 1, 0, 1, 0 }, counts);
    }

    /// <summary>Starts server.py of that folder on a free loopback port.</summary>
    static Process Server(string folder, out int port)
    {
        ProcessStartInfo start = new ProcessStartInfo("python3") { RedirectStandardOutput = true, RedirectStandardError = true };
        start.ArgumentList.Add(Path.Combine(folder, "server.py"));
        Process server = Process.Start(start);
        port = int.Parse(server.StandardOutput.ReadLine());
        return server;
    }

    /// <summary>Runs the host with http_proxy at that port and the prefs file, types the commands and quit; returns what it printed.</summary>
    static string Host(int port, string prefsFile, params string[] commands)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(Program).Assembly.Location);
        start.ArgumentList.Add(prefsFile);
        start.Environment["http_proxy"] = "http://127.0.0.1:" + port;
        using (Process host = Process.Start(start))
        {
            host.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
            host.StandardInput.Close();
            string output = host.StandardOutput.ReadToEnd();
            host.WaitForExit();
            return output;
        }
    }

    static string ServerFolder([CallerFilePath] string here = null)
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(here), "..", "..", "stubs", "settings-server"));
    }
}
