// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and their
// lifecycle in one scene. Not the engine; just what the screens call, so that they run in a console
// host (see EngineHost.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Keeps one scene as a list of root game objects, each owning a transform tree and a component
    /// list whose first entry is its transform. Activating, enabling and adding components send
    /// Awake, OnEnable and OnDisable by reflection through Scene. Destroy only queues a game object
    /// until DestroyPending marks its whole tree destroyed. Instantiate clones a tree, then copies
    /// component fields, pointing references into the source tree at the matching clones.
    /// </summary>
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other) { return ReferenceEquals(this, other); }

        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        /// <summary>
        /// Clones the whole tree of the original with its components' field values; references into
        /// the original tree point at the matching clones. The clone lands at the scene root.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject clone = Scene.CloneTree(source, null, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component && !(pair.Key is Transform))
                    Scene.CopyFields(pair.Key, pair.Value, map);
            Scene.roots.Add(clone);
            if (clone.activeInHierarchy)
                Scene.Activate(clone);
            return (T)map[original];
        }

        /// <summary>Destroys a game object at the end of the frame. Null does nothing.</summary>
        public static void Destroy(Object obj)
        {
            // Only a game object can be destroyed in this stub: passing a component fails the cast
            // and throws, whereas Unity destroys just that component.
            if (obj != null)
                Scene.pendingDestroy.Add((GameObject)obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Scene.ActiveObjects().SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        bool active = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            // Every new game object gets a RectTransform here, whereas Unity gives a non-UI game
            // object a plain Transform.
            components.Add(new RectTransform { gameObject = this });
            if (inScene)
                Scene.roots.Add(this);
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!active || destroyed) return false;
                Transform parent = transform.parent;
                return parent == null ? Scene.roots.Contains(this) : parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == active) return;
            if (!value && activeInHierarchy)
                Scene.Deactivate(this);
            active = value;
            if (value && activeInHierarchy)
                Scene.Activate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour && activeInHierarchy)
                Scene.Awaken(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>Finds an active game object of the scene by name.</summary>
        public static GameObject Find(string name)
        {
            // The name is compared whole in this stub, whereas Unity reads a name containing
            // slashes as a path through the hierarchy.
            return Scene.ActiveObjects().FirstOrDefault(g => g.name == name);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy)
                    Scene.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<KeyValuePair<IEnumerator, float>> coroutines = new List<KeyValuePair<IEnumerator, float>>();

        public static void print(object message)
        {
            Console.WriteLine(message);
        }

        /// <summary>Starts the named method of this script, private ones too, as a coroutine.</summary>
        public void StartCoroutine(string methodName)
        {
            // Unlike Unity, which returns a Coroutine handle, this method returns nothing.
            var routine = (IEnumerator)Scene.FindMethod(GetType(), methodName).Invoke(this, null);
            Advance(routine);
        }

        internal void Advance(IEnumerator routine)
        {
            if (!routine.MoveNext()) return;
            var wait = routine.Current as WaitForSeconds;
            coroutines.Add(new KeyValuePair<IEnumerator, float>(routine, Time.time + (wait != null ? wait.seconds : 0f)));
        }

        internal void RunCoroutines()
        {
            var due = coroutines.Where(c => Time.time >= c.Value - 0.0001f).ToList();
            coroutines.RemoveAll(due.Contains);
            foreach (var c in due)
                Advance(c.Key);
        }
    }

    /// <summary>The scene: its roots, the lifecycle messages and the end-of-frame destruction.</summary>
    internal static class Scene
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        internal static IEnumerable<GameObject> Tree(GameObject root, bool activeOnly)
        {
            if (activeOnly && !root.activeSelf) yield break;
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
                foreach (GameObject g in Tree(child.gameObject, activeOnly))
                    yield return g;
        }

        internal static IEnumerable<GameObject> ActiveObjects()
        {
            return roots.ToList().SelectMany(r => Tree(r, true));
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = method;
            }
            return method;
        }

        /// <summary>Calls a lifecycle message; as in Unity, an exception in it is logged.</summary>
        internal static void Send(Behaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("error in " + behaviour.GetType().Name + "." + message + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }

        internal static void Awaken(Behaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                Send(behaviour, "OnEnable");
        }

        internal static void Activate(GameObject root)
        {
            foreach (GameObject g in Tree(root, true).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                    if (g.activeInHierarchy)
                        Awaken(b);
        }

        internal static void Deactivate(GameObject root)
        {
            foreach (GameObject g in Tree(root, true).ToList())
                foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
                {
                    if (b.awoken && b.enabled)
                        Send(b, "OnDisable");
                    if (b is MonoBehaviour m)
                        m.coroutines.Clear();
                }
        }

        internal static void DestroyPending()
        {
            while (pendingDestroy.Count > 0)
            {
                GameObject g = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                if (g.destroyed) continue;
                if (g.activeInHierarchy)
                    Deactivate(g);
                foreach (GameObject dead in Tree(g, false).ToList())
                {
                    dead.destroyed = true;
                    dead.components.ForEach(c => c.destroyed = true);
                }
                if (g.transform.parent != null)
                    g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
            }
        }

        internal static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name, false);
            clone.SetActive(source.activeSelf);
            map[source] = clone;
            var transform = (RectTransform)clone.transform;
            var sourceTransform = (RectTransform)source.transform;
            map[sourceTransform] = transform;
            transform.localPosition = sourceTransform.localPosition;
            transform.localRotation = sourceTransform.localRotation;
            transform.sizeDelta = sourceTransform.sizeDelta;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
                clone.components.Add(copy);
                map[c] = copy;
            }
            if (parent != null)
                transform.SetParent(parent, false);
            foreach (Transform child in sourceTransform.children)
                CloneTree(child.gameObject, transform, map);
            return clone;
        }

        internal static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            // Every instance field is copied, private and unserialized ones included, and arrays
            // and generic lists are rebuilt element by element. Unity copies only serialized
            // fields and runs the clone's constructor, while the clone here is created without any
            // constructor or field initializer.
            for (Type t = source.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(target, Remap(f.GetValue(source), map));
            if (target is Behaviour b)
                b.awoken = b.started = false;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
                return map.TryGetValue(o, out Object clone) ? clone : o;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                    copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
