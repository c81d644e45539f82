// Stand-in for Unity 4's UnityEngine.Application and AsyncOperation: level loads, OpenURL, Quit, systemLanguage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            if (Engine.scenes.FindIndex(s => s.Key == levelName) < 0)
            {
                Debug.LogError("Level '" + levelName + "' (-1) couldn't be loaded because it has not been added to the build settings.");
                return op;
            }
            Engine.pendingLoad = levelName;
            Engine.pendingOps.Add(op);
            return op;
        }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            string levelName = Engine.SceneName(index);
            if (levelName == null)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return new AsyncOperation();
            }
            return LoadLevelAsync(levelName);
        }

        /// <summary>
        /// Only logs the address in this stub; Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
        }

        /// <summary>
        /// Only logs and sets a flag here; Unity closes the player.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Quit");
            Engine.quitRequested = true;
        }

        static readonly Dictionary<string, string> languages = new Dictionary<string, string>
        {
            { "af", "Afrikaans" }, { "ar", "Arabic" }, { "eu", "Basque" }, { "be", "Belarusian" }, { "bg", "Bulgarian" },
            { "ca", "Catalan" }, { "zh", "Chinese" }, { "cs", "Czech" }, { "da", "Danish" }, { "nl", "Dutch" },
            { "en", "English" }, { "et", "Estonian" }, { "fo", "Faroese" }, { "fi", "Finnish" }, { "fr", "French" },
            { "de", "German" }, { "el", "Greek" }, { "he", "Hebrew" }, { "hu", "Hungarian" }, { "is", "Icelandic" },
            { "id", "Indonesian" }, { "it", "Italian" }, { "ja", "Japanese" }, { "ko", "Korean" }, { "lv", "Latvian" },
            { "lt", "Lithuanian" }, { "nb", "Norwegian" }, { "no", "Norwegian" }, { "pl", "Polish" }, { "pt", "Portuguese" },
            { "ro", "Romanian" }, { "ru", "Russian" }, { "sr", "SerboCroatian" }, { "hr", "SerboCroatian" }, { "sk", "Slovak" },
            { "sl", "Slovenian" }, { "es", "Spanish" }, { "sv", "Swedish" }, { "th", "Thai" }, { "tr", "Turkish" },
            { "uk", "Ukrainian" }, { "vi", "Vietnamese" },
        };

        // From the LANG setting (e.g. "tr_TR.UTF-8"), English when unset or unknown.
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                string code = lang.Split('_', '.', '@', '-')[0].ToLowerInvariant();
                string languageName;
                SystemLanguage result;
                if (languages.TryGetValue(code, out languageName) && Enum.TryParse(languageName, out result))
                {
                    return result;
                }
                return SystemLanguage.English;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// Stays 0 until completion, then jumps to 1; Unity reports intermediate progress while
        /// loading.
        /// </summary>
        public float progress { get; private set; }

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
        }
    }
}
