// Stand-in of the Unity engine: time, touch input, the camera, PlayerPrefs, JsonUtility, Resources and scenes.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;

        public Touch(Vector2 position, TouchPhase phase)
        {
            this.position = position;
            this.phase = phase;
        }
    }

    public static class Input
    {
        internal static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static bool anyKeyDown { get; internal set; }
        public static Touch GetTouch(int index) => touches[index];
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Host.Live<Camera>().FirstOrDefault(c => c.enabled);

        public Vector3 ScreenToViewportPoint(Vector3 p) => new Vector3(p.x / Host.ScreenWidth, p.y / Host.ScreenHeight, p.z);

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 v = ScreenToViewportPoint(p), c = transform.position;
            float aspect = (float)Host.ScreenWidth / Host.ScreenHeight;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + p.z);
        }

        internal bool Sees(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return System.Math.Abs(d.y) <= orthographicSize &&
                   System.Math.Abs(d.x) <= orthographicSize * Host.ScreenWidth / Host.ScreenHeight;
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFieldsOnly } }
        };

        /// <summary>Public and [SerializeField] fields are written and read, as Unity's serializer does; properties are not.</summary>
        static void SerializedFieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (var f in Host.Serialized(info.Type))
            {
                var property = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                property.Get = f.GetValue;
                property.Set = f.SetValue;
                info.Properties.Add(property);
            }
        }

        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public static class Resources
    {
        /// <summary>Prefabs and art are not part of the project: blank placeholders stand in, one per path.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(GameObject) && typeof(T) != typeof(Sprite)) return null;
            string key = typeof(T).Name + ":" + path, name = path.Substring(path.LastIndexOf('/') + 1);
            if (!Host.resources.TryGetValue(key, out var asset))
            {
                asset = typeof(T) == typeof(Sprite) ? new Sprite { name = name } : (Object)Host.MakePrefab(new GameObject(name));
                Host.resources[key] = asset;
            }
            return (T)asset;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;

        /// <summary>Scenes are not part of the project: the name is recorded as the active scene's.</summary>
        public static void LoadScene(string sceneName) => activeScene = new Scene { name = sceneName };
        public static Scene GetActiveScene() => activeScene;
    }
}
