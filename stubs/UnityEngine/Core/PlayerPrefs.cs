// Stand-in for UnityEngine's PlayerPrefs (Unity engine is not on this machine): a real key/value store
// written to <Application.persistentDataPath>/playerprefs.dat on every change, so values survive a restart.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.dat"); }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_values == null)
                {
                    Load();
                }
                return s_values;
            }
        }

        internal static void Load()
        {
            s_values = new Dictionary<string, object>();
            string file = FilePath;
            if (!File.Exists(file))
            {
                return;
            }
            using (BinaryReader r = new BinaryReader(File.OpenRead(file)))
            {
                int count = r.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    string key = r.ReadString();
                    byte kind = r.ReadByte();
                    s_values[key] = kind == 0 ? r.ReadInt32() : kind == 1 ? (object)r.ReadSingle() : r.ReadString();
                }
            }
        }

        public static void Save()
        {
            using (BinaryWriter w = new BinaryWriter(File.Create(FilePath)))
            {
                w.Write(Values.Count);
                foreach (KeyValuePair<string, object> p in Values)
                {
                    w.Write(p.Key);
                    if (p.Value is int)
                    {
                        w.Write((byte)0);
                        w.Write((int)p.Value);
                    }
                    else if (p.Value is float)
                    {
                        w.Write((byte)1);
                        w.Write((float)p.Value);
                    }
                    else
                    {
                        w.Write((byte)2);
                        w.Write((string)p.Value);
                    }
                }
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            // The file is written on every Set here; Unity keeps changes in memory and writes them
            // on Save or when the application quits.
            Save();
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static int GetInt(string key) => Get(key, 0);

        public static void SetInt(string key, int value) => Set(key, value);

        public static float GetFloat(string key) => Get(key, 0f);

        public static void SetFloat(string key, float value) => Set(key, value);

        public static string GetString(string key) => Get(key, "");

        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
