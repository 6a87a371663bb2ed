// Stand-in for the Unity engine (UnityEngine): application, screen, time, input, physics queries,
// PlayerPrefs kept in a file, Resources registered by the host, and the log. Not Unity; only the
// members in use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { Android }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string loadedLevelName { get; internal set; }
        // The device the game is built for.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static void LoadLevel(string name) { Engine.RequestLevel(Engine.sceneNames.IndexOf(name), name); }
        public static void LoadLevel(int index) { Engine.RequestLevel(index, index.ToString()); }
        public static void Quit()
        {
            // Unity's Quit writes no log line; here it logs and then sets a flag for the host.
            Debug.Log("Application.Quit");
            Host.quitRequested = true;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 1280;
        public static int height { get; internal set; } = 720;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { Escape }

    public struct Touch
    {
        public Touch(int fingerId, Vector2 position, TouchPhase phase)
        {
            this.fingerId = fingerId;
            this.position = position;
            this.phase = phase;
        }
        public int fingerId { get; private set; }
        public Vector2 position { get; private set; }
        public TouchPhase phase { get; private set; }
    }

    public static class Input
    {
        internal static Touch[] current = new Touch[0];
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> before = new HashSet<KeyCode>();
        public static bool multiTouchEnabled = true;
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }
    }

    public static class Physics
    {
        // Nearest enabled collider on the mask's layers that the ray meets within distance; the
        // ray is taken into the box's own space, turned and scaled with it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (Collider c in Engine.Live<Collider>())
            {
                if (!c.Live || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Transform t = c.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin), s = t.lossyScale;
                Vector3 d = Quaternion.Inverse(t.rotation) * ray.direction;
                d = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
                float hit;
                // A ray that starts inside a box gets a hit at distance 0 here, since the entry
                // distance in Meets starts at 0; Unity's Raycast does not detect colliders that
                // contain the ray's origin.
                if (Meets(o, d, c.size / 2, out hit) && hit <= distance && hit < best)
                {
                    best = hit;
                    hitInfo.collider = c;
                    hitInfo.distance = hit;
                    hitInfo.point = ray.origin + ray.direction * hit;
                }
            }
            return hitInfo.collider != null;
        }

        static bool Meets(Vector3 origin, Vector3 direction, Vector3 half, out float distance)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z }, h = { half.x, half.y, half.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (Math.Abs(o[i]) > h[i] + 1e-5f) return false;
                    continue;
                }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    // Kept in memory, read from the file named by PLAYERPREFS_FILE (default playerprefs.prefs in
    // the working folder) at first use, and written to it by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.prefs"; } }

        internal static void Forget() { data = null; }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split(' ');
                        if (p.Length != 3) continue;
                        string key = Uri.UnescapeDataString(p[1]), value = Uri.UnescapeDataString(p[2]);
                        if (p[0] == "i") data[key] = int.Parse(value, CultureInfo.InvariantCulture);
                        else if (p[0] == "f") data[key] = float.Parse(value, CultureInfo.InvariantCulture);
                        else data[key] = value;
                    }
                }
                return data;
            }
        }

        static T Get<T>(string key, T defaultValue)
        {
            object v;
            return Data.TryGetValue(key, out v) && v is T ? (T)v : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value; }

        public static void Save()
        {
            File.WriteAllLines(FilePath, Data.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + " " +
                Uri.EscapeDataString(p.Key) + " " + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            return Engine.assets.TryGetValue(path, out asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
