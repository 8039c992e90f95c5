/*
 * Base for resource helpers that builds resource paths from a folder and a name, checks text
 * values and loads assets from Resources.
 */
using UnityEngine;
using System;
using System.Text;

namespace ClientCore
{
    public abstract class RResource<T> : TSingleton<T>
    {
        /// <summary>
        /// There is one builder per closed generic type and every call reuses it, so Fullname
        /// clears it before appending.
        /// </summary>
        private static StringBuilder fullname;
        protected RResource()
        {
        }

        static RResource()
        {
            fullname = new StringBuilder(string.Empty);
        }

        /// <summary>
        /// Adds a slash only when the path does not already end with one, so "Prefabs/Effects/" and
        /// "Prefabs/Objects" each give exactly one slash before the name, and a null or empty path
        /// returns the name unchanged.
        /// </summary>
        public static string Fullname(string path, string name)
        {
            if (string.IsNullOrEmpty(path))
            {
                return name;
            }
            fullname.Remove(0, fullname.Length);
            fullname.Append(path);
            if (path.LastIndexOf('/') != (path.Length - 1))
            {
                fullname.Append("/");
            }
            fullname.Append(name);
            return fullname.ToString();
        }

        public static bool IsValid(string text)
        {
            // Returns false for null, empty, "0" and "-1", and true for any other text.
            return !(string.IsNullOrEmpty(text) || text.Equals("0") || text.Equals("-1"));
        }

        public UnityEngine.Object Load(string path, Type systemTypeInstance)
        {
            return Resources.Load(path, systemTypeInstance);
        }
    }
}
