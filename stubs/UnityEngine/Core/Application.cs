// Stand-in for UnityEngine.Application (Unity engine): the platform (LinuxPlayer, or the RuntimePlatform named by the
// environment variable UNITY_PLATFORM), the system language (UNITY_SYSTEM_LANGUAGE, else the current culture), data
// paths (persistentDataPath from UNITY_PERSISTENT_DATA_PATH, else a folder under the temp folder), player settings
// kept as set, OpenURL recorded (UnityEngine.StandIn.ApplicationState), Quit, the log event, level loads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        internal static readonly List<string> openedUrls = new List<string>();

        [ThreadStatic]
        static bool raisingLog;

        public static RuntimePlatform platform
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("UNITY_PLATFORM");
                RuntimePlatform value;
                if (!string.IsNullOrEmpty(name) && Enum.TryParse(name.Trim(), true, out value))
                {
                    return value;
                }
                return RuntimePlatform.LinuxPlayer;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE");
                SystemLanguage value;
                if (!string.IsNullOrEmpty(name) && Enum.TryParse(name.Trim(), true, out value))
                {
                    return value;
                }
                return LanguageOf(CultureInfo.CurrentUICulture);
            }
        }

        static SystemLanguage LanguageOf(CultureInfo culture)
        {
            string code = culture.TwoLetterISOLanguageName;
            switch (code)
            {
                case "zh":
                    return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW", StringComparison.Ordinal) || culture.Name.EndsWith("HK", StringComparison.Ordinal)
                        ? SystemLanguage.ChineseTraditional
                        : SystemLanguage.ChineseSimplified;
                case "nb":
                case "nn":
                case "no":
                    return SystemLanguage.Norwegian;
                case "sr":
                case "hr":
                case "bs":
                    return SystemLanguage.SerboCroatian;
                case "be":
                    return SystemLanguage.Belarusian;
                case "fo":
                    return SystemLanguage.Faroese;
            }
            CultureInfo neutral = culture.IsNeutralCulture || culture.Parent == null ? culture : culture.Parent;
            SystemLanguage value;
            if (Enum.TryParse(neutral.EnglishName, out value) && value != SystemLanguage.Unknown)
            {
                return value;
            }
            return SystemLanguage.English;
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.Normal;

        public static void OpenURL(string url)
        {
            openedUrls.Add(url);
        }

        // Sends OnApplicationQuit to the scripts and asks the frame loop to stop (UnityEngine.StandIn.Runner.quitRequested).
        public static void Quit()
        {
            Lifecycle.SendToAll(Message.OnApplicationQuit, null);
            StandIn.Runner.quitRequested = true;
        }

        [Obsolete("Use SceneManager.LoadSceneAsync")]
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            return SceneManagement.SceneManager.LoadSceneAsync(levelName);
        }

        public static void ForceCrash(int mode)
        {
            throw new InvalidOperationException("Application.ForceCrash(" + mode + "): the player crashed.");
        }

        internal static void RaiseLogMessage(string condition, string stackTrace, LogType type)
        {
            LogCallback handler = logMessageReceived;
            if (handler == null || raisingLog)
            {
                return;
            }
            raisingLog = true;
            try
            {
                handler(condition, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.Out.WriteLine("Exception: " + e.GetType().Name + " in a logMessageReceived handler: " + e.Message);
            }
            finally
            {
                raisingLog = false;
            }
        }

        internal static void StandInReset()
        {
            openedUrls.Clear();
            targetFrameRate = -1;
            runInBackground = false;
            backgroundLoadingPriority = ThreadPriority.Normal;
        }
    }
}
