// Stands in for Unity's Resources: sprites from placeholder files under Application.dataPath/Resources, prefabs handed over by the host, no audio.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<KeyValuePair<string, GameObject>> prefabs = new List<KeyValuePair<string, GameObject>>();
        static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        static string Root { get { return Application.dataPath + "/Resources/"; } }

        // Not Unity's: the host hands over the prefab that Load(path) returns (Unity finds it in the built game).
        public static void AddPrefab(string path, GameObject prefab)
        {
            prefabs.RemoveAll(p => p.Key == path);
            prefabs.Add(new KeyValuePair<string, GameObject>(path, prefab));
        }

        public static Object Load(string path)
        {
            GameObject prefab = prefabs.Find(p => p.Key == path).Value;
            if (prefab != null) return prefab;
            return File.Exists(Root + path + ".png") ? SpriteAt(Root + path + ".png") : null;
        }

        public static Object Load(string path, Type type)
        {
            Object o = Load(path);
            return o != null && type.IsInstanceOfType(o) ? o : null;
        }

        // A folder is a sliced sheet: its png files are its sprites, in the order of their number suffix.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<Object> all = prefabs.FindAll(p => p.Key.StartsWith(path + "/") && p.Value != null).ConvertAll(p => (Object)p.Value);
            if (Directory.Exists(Root + path))
                all.AddRange(Directory.GetFiles(Root + path, "*.png").OrderBy(Suffix).ThenBy(f => f, StringComparer.Ordinal).Select(SpriteAt));
            else if (File.Exists(Root + path + ".png")) all.Add(SpriteAt(Root + path + ".png"));
            return all.OfType<T>().ToArray();
        }

        static Sprite SpriteAt(string file)
        {
            if (!sprites.TryGetValue(file, out Sprite s)) sprites[file] = s = new Sprite { name = Path.GetFileNameWithoutExtension(file) };
            return s;
        }

        static int Suffix(string file)
        {
            string n = Path.GetFileNameWithoutExtension(file);
            int i = n.Length;
            while (i > 0 && char.IsDigit(n[i - 1])) i--;
            return i < n.Length ? int.Parse(n.Substring(i)) : -1;
        }
    }
}
