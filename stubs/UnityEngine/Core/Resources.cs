// Stand-in for UnityEngine's Resources and TextAsset (Unity engine is not on this machine).
// Text assets are read from <build output>/Resources/<path>.xml|.txt|.csv|.bytes; every other asset is
// missing art: one blank placeholder per path, kept out of the scene (a GameObject for prefabs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private string m_path;

        internal TextAsset(string file) => m_path = file;

        public string text => m_path == null ? "" : File.ReadAllText(m_path);
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] s_textExtensions = { ".xml", ".txt", ".csv", ".bytes" };

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in s_textExtensions)
                {
                    string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                    if (File.Exists(file))
                    {
                        return new TextAsset(file) { name = Path.GetFileName(path) };
                    }
                }
                if (systemTypeInstance == typeof(TextAsset))
                {
                    return null;
                }
            }
            bool prefab = systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)
                || typeof(Component).IsAssignableFrom(systemTypeInstance);
            string key = (prefab ? "GameObject" : systemTypeInstance.FullName) + ":" + path;
            Object asset;
            // A missing non-text asset is created and cached here; Unity's Resources.Load returns
            // null when nothing exists at the path.
            if (!s_cache.TryGetValue(key, out asset) || Object.IsNull(asset))
            {
                asset = prefab ? new GameObject(Path.GetFileName(path), typeof(Transform), true)
                    : (Object)Activator.CreateInstance(systemTypeInstance, true);
                asset.name = Path.GetFileName(path);
                s_cache[key] = asset;
            }
            GameObject go = asset as GameObject;
            if ((object)go != null && typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                return go.GetComponent(systemTypeInstance);
            }
            return asset;
        }
    }
}
