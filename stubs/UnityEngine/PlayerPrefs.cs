// Stand-in for the game engine's PlayerPrefs (UnityEngine): saved ints, kept in a file in the current
// directory.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        public const string FileName = "PlayerPrefs.txt";

        private static Dictionary<string, int> _values;
        private static string _path;

        private static Dictionary<string, int> values
        {
            get
            {
                string path = Path.GetFullPath(FileName);
                if (_values == null || path != _path)
                {
                    _path = path;
                    _values = new Dictionary<string, int>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            int eq = line.LastIndexOf('=');
                            if (eq > 0) _values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                        }
                    }
                }
                return _values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();

        /// <summary>
        /// Only Save writes the file here, so SetInt and DeleteAll are lost without it; Unity also
        /// writes its prefs itself when the application quits.
        /// </summary>
        public static void Save()
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            File.WriteAllLines(_path, lines);
        }
    }
}
