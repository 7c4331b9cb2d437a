// Stands in for Unity's Mathf, Random, Debug, Input, Application, PlayerPrefs and WWW.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Mathf
    {
        public static int CeilToInt(float f) { return (int)Math.Ceiling(f); }
        public static float Clamp01(float v) { return v < 0f ? 0f : v > 1f ? 1f : v; }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
        public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        // Max excluded; as Unity, min is returned when max equals min and the range runs downwards when max is below min.
        public static int Range(int min, int max) { return min == max ? min : min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1); }
        // Both ends included.
        public static float Range(float min, float max) { return min + (max - min) * (rng.Next(16777217) / 16777216f); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
        public static void Break() { }
    }

    public static class Input { public static bool multiTouchEnabled = true; }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        // As the player quits: every object is destroyed (OnDestroy runs) and PlayerPrefs are saved.
        public static void Quit() { Engine.Quit(); }
    }

    // Kept in memory; when PLAYERPREFS_FILE names a file, read from it at first use and written to it by Save().
    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE"); } }

        static Dictionary<string, object> P
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (!string.IsNullOrEmpty(FilePath) && File.Exists(FilePath))
                    foreach (KeyValuePair<string, string> e in JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)))
                    {
                        string v = e.Value.Substring(2);
                        prefs[e.Key] = e.Value[0] == 'i' ? int.Parse(v, CultureInfo.InvariantCulture)
                            : e.Value[0] == 'f' ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) { return P.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return P.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return P.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { P[key] = value; }
        public static void SetFloat(string key, float value) { P[key] = value; }
        public static void SetString(string key, string value) { P[key] = value; }
        public static void DeleteAll() { P.Clear(); }

        // The file holds one JSON object: key -> "i:", "f:" or "s:" followed by the value.
        public static void Save()
        {
            if (string.IsNullOrEmpty(FilePath)) return;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(P.ToDictionary(e => e.Key,
                e => (e.Value is int ? "i:" : e.Value is float ? "f:" : "s:") + Convert.ToString(e.Value, CultureInfo.InvariantCulture))));
        }
    }

    // Reads a local file at once (a "jar:file://" or "file://" prefix is dropped).
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("jar:file://") ? url.Substring(11) : url.StartsWith("file://") ? url.Substring(7) : url;
            text = File.Exists(path) ? File.ReadAllText(path) : "";
        }
        public bool isDone { get { return true; } }
        public string text { get; private set; }
    }
}
