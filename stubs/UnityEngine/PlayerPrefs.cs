// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, kept in memory and in a plain text file (PLAYERPREFS_PATH, else game.playerprefs) that Save writes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The file holds one key a line: kind (int or string), key and value, split by tabs.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string path;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "game.playerprefs";
                    if (File.Exists(path))
                        foreach (string[] line in File.ReadAllLines(path).Select(l => l.Split('\t', 3)))
                            values[line[1]] = line[0] == "int" ? int.Parse(line[2], CultureInfo.InvariantCulture) : line[2];
                }
                return values;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object value) && value is int number ? number : defaultValue;

        public static string GetString(string key) => Values.TryGetValue(key, out object value) && value is string text ? text : "";

        public static void SetInt(string key, int value) => Values[key] = value;

        public static void SetString(string key, string value) => Values[key] = value;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void DeleteKey(string key) => Values.Remove(key);

        public static void DeleteAll() => Values.Clear();

        public static void Save() => File.WriteAllLines(path, Values.Select(p =>
            (p.Value is int ? "int" : "string") + "\t" + p.Key + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
    }
}
