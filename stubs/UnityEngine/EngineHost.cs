// Stand-in for the Unity engine (UnityEngine): what the engine does for the host program. It starts
// an empty scene, runs frames at a fixed time step and draws what is on screen as text.
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static bool quitting;

        /// <summary>An empty scene, time zero, PlayerPrefs kept in the given file.</summary>
        public static void Start(string prefsFile)
        {
            Scene.roots.Clear();
            Scene.pendingDestroy.Clear();
            Time.frameCount = 0;
            Input.Clear();
            quitting = false;
            PlayerPrefs.Open(prefsFile);
        }

        /// <summary>A game object outside the scene, as a prefab: not found, not drawn, no lifecycle until instantiated.</summary>
        public static GameObject NewPrefab(string name)
        {
            return new GameObject(name, false) { isPrefab = true };
        }

        /// <summary>One frame: Start, FixedUpdate, Update, coroutines, then the end-of-frame destruction.</summary>
        public static void Step()
        {
            var behaviours = Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled).ToList();
            foreach (Behaviour b in behaviours.Where(b => !b.started).ToList())
            {
                b.started = true;
                Scene.Send(b, "Start");
            }
            foreach (string message in new[] { "FixedUpdate", "Update" })
                foreach (Behaviour b in behaviours)
                    if (b.enabled && b.gameObject.activeInHierarchy)
                        Scene.Send(b, message);
            foreach (MonoBehaviour m in behaviours.OfType<MonoBehaviour>())
                if (m.gameObject.activeInHierarchy)
                    m.RunCoroutines();
            Time.frameCount++;
            Scene.DestroyPending();
            Input.Clear();
        }

        /// <summary>Each active object of the scene, indented under its parent, with what it shows; then the changed PlayerPrefs keys.</summary>
        public static string Render()
        {
            var text = new StringBuilder();
            foreach (GameObject root in Scene.roots.ToList())
                Render(root, "", false, text);
            if (PlayerPrefs.changed.Count > 0)
                text.AppendLine("prefs changed: " + string.Join(" ", PlayerPrefs.changed.Select(k => k + "=" + PlayerPrefs.GetInt(k))));
            PlayerPrefs.changed.Clear();
            return text.ToString();
        }

        static void Render(GameObject g, string indent, bool onCanvas, StringBuilder text)
        {
            if (!g.activeSelf) return;
            onCanvas = onCanvas || g.GetComponent<Canvas>() != null;
            text.AppendLine(indent + g.name + Describe(g, onCanvas));
            // A run of leaf siblings numbered alike and showing the same is drawn as one line: name3..7.
            var children = g.transform.children.Select(c => c.gameObject).Where(c => c.activeSelf).ToList();
            for (int i = 0; i < children.Count; i++)
            {
                GameObject first = children[i];
                string stem = Stem(first.name), shown = Describe(first, onCanvas);
                int last = i;
                while (last + 1 < children.Count && Leaf(first) && stem != first.name && Leaf(children[last + 1])
                       && Stem(children[last + 1].name) == stem && Describe(children[last + 1], onCanvas) == shown)
                    last++;
                if (last == i)
                    Render(first, indent + "  ", onCanvas, text);
                else
                    text.AppendLine(indent + "  " + first.name + ".." + children[last].name.Substring(stem.Length) + shown);
                i = last;
            }
        }

        static bool Leaf(GameObject g) { return g.transform.childCount == 0; }

        static string Stem(string name) { return name.TrimEnd("0123456789".ToCharArray()); }

        static string Describe(GameObject g, bool onCanvas)
        {
            var parts = g.components.Select(Describe).Where(d => d != null).ToList();
            if (!onCanvas && parts.Count > 0)
                parts.Add("at " + Format(g.transform.position) + " rot " + Format(g.transform.eulerAngles));
            return parts.Count > 0 ? ": " + string.Join(", ", parts) : "";
        }

        static string Describe(Component c)
        {
            if (c is Text t) return t.enabled ? "\"" + t.text + "\"" : null;
            if (c is Image i) return i.enabled ? "sprite " + (i.sprite != null ? i.sprite.name : "none") : null;
            if (c is Selectable s) return s.highlighted ? "highlighted" : null;
            if (c is Camera cam) return "camera fov " + Format(cam.fieldOfView);
            if (c is Canvas canvas) return "canvas " + canvas.renderMode + " plane " + Format(canvas.planeDistance) + (canvas.worldCamera != null ? " camera " + canvas.worldCamera.name : "");
            if (c is Renderer r) return "renderer " + (r.enabled ? "on" : "off");
            if (c is Animation a) return "animation " + a.playing + " " + a.wrapMode;
            if (c is Animator animator) return animator.Describe();
            if (c is Behaviour b && !b.enabled) return b.GetType().Name + " off";
            return null;
        }

        static string Format(float f) { return (f == 0f ? 0f : f).ToString("0.##", CultureInfo.InvariantCulture); }

        static string Format(Vector3 v) { return "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")"; }
    }
}
