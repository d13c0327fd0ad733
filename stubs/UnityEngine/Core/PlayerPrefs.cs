// Stand-in for UnityEngine.PlayerPrefs (Unity engine): keys and values kept in PlayerPrefs.json under
// Application.persistentDataPath; read on first use, written on every change (and on Save).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        const string FileName = "PlayerPrefs.json";
        static readonly object gate = new object();
        static Store store;
        static string storePath;

        static Store Current
        {
            get
            {
                if (store == null)
                {
                    storePath = Path.Combine(Application.persistentDataPath, FileName);
                    store = Read(storePath);
                }
                return store;
            }
        }

        static Store Read(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    Store loaded = JsonSerializer.Deserialize<Store>(File.ReadAllText(path));
                    if (loaded != null)
                    {
                        loaded.ints = loaded.ints ?? new Dictionary<string, int>();
                        loaded.floats = loaded.floats ?? new Dictionary<string, float>();
                        loaded.strings = loaded.strings ?? new Dictionary<string, string>();
                        return loaded;
                    }
                }
            }
            catch (JsonException e)
            {
                Debug.LogWarning("PlayerPrefs file could not be read, starting empty: " + e.Message);
            }
            return new Store();
        }

        static void Write()
        {
            string json = JsonSerializer.Serialize(store);
            Directory.CreateDirectory(Path.GetDirectoryName(storePath));
            File.WriteAllText(storePath, json);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            lock (gate)
            {
                int value;
                return Current.ints.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetInt(string key, int value)
        {
            lock (gate)
            {
                Remove(key);
                Current.ints[key] = value;
                Write();
            }
        }

        public static float GetFloat(string key)
        {
            return GetFloat(key, 0f);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            lock (gate)
            {
                float value;
                return Current.floats.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetFloat(string key, float value)
        {
            lock (gate)
            {
                Remove(key);
                Current.floats[key] = value;
                Write();
            }
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            lock (gate)
            {
                string value;
                return Current.strings.TryGetValue(key, out value) ? value : defaultValue;
            }
        }

        public static void SetString(string key, string value)
        {
            lock (gate)
            {
                Remove(key);
                Current.strings[key] = value ?? "";
                Write();
            }
        }

        public static bool HasKey(string key)
        {
            lock (gate)
            {
                Store s = Current;
                return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (gate)
            {
                Remove(key);
                Write();
            }
        }

        public static void DeleteAll()
        {
            lock (gate)
            {
                Store s = Current;
                s.ints.Clear();
                s.floats.Clear();
                s.strings.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (gate)
            {
                if (Current != null)
                {
                    Write();
                }
            }
        }

        static void Remove(string key)
        {
            Store s = Current;
            s.ints.Remove(key);
            s.floats.Remove(key);
            s.strings.Remove(key);
        }

        // Forgets what is in memory; the next use reads the file again (a restart of the program).
        internal static void StandInReset()
        {
            lock (gate)
            {
                store = null;
                storePath = null;
            }
        }
    }
}
