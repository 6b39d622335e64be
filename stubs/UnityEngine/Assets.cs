// Stand-in for the Unity engine (UnityEngine): assets (blank placeholders; there are no assets
// here), animation, rendering, camera and canvas, saved preferences, time, input and application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Texture2D : Object
    {
        public int width, height;

        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Ignores the rectangle and pivot and gives a sprite with only the texture's name, unlike
        /// Unity, which cuts the sprite from that part of the texture with that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { name = texture.name };
        }
    }

    public class AudioClip : Object { }

    public class AnimationClip : Object { }

    public class Avatar : Object { }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        public RuntimeAnimatorController runtimeAnimatorController;

        public AnimationClip this[string name]
        {
            get { return clips.TryGetValue(name, out AnimationClip clip) ? clip : null; }
            set { clips[name] = value; }
        }
    }

    public static class Resources
    {
        /// <summary>There are no assets here: nothing is found.</summary>
        public static Object Load(string path) { return null; }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools;
        internal string state;
        public Avatar avatar;
        public bool applyRootMotion;
        public RuntimeAnimatorController runtimeAnimatorController;

        public void SetBool(string name, bool value) { (bools = bools ?? new Dictionary<string, bool>())[name] = value; }

        public void Play(string stateName) { state = stateName; }

        internal string Describe()
        {
            return string.Join(" ", new[] { "animator", state }.Concat((bools ?? new Dictionary<string, bool>()).Select(b => b.Key + "=" + b.Value)).Where(p => p != null));
        }
    }

    public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationClip> clips;
        internal string playing;
        public WrapMode wrapMode;

        public void AddClip(AnimationClip clip, string newName) { (clips = clips ?? new Dictionary<string, AnimationClip>())[newName] = clip; }

        public bool Play(string animation)
        {
            if (clips == null || !clips.ContainsKey(animation)) return false;
            playing = animation + " (" + clips[animation].name + ")";
            return true;
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>
        /// Gives the first Camera found, whatever its tag, unlike Unity, which gives the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(); } }
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public float planeDistance = 100f;
        public Camera worldCamera;
        public RenderMode renderMode;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>Saved integers: kept in memory, written by Save to a key=value file, read back at first use.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string path;
        internal static readonly SortedSet<string> changed = new SortedSet<string>();

        internal static void Open(string file)
        {
            path = file;
            values = null;
            changed.Clear();
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (path != null && File.Exists(path))
                        foreach (string line in File.ReadAllLines(path).Where(l => l.Contains('=')))
                            values[line.Substring(0, line.IndexOf('=')).Trim()] = int.Parse(line.Substring(line.IndexOf('=') + 1));
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            if (!Values.TryGetValue(key, out int old) || old != value)
                changed.Add(key);
            Values[key] = value;
        }

        public static void Save()
        {
            if (path != null)
                File.WriteAllLines(path, Values.OrderBy(v => v.Key, StringComparer.Ordinal).Select(v => v.Key + "=" + v.Value));
        }
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        public static int frameCount;

        /// <summary>
        /// Counted from frameCount, which the host can set, so 50 frames at 0.02 give 1.0; in Unity
        /// both are read-only and time follows the clock.
        /// </summary>
        public static float time { get { return (float)(frameCount * (double)fixedDeltaTime); } }
    }

    /// <summary>Each player's input for one frame: axes "P1 Horizontal", "P1 Vertical", buttons "P1 Confirm", "P1 Cancel".</summary>
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> buttons = new HashSet<string>();

        /// <summary>
        /// An axis or button that was never pressed reads 0 or false here, unlike Unity, which
        /// throws ArgumentException for a name not set up in the Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0f; }

        public static bool GetButtonDown(string buttonName) { return buttons.Contains(buttonName); }

        /// <summary>For the host: player's left, right, up, down, confirm or cancel for the next frame.</summary>
        public static bool Press(int player, string what)
        {
            string p = "P" + player + " ";
            switch (what)
            {
                case "left": axes[p + "Horizontal"] = -1f; return true;
                case "right": axes[p + "Horizontal"] = 1f; return true;
                case "up": axes[p + "Vertical"] = 1f; return true;
                case "down": axes[p + "Vertical"] = -1f; return true;
                case "confirm": buttons.Add(p + "Confirm"); return true;
                case "cancel": buttons.Add(p + "Cancel"); return true;
            }
            return false;
        }

        internal static void Clear()
        {
            axes.Clear();
            buttons.Clear();
        }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }

        /// <summary>
        /// Prints and sets the host's quitting flag rather than closing the process as a Unity
        /// player does.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("quit");
            EngineHost.quitting = true;
        }
    }
}
