// Stand-in for the Unity engine (UnityEngine), not the engine: time, input, logging, PlayerPrefs,
// Resources, the camera, UI canvas and the 2D physics bodies that the scripts call. See README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // Kept in the JSON file that the UNITY_PLAYERPREFS setting names (README); a host may point
    // them at a file of its own, or at none.
    public static class PlayerPrefs
    {
        private static string s_path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS")
            ?? Path.Combine(Path.GetTempPath(), "unity-playerprefs.json");
        private static Dictionary<string, string> s_values = Load(s_path);

        internal static void Use(string path)
        {
            s_path = path;
            s_values = Load(path);
        }

        private static Dictionary<string, string> Load(string path)
        {
            return path != null && File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        private static string Get(string key, string type)
        {
            string value;
            return s_values.TryGetValue(key, out value) && value.StartsWith(type) ? value.Substring(2) : null;
        }

        private static void Set(string key, string type, string value)
        {
            s_values[key] = type + value;
            // Each change is written to the file at once, unlike Unity, which writes PlayerPrefs
            // on Save or when the application quits.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key, "i:");
            return value == null ? defaultValue : int.Parse(value);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string value = Get(key, "f:");
            return value == null ? defaultValue : float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s:") ?? defaultValue;
        }

        public static void SetInt(string key, int value) { Set(key, "i:", value.ToString()); }
        public static void SetFloat(string key, float value) { Set(key, "f:", value.ToString("R", System.Globalization.CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:", value); }

        public static bool HasKey(string key)
        {
            return s_values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            s_values.Remove(key);
            Save();
        }

        public static void Save()
        {
            if (s_path != null)
                File.WriteAllText(s_path, JsonSerializer.Serialize(s_values));
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    // The prefabs that the host registers, and the text files under Resources/ beside the program.
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            GameObject prefab;
            if (s_prefabs.TryGetValue(path, out prefab))
                return prefab;
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            string[] files = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*") : new string[0];
            return files.Length == 0 ? null : new TextAsset { name = path, text = File.ReadAllText(files[0]) };
        }

        public static T Load<T>(string path) where T : Object
        {
            Object found = Load(path);
            if (typeof(Component).IsAssignableFrom(typeof(T)) && found is GameObject go)
                return go.GetComponent<T>();
            return found as T;
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor,
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        English,
        Russian
    }

    // platform and systemLanguage are set by the host.
    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;

        public static void OpenURL(string url)
        {
            // The address is only recorded and logged, unlike Unity, which hands it to the system
            // to open.
            EngineHost.OpenedURLs.Add(url);
            Debug.Log("OpenURL " + url);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    // Keys and axes are set by the host.
    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_keysDown = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_keysDown.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_axes.TryGetValue(axisName, out value) ? value : 0f;
        }
    }

    // A plain orthographic camera looking down the z axis.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        /// <summary>
        /// A fixed, settable size, unlike Unity, where pixelWidth and pixelHeight are read-only and
        /// follow the screen or render target.
        /// </summary>
        public int pixelWidth = 1920;
        public int pixelHeight = 1080;

        public static Camera main
        {
            get
            {
                // The Camera component's own enabled flag is not checked, unlike Unity's
                // Camera.main, which returns only an enabled camera.
                GameObject go = EngineHost.s_objects.Find(o => o.activeInHierarchy && o.CompareTag("MainCamera") && o.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        private float PixelsPerUnit
        {
            get { return pixelHeight / (2f * orthographicSize); }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Only the camera's position counts: its rotation is ignored and every camera is taken
            // as orthographic, unlike Unity, which projects through both.
            Vector3 camera = transform.position;
            return new Vector3((position.x - camera.x) * PixelsPerUnit + pixelWidth / 2f,
                (position.y - camera.y) * PixelsPerUnit + pixelHeight / 2f, position.z - camera.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 camera = transform.position;
            return new Vector3((position.x - pixelWidth / 2f) / PixelsPerUnit + camera.x,
                (position.y - pixelHeight / 2f) / PixelsPerUnit + camera.y, camera.z + position.z);
        }
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class Animator : Behaviour
    {
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    // Each step moves the body by its velocity; forces and drag change the velocity. There is no
    // gravity and no collision response.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float drag;
        public float mass = 1f;
        internal Vector2 m_force;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
                velocity += force / mass;
            else
                m_force += force;
        }

        internal void Step(float deltaTime)
        {
            velocity = (velocity + m_force / mass * deltaTime) * (1f / (1f + deltaTime * drag));
            m_force = Vector2.zero;
            position += velocity * deltaTime;
        }

        // A body that leaves the simulation comes back at rest.
        private void OnDisable()
        {
            velocity = Vector2.zero;
            m_force = Vector2.zero;
        }
    }

    // A circle: two active colliders touch when their centres are no farther apart than their
    // radii together.
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
    }

    public class Collision2D
    {
        public Collider2D collider;

        public GameObject gameObject
        {
            get { return collider.gameObject; }
        }
    }
}
