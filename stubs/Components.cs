// Stand-in for the Unity engine: audio, animation, physics, rendering, input, time and the other
// engine services that src/ calls. Sounds and logs are printed through EngineHost.Print.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing, paused;
        public AudioClip clip;
        public float volume = 1f, spatialBlend;
        public bool playOnAwake = true;

        void Print(string what, AudioClip c) => EngineHost.Print("[sound] " + name + " " + what + " " + (c == null ? "(no clip)" : c.name));
        public void PlayOneShot(AudioClip c) => Print("plays", c);
        public void Play() { playing = true; paused = false; Print("starts", clip); }

        // Pausing what is not playing, or unpausing what is not paused, changes nothing.
        public void Pause() { if (!playing || paused) return; paused = true; Print("pauses", clip); }
        public void UnPause() { if (!paused) return; paused = false; Print("resumes", clip); }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
    }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true;
        public float angularVelocity, gravityScale = 1f;
    }

    public class Collider2D : Behaviour { }
    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
        public Sprite sprite;
        // A sprite is one unit wide and high, scaled with its object.
        public Bounds bounds => new Bounds { size = transform.localScale };
    }

    public enum TransparencySortMode { Default, Orthographic }

    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 100f, ScreenWidth = 1280f, ScreenHeight = 720f;
        public TransparencySortMode transparencySortMode;
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        // Pixels map to units around the camera: the screen's centre is the camera's place, z is
        // the distance in front of it.
        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            transform.position.x + (p.x - ScreenWidth / 2) / PixelsPerUnit,
            transform.position.y + (p.y - ScreenHeight / 2) / PixelsPerUnit,
            transform.position.z + p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) * PixelsPerUnit + ScreenWidth / 2,
            (p.y - transform.position.y) * PixelsPerUnit + ScreenHeight / 2,
            p.z - transform.position.z);
    }

    public static class Resources
    {
        // Loads a placeholder file from the Resources folder beside the program, whatever its
        // extension; null where there is none.
        public static Object Load(string path)
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new AudioClip { name = Path.GetFileNameWithoutExtension(file) };
        }
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Print("[log] " + message);
    }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.GetTempPath();
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            EngineHost.Print("[quit]");
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode { None, Space, UpArrow, RightArrow, LeftArrow, A, D, Escape, PageDown, Mouse0, Mouse1 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool anyKeyDown => pressed.Count > 0;
        public static bool GetMouseButtonDown(int button) => pressed.Contains(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName)
        {
            if (axisName != "Horizontal") return 0f;
            float axis = 0f;
            if (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A)) axis -= 1f;
            if (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D)) axis += 1f;
            return axis;
        }
    }
}
