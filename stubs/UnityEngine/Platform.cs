// Stand-in for Unity's API: Time, Application, Debug, PlayerPrefs, Resources, Screen, Input, Camera.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each frame here lasts a fixed sixtieth of a second, times timeScale, outside fixed
        /// steps; Unity measures the real time each frame took.
        /// </summary>
        internal const float s_Unscaled = 1f / 60f;
        internal static bool s_InFixedStep;

        public static float deltaTime { get { return s_InFixedStep ? fixedDeltaTime : s_Unscaled * timeScale; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float realtimeSinceStartup { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public enum SystemLanguage { English }

    public static class Application
    {
        /// <summary>
        /// This is always false here; Unity gives true when the game runs in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }
        public static string loadedLevelName { get; internal set; }
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".space-shooter");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// The URL is only logged in this stub; Unity opens it in the system's browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit() { Engine.Quit(); }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
    }

    public static class Debug
    {
        /// <summary>
        /// This is always false here; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return false; } }
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    // Kept in a file in Application.persistentDataPath, so progress survives a restart.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_Path;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_Values != null && s_Path == path) return s_Values;
                s_Path = path;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(path))
                    foreach (string line in File.ReadAllLines(path))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length < 3) continue;
                        string value = Uri.UnescapeDataString(p[2]);
                        s_Values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(value, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
                    }
                return s_Values;
            }
        }

        /// <summary>
        /// The file is rewritten at every set or delete here; Unity keeps changes in memory until
        /// Save is called or the application quits.
        /// </summary>
        static void Set(string key, object value) { Values[key] = value; Save(); }

        static T Get<T>(string key, T defaultValue) { return Values.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
        public static float GetFloat(string key) { return Get(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static string GetString(string key) { return Get(key, ""); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }

        public static void Save()
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), Values.Select(p =>
                (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(p.Key) + "\t"
                + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    // Prefabs come from the start's builders, texts from src/Resources, any other asset is a blank placeholder.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path)
        {
            return Load(path, path.StartsWith("GUI Skins/") ? typeof(GUISkin) : typeof(Texture2D));
        }

        static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (type == typeof(GameObject))
            {
                GameObject prefab = Engine.Prefab(path);
                if (prefab == null) Debug.LogWarning("No prefab at " + path);
                return prefab;
            }
            string key = type.Name + ":" + path;
            if (s_Assets.TryGetValue(key, out Object asset)) return asset;
            if (type == typeof(TextAsset))
            {
                string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                if (file == null) return null;
                asset = new TextAsset { text = File.ReadAllText(file) };
            }
            else asset = (Object)Activator.CreateInstance(type, true);
            asset.name = path.Substring(path.LastIndexOf('/') + 1);
            return s_Assets[key] = asset;
        }
    }

    public static class Screen
    {
        public static int width { get; internal set; } = 480;
        public static int height { get; internal set; } = 800;
        public static int sleepTimeout { get; set; }
    }

    public enum KeyCode { Escape = 27, Space = 32, K = 107, L = 108, P = 112 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    // Set by the start's typed commands: one finger at most, and the keys held this frame.
    public static class Input
    {
        internal static Vector2? s_Touch;
        internal static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_Touch ?? Vector2.zero; } }
        public static int touchCount { get { return s_Touch.HasValue ? 1 : 0; } }
        /// <summary>
        /// The index is ignored in this stub; Unity rejects an index at or past touchCount.
        /// </summary>
        public static Touch GetTouch(int index) { return new Touch { position = s_Touch.Value }; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Touch.HasValue; }
        public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
        public static string[] GetJoystickNames() { return new string[0]; }
    }

    public class Camera : Behaviour
    {
        public Color backgroundColor { get; set; }
        public float orthographicSize { get; set; } = 5;

        // The active camera named "Main Camera" (Unity's MainCamera tag), else the first active one.
        static Camera s_Main;
        static int s_MainFrame = -1;

        public static Camera main
        {
            get
            {
                if (s_MainFrame == Engine.FrameCount && s_Main && s_Main.enabled && s_Main.gameObject.activeInHierarchy) return s_Main;
                s_MainFrame = Engine.FrameCount;
                return s_Main = Find();
            }
        }

        static Camera Find()
        {
            {
                Camera first = null;
                foreach (GameObject go in Engine.s_Objects)
                {
                    if (!go.activeInHierarchy) continue;
                    Camera c = go.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (go.name == "Main Camera") return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        float HalfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.InverseTransformPoint(position);
            return new Vector3((p.x / HalfWidth + 1) * 0.5f * Screen.width, (p.y / orthographicSize + 1) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.TransformPoint(new Vector3((position.x / Screen.width * 2 - 1) * HalfWidth,
                (position.y / Screen.height * 2 - 1) * orthographicSize, position.z));
        }

        public Vector3 ViewportToWorldPoint(Vector3 position) { return ScreenToWorldPoint(ViewportToScreenPoint(position)); }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * Screen.width, position.y * Screen.height, position.z);
        }
    }
}
