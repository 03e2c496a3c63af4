// Plain stand-in for UnityEngine (the Unity engine): PlayerPrefs, kept as "key<TAB>value" lines in a
// plain text file so that saved progress survives a restart. The file is PlayerPrefs.txt beside
// the program unless the stand-in-only path says otherwise.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string defaultPath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static string mPath = defaultPath;
        static Dictionary<string, string> values;

        // Stand-in only: the file the keys are kept in.
        public static string path
        {
            get { return mPath; }
            set { mPath = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(mPath))
                    {
                        foreach (string line in File.ReadAllLines(mPath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key)
        {
            string value;
            int result;
            return Values.TryGetValue(key, out value) && int.TryParse(value, out result) ? result : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
            File.WriteAllLines(mPath, Values.Select(pair => pair.Key + "\t" + pair.Value));
        }

        internal static void Reset() { path = defaultPath; }
    }
}
