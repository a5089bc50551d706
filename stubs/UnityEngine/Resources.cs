// Stand-in for Unity's engine: Resources, read from the "Resources" folder next to the running assembly.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        // path is relative to the Resources folder, without extension.
        public static Object Load(string path)
        {
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? ""), name = Path.GetFileName(path);
            foreach (var o in LoadFolder(dir)) if (o.name == name) return o;
            return null;
        }

        // The folder's files in ordinal name order: .mat gives a Material, .ogg an AudioClip.
        public static Object[] LoadAll(string path) => LoadFolder(Path.Combine(Root, path)).ToArray();

        static List<Object> LoadFolder(string dir)
        {
            var list = new List<Object>();
            if (!Directory.Exists(dir)) return list;
            var files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                if (!cache.TryGetValue(f, out var o) || !o)
                {
                    string n = Path.GetFileNameWithoutExtension(f);
                    o = Path.GetExtension(f).ToLowerInvariant() switch
                    {
                        ".mat" => new Material(n),
                        ".ogg" => AudioClip.Create(n, 0, 2, 44100, false),
                        _ => null,
                    };
                    if (o is null) continue;
                    cache[f] = o;
                }
                list.Add(o);
            }
            return list;
        }

        internal static void Reset() => cache.Clear();
    }
}
