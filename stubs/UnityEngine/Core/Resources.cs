// Stand-in for UnityEngine.Resources (Unity engine): a TextAsset is read from <build output>/Resources/<path>.<any
// extension>; any other asset is a blank placeholder of the asked type named by the path's last part (the same object
// for the same path and type). GameObject placeholders are assets: in no scene, sent no messages, found by no Find;
// Instantiate makes a live copy. A prefab registered with UnityEngine.StandIn.Runner.RegisterPrefab is built on its first
// load from its builder, as the prefab file would hold it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action<GameObject>> prefabBuilders = new Dictionary<string, Action<GameObject>>();

        public static Object Load(string path)
        {
            TextAsset text = LoadText(path);
            if (text != null)
            {
                return text;
            }
            return Placeholder(path, typeof(GameObject));
        }

        public static T Load<T>(string path) where T : Object
        {
            Type type = typeof(T);
            if (type == typeof(TextAsset))
            {
                return (T)(Object)LoadText(path);
            }
            if (type == typeof(Object))
            {
                return (T)Load(path);
            }
            return (T)Placeholder(path, type);
        }

        static TextAsset LoadText(string path)
        {
            string key = "TextAsset|" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached != null)
            {
                return (TextAsset)cached;
            }
            string file = FindFile(path);
            if (file == null)
            {
                return null;
            }
            TextAsset asset = new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file));
            asset.name = LastPart(path);
            cache[key] = asset;
            return asset;
        }

        // The file <base>/Resources/<path>.<ext>, matching names without regard to case when there is no exact match.
        static string FindFile(string path)
        {
            string[] parts = path.Replace('\\', '/').Trim('/').Split('/');
            string directory = Path.Combine(AppContext.BaseDirectory, "Resources");
            for (int i = 0; i < parts.Length - 1; i++)
            {
                directory = FindEntry(Directory.Exists(directory) ? Directory.GetDirectories(directory) : new string[0], parts[i], false);
                if (directory == null)
                {
                    return null;
                }
            }
            if (!Directory.Exists(directory))
            {
                return null;
            }
            string[] files = Directory.GetFiles(directory).Where(f => !f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.Ordinal).ToArray();
            return FindEntry(files, parts[parts.Length - 1], true);
        }

        static string FindEntry(string[] entries, string name, bool withoutExtension)
        {
            string match = null;
            foreach (string entry in entries)
            {
                string entryName = withoutExtension ? Path.GetFileNameWithoutExtension(entry) : Path.GetFileName(entry);
                if (entryName == name)
                {
                    return entry;
                }
                if (match == null && string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase))
                {
                    match = entry;
                }
            }
            return match;
        }

        static Object Placeholder(string path, Type type)
        {
            string key = type.FullName + "|" + path;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached != null)
            {
                return cached;
            }
            string name = LastPart(path);
            Object asset;
            Action<GameObject> build;
            if ((type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) && prefabBuilders.TryGetValue(path, out build))
            {
                GameObject prefab = new GameObject(name, true);
                build(prefab);
                asset = type == typeof(GameObject) ? (Object)prefab : prefab.GetComponent(type);
            }
            else if (type == typeof(GameObject))
            {
                asset = new GameObject(name, true);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                asset = new GameObject(name, true).AddComponent(type);
            }
            else
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
            }
            cache[key] = asset;
            return asset;
        }

        static string LastPart(string path)
        {
            string trimmed = path.Replace('\\', '/').TrimEnd('/');
            int slash = trimmed.LastIndexOf('/');
            return slash >= 0 ? trimmed.Substring(slash + 1) : trimmed;
        }

        internal static void RegisterPrefab(string path, Action<GameObject> build)
        {
            prefabBuilders[path] = build;
        }

        internal static void StandInReset()
        {
            cache.Clear();
            prefabBuilders.Clear();
        }
    }
}
