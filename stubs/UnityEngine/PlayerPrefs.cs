// Stand-in for the Unity engine: PlayerPrefs, kept in PlayerPrefs.txt in the working directory, one key a line
// with its type and value. The file is read at first use; a missing file is a first run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string Path = "PlayerPrefs.txt";
        static Dictionary<string, object> _values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (File.Exists(Path))
                    foreach (var parts in File.ReadAllLines(Path).Select(l => l.Split(' ')).Where(p => p.Length == 3))
                        _values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                            : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
                return _values;
            }
        }

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static float GetFloat(string key) => Values.TryGetValue(key, out var v) && v is float f ? f : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void SetFloat(string key, float value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll() => _values = new Dictionary<string, object>();

        public static void Save()
        {
            try
            {
                File.WriteAllLines(Path, Values.Select(p => p.Key + (p.Value is int ? " int " : " float ")
                    + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            }
            catch (IOException e)
            {
                throw new PlayerPrefsException(e.Message);
            }
        }

        // A new run reads the file again.
        internal static void Forget() => _values = null;
    }

    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }
}
