// Stand-in for the Unity engine, not the engine: the scene, the frame loop, resources, time, screen and input.
// Engine is the stand-in's own part: the host (the example) calls it to load a scene and run frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Coroutine { public MonoBehaviour owner; public IEnumerator routine; public bool end_of_frame; public int frame; }

        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> destroys = new List<Object>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
        public static int frameCount { get; private set; }

        /// <summary>Starts an empty scene; what the host creates next belongs to it.</summary>
        public static void NewScene()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            objects = new List<GameObject>();
            destroys = new List<Object>();
            coroutines = new List<Coroutine>();
            contacts = new HashSet<(Collider2D, Collider2D)>();
            Resources.assets.Clear();
            Physics2D.ignored.Clear();
            frameCount = 0;
        }

        /// <summary>Takes an object tree out of the scene, to be kept for Instantiate or Resources.Load.</summary>
        public static GameObject Prefab(GameObject go)
        {
            foreach (GameObject part in Tree(go))
            {
                part.inScene = false;
                objects.Remove(part);
            }
            return go;
        }

        /// <summary>What happens after Unity loads a scene: every active object is awakened.</summary>
        public static void Load()
        {
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null) Awake(go);
        }

        internal static void Awake(GameObject root)
        {
            foreach (GameObject go in Tree(root).ToList())
                if (go.activeInHierarchy) SendAll(go, "Awake");
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.SelectMany(c => Tree(c.gameObject)));

        public static List<T> FindAll<T>() where T : class =>
            objects.Where(go => go.activeInHierarchy && !go.destroyed).SelectMany(go => go.components.OfType<T>()).ToList();

        /// <summary>One frame in Unity's order.</summary>
        public static void RunFrame()
        {
            frameCount++;
            Contacts();
            foreach (MonoBehaviour b in FindAll<MonoBehaviour>())
                if (!b.started && Active(b)) { b.started = true; Send(b, "Start"); }
            Each("Update");
            RunCoroutines(false);
            Each("LateUpdate");
            Camera cam = Camera.main;
            if (cam) SendAll(cam.gameObject, "OnPreCull");
            RunCoroutines(true);
            foreach (Object o in destroys.ToList())
                foreach (GameObject go in Tree(o as GameObject ?? ((Component)o).gameObject))
                {
                    go.destroyed = true;
                    objects.Remove(go);
                }
            destroys.Clear();
            // A touch lasts only one frame here, so it only ever shows the phase it was added
            // with. Unity keeps a held touch and moves it through Moved, Stationary and Ended.
            Input.touches.Clear();
            Input.mouseButtonsDown.Clear();
            Input.keysDown.Clear();
        }

        static bool Active(Component c) => c.alive && c.gameObject.inScene && c.gameObject.activeInHierarchy;

        static void Each(string message)
        {
            foreach (MonoBehaviour b in FindAll<MonoBehaviour>())
                if (Active(b)) Send(b, message);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            if (!methods.TryGetValue((b.GetType(), message), out MethodInfo m))
                methods[(b.GetType(), message)] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(b, args);
        }

        static void SendAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
        }

        internal static void Resume(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext()) return;
            c.end_of_frame = c.routine.Current is WaitForEndOfFrame;
            c.frame = frameCount;
            coroutines.Add(c);
        }

        static void RunCoroutines(bool end_of_frame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.owner.alive) coroutines.Remove(c);
                else if (c.end_of_frame == end_of_frame && (end_of_frame || c.frame < frameCount) && Active(c.owner)) Resume(c);
            }
        }

        /// <summary>Colliders meet while their bounds overlap, unless they are parts of one tree or of layers kept apart.</summary>
        static void Contacts()
        {
            List<Collider2D> colliders = FindAll<Collider2D>();
            var bounds = colliders.Select(c => c.bounds).ToList();
            var roots = colliders.Select(Root).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (bounds[i].Overlaps(bounds[j]) && roots[i] != roots[j]
                        && !Physics2D.ignored.Contains((colliders[i].gameObject.layer, colliders[j].gameObject.layer)))
                        now.Add((colliders[i], colliders[j]));
            foreach (var pair in now.Where(p => !contacts.Contains(p)).ToList()) Message(pair, "OnTriggerEnter2D");
            foreach (var pair in now) Message(pair, "OnTriggerStay2D");
            foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Message(pair, "OnTriggerExit2D");
            contacts = now;
        }

        static Transform Root(Component c)
        {
            Transform t = c.transform;
            while (t.parent != null) t = t.parent;
            return t;
        }

        static void Message((Collider2D a, Collider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (Active(self)) SendAll(self.gameObject, message, other);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        /// <summary>Stand-in only: the host registers what Load finds under a path.</summary>
        public static void Add(string path, Object asset) { assets[path] = asset; }
        public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }

    /// <summary>
    /// Unity measures deltaTime from the real frame and makes it read-only. Here it keeps whatever
    /// value the host set.
    /// </summary>
    public static class Time
    {
        /// <summary>Set by the host: the length of one frame.</summary>
        public static float deltaTime;
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields here, while Unity's width and height are read-only properties
        /// of the real window.
        /// </summary>
        public static int width, height;
    }

    public static class Application
    {
        /// <summary>
        /// These are fixed values, while Unity reports whether the player or the editor is actually
        /// running.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        /// <summary>
        /// This prints the address instead of opening it, while Unity hands it to the system to
        /// open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        /// <summary>
        /// This writes straight to standard output, among the host's status lines, while Unity
        /// sends it to the log and console.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public enum KeyCode { Space }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>What the host sets for one frame; the engine clears it when the frame ends.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<int> mouseButtonsDown = new HashSet<int>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetMouseButtonDown(int button) => mouseButtonsDown.Contains(button);
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }
}
