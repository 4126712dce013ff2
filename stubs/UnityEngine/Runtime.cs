// Stand-in for the Unity engine: time, input, camera, physics, audio, logging, the application and
// JSON. Not the engine's code; written from how the scripts in src/ use it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get; set; } = 1;
    }

    public enum KeyCode { W, A, S, D, LeftShift, Escape, Mouse0 }

    public static class Input
    {
        // The pointer, in world units.
        public static Vector3 mousePosition;
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        // The host holds these keys from the next frame on; each counts as pressed in that frame.
        public static void Hold(params KeyCode[] keys)
        {
            held.Clear();
            held.UnionWith(keys);
            down.Clear();
            down.UnionWith(keys);
        }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // Fire1 is the left mouse button.
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && GetKeyDown(KeyCode.Mouse0); }

        public static float GetAxisRaw(string axisName)
        {
            return axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);
        }

        static float Axis(KeyCode plus, KeyCode minus) { return (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0); }
    }

    public class Camera : Component
    {
        public static Camera main { get; } = new Camera();

        // The pointer is given in world units already.
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position { get { return transform.position; } }

        public void MovePosition(Vector2 position) { transform.position = position; }
    }

    public class Animator : Component
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { return bools.GetValueOrDefault(name); }
    }

    // Every collider is a circle here.
    public class Collider2D : Component
    {
        public float radius;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject { get; }

        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    // No sound device here: a source that is not muted records the names of the clips it plays.
    public class AudioSource : Component
    {
        // What the speaker would sound, in order; the host reads and clears it.
        public static readonly List<string> heard = new List<string>();
        public bool playOnAwake = true;
        public bool mute;
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Sound(clip);
        }

        public void PlayOneShot(AudioClip clip) { Sound(clip); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { Sound(clip); }

        void Sound(AudioClip played)
        {
            if (!mute && played != null)
            {
                heard.Add(played.name);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }
    }

    public static class Application
    {
        // A per-user folder unless the host sets another.
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "wave-shooter");
        public static bool quitRequested;

        public static void Quit() { quitRequested = true; }
    }

    // Handed on to System.Text.Json, public fields included.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
