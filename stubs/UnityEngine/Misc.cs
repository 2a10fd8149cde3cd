// Stand-in for the engine's smaller services: Time, Input, Animator, audio, camera, particle
// effects, cursor, art assets, Debug, Application, WaitForSeconds and attributes. Nothing is drawn
// and nothing makes a sound; only the members the game calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public const float fixedDeltaTime = 0.02f;
        public static float deltaTime => fixedDeltaTime * timeScale;
    }

    public enum KeyCode { None, W, A, S, D, Q, E, Space, Escape, Mouse0 }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        /// <summary>True in the first frame after the press.</summary>
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>Stand-in only: the key goes down and stays down until Release.</summary>
        public static void Press(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        /// <summary>Stand-in only.</summary>
        public static void Release(KeyCode key) => held.Remove(key);

        internal static void EndFrame() => pressed.Clear();
    }

    public class Animator : Behaviour
    {
        Dictionary<string, List<string>> events = new Dictionary<string, List<string>>();
        [NonSerialized] HashSet<string> entered = new HashSet<string>();

        /// <summary>Stand-in only: entering the trigger's state calls function on this object.</summary>
        public void AddEvent(string trigger, string function)
        {
            if (!events.ContainsKey(trigger)) events[trigger] = new List<string>();
            events[trigger].Add(function);
        }

        /// <summary>The first time, enters the trigger's state and queues its events; later, nothing.</summary>
        public void SetTrigger(string trigger)
        {
            if (!entered.Add(trigger) || !events.TryGetValue(trigger, out var functions)) return;
            foreach (var function in functions) Engine.animatorEvents.Add((gameObject, function));
        }
    }

    public class AudioClip : Object { }
    public class Mesh : Object { }
    public class Material : Object { }
    public class Sprite : Object { }
    public class RenderTexture : Object { }

    public class Texture2D : Object
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool loop;
        public AudioClip clip;
        [NonSerialized] public bool isPlaying;

        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>The camera looks straight down: screen (x, y) is the ground point (x, 0, y).</summary>
        public Ray ScreenPointToRay(Vector3 screenPoint) =>
            new Ray(new Vector3(screenPoint.x, transform.position.y, screenPoint.y), Vector3.down);
    }

    /// <summary>A one-shot effect: its object is destroyed duration seconds after it starts.</summary>
    public class ParticleSystem : Behaviour
    {
        public float duration = 1f;
        [NonSerialized] float age;

        void Update()
        {
            age += Time.deltaTime;
            if (age >= duration) Destroy(gameObject);
        }
    }

    /// <summary>Renderer stand-in: draws nothing.</summary>
    public static class Graphics
    {
        public static void Blit(RenderTexture source, RenderTexture dest, Material material) { }
    }

    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>Stand-in only: the texture last set, null for the default cursor.</summary>
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D cursorTexture, Vector2 hotspot, CursorMode mode) => texture = cursorTexture;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "the-game");

        /// <summary>Settable in the stand-in; the folder is made when it is asked for.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }

        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }

    public class MissingReferenceException : Exception { }
}
