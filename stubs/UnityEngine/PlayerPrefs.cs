// Stand-in for UnityEngine.PlayerPrefs: kept in a file under Application.persistentDataPath, so values survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        private static string _loadedFrom;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        /// <summary>
        /// Reads the file again whenever the data path setting points somewhere new.
        /// </summary>
        private static void EnsureLoaded()
        {
            if (_loadedFrom == FilePath)
            {
                return;
            }
            _loadedFrom = FilePath;
            _ints.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (var line in File.ReadAllLines(FilePath))
            {
                var parts = line.Split('\t');
                if (parts.Length == 2 && int.TryParse(parts[1], out var value))
                {
                    _ints[parts[0]] = value;
                }
            }
        }

        public static bool HasKey(string key)
        {
            EnsureLoaded();
            return _ints.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            EnsureLoaded();
            return _ints.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            EnsureLoaded();
            _ints[key] = value;
        }

        public static void Save()
        {
            EnsureLoaded();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, _ints.Select(pair => pair.Key + "\t" + pair.Value));
        }

        /// <summary>
        /// Forgets the values held in memory: a fresh player reads the file again.
        /// </summary>
        internal static void Reset()
        {
            _loadedFrom = null;
        }
    }
}
