// Stand-in for the Unity engine, not the engine: the object model (objects, components, transforms).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }
        internal virtual bool alive => !destroyed;

        // A destroyed object equals null and converts to false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || !a.alive, b_null = b is null || !b.alive;
            return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object other ? this == other : o is null && !alive;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Copies the object tree with its components; references inside the tree point at the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a game object can be passed in, because the cast throws for a component.
            // Unity's Instantiate also takes a component and returns the matching component of the
            // copy.
            GameObject copy = CopyTree((GameObject)(Object)original, null, map);
            foreach (Object o in map.Values)
                if (o is Component c && !(c is Transform))
                    for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if (f.GetValue(c) is Object r && map.TryGetValue(r, out Object to))
                                f.SetValue(c, to);
            Engine.Awake(copy);
            return (T)(Object)copy;
        }

        static GameObject CopyTree(GameObject go, Transform parent, Dictionary<Object, Object> map)
        {
            // The copy keeps the original's name, while Unity appends "(Clone)" to the name of a
            // copy.
            var copy = new GameObject(go.name) { tag = go.tag, layer = go.layer, activeSelf = go.activeSelf };
            if (go.transform is RectTransform) copy.SetTransform(new RectTransform());
            copy.transform.parent_ = parent;
            parent?.children.Add(copy.transform);
            copy.transform.localPosition = go.transform.localPosition;
            copy.transform.localEulerAngles = go.transform.localEulerAngles;
            copy.transform.localScale = go.transform.localScale;
            map[go] = copy;
            map[go.transform] = copy.transform;
            foreach (Component c in go.components)
                if (!(c is Transform))
                {
                    // MemberwiseClone copies every field, private and non-serialized ones
                    // included, while Unity's Instantiate copies only serialized fields.
                    var cc = c.Clone();
                    cc.gameObject = copy;
                    copy.components.Add(cc);
                    map[c] = cc;
                }
            foreach (Transform child in go.transform.children)
                CopyTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object o) { Engine.destroys.Add(o); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; private set; }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            SetTransform(Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform());
            foreach (Type t in types)
                if (t != typeof(RectTransform)) AddComponent(t);
            Engine.objects.Add(this);
        }

        internal void SetTransform(Transform t)
        {
            components.Remove(transform);
            transform = t;
            t.gameObject = this;
            components.Insert(0, t);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { activeSelf = value; }

        public Component AddComponent(Type t)
        {
            var c = (Component)Activator.CreateInstance(t);
            c.gameObject = this;
            components.Add(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool alive => gameObject != null && !gameObject.destroyed;
        internal Component Clone() => (Component)MemberwiseClone();
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            foreach (Transform child in transform.children)
                if (found == null && child.gameObject.activeInHierarchy) found = child.GetComponentInChildren<T>();
            return found;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        /// <summary>The first step runs at once; the rest wait on what the coroutine yields.</summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Resume(new Engine.Coroutine { owner = this, routine = routine }); }
    }

    public class WaitForEndOfFrame { }

    /// <summary>Position, turn (about z) and scale relative to the parent.</summary>
    public class Transform : Component
    {
        internal Transform parent_;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent => parent_;
        public Transform GetChild(int index) => children[index];
        public int childCount => children.Count;

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, euler = eulerAngles;
            parent_?.children.Remove(this);
            parent_ = p;
            p?.children.Add(this);
            // This stub keeps only position and z turn. With worldPositionStays, Unity also
            // adjusts the local scale so the world scale stays the same.
            if (worldPositionStays) { position = pos; eulerAngles = euler; }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            float r = localEulerAngles.z * Mathf.Deg2Rad, x = p.x * localScale.x, y = p.y * localScale.y;
            var q = new Vector3(x * Mathf.Cos(r) - y * Mathf.Sin(r), x * Mathf.Sin(r) + y * Mathf.Cos(r), p.z) + localPosition;
            return parent_ == null ? q : parent_.TransformPoint(q);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = (parent_ == null ? p : parent_.InverseTransformPoint(p)) - localPosition;
            float r = -localEulerAngles.z * Mathf.Deg2Rad;
            float x = q.x * Mathf.Cos(r) - q.y * Mathf.Sin(r), y = q.x * Mathf.Sin(r) + q.y * Mathf.Cos(r);
            return new Vector3(localScale.x == 0 ? 0 : x / localScale.x, localScale.y == 0 ? 0 : y / localScale.y, q.z);
        }

        public Vector3 position
        {
            get => parent_ == null ? localPosition : parent_.TransformPoint(localPosition);
            set => localPosition = parent_ == null ? value : parent_.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => parent_ == null ? localEulerAngles : localEulerAngles + new Vector3(0, 0, parent_.eulerAngles.z);
            set => localEulerAngles = parent_ == null ? value : value - new Vector3(0, 0, parent_.eulerAngles.z);
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>The stand-in keeps UI positions as local positions in canvas units.</summary>
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
    }

    public class HideInInspector : Attribute { }
    public class ExecuteInEditMode : Attribute { }
}
