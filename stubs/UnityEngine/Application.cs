// Stand-in for UnityEngine.Application: play state, version, data path, log callback and Quit.
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>
        /// Receives every Debug line; the console start prints them.
        /// </summary>
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// Raised by Quit; the console start ends the program on it.
        /// </summary>
        public static event Action quitting;

        public static bool isPlaying => true;

        /// <summary>
        /// The version of the program that plays the game (the start's assembly version).
        /// </summary>
        public static string version => (Assembly.GetEntryAssembly() ?? typeof(Application).Assembly).GetName().Version?.ToString();

        /// <summary>
        /// The PERSISTENT_DATA_PATH environment setting when given, else the user's local application data folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var setting = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (!string.IsNullOrEmpty(setting))
                {
                    return setting;
                }
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "002_Framework");
            }
        }

        public static void Quit()
        {
            PlayerPrefs.Save();
            quitting?.Invoke();
        }

        internal static void Log(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }
    }
}
