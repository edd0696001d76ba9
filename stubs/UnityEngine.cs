// Stand-in for the Unity engine (UnityEngine): only the members that src/ and host/ call.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static readonly List<GameObject> pending = new List<GameObject>();

        public virtual string name { get; set; }

        internal virtual bool destroyed => false;

        // A destroyed object, or one of its components, equals null, as in Unity.
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        // Copies the whole GameObject and keeps its local position under the new parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject copy = (original as GameObject).Copy();
            copy.name = original.name + "(Clone)";
            copy.transform.Attach(parent);
            return copy as T;
        }

        // Takes effect at the end of the frame.
        public static void Destroy(Object obj) => pending.Add(obj as GameObject);

        internal static void DestroyPending()
        {
            foreach (GameObject g in pending.ToArray())
            {
                g.transform.Attach(null);
                g.Kill();
            }
            pending.Clear();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dead;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal override bool destroyed => dead;

        public GameObject(string name)
        {
            this.name = name;
            // Every GameObject gets a RectTransform here; in Unity, a plain new GameObject has a
            // Transform.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
        }

        /// <summary>
        /// Only the flag changes here; Unity would also call OnEnable or OnDisable on the scripts.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake and OnEnable on a new script at once; this stub calls neither, and
            // only Start and Update run, from RunFrame.
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        internal GameObject Copy()
        {
            GameObject copy = new GameObject(name) { activeSelf = activeSelf };
            copy.transform.position = transform.position;
            foreach (Component c in components)
            {
                if (c != transform) copy.components.Add(c.CopyTo(copy));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy().transform.Attach(copy.transform);
            }
            return copy;
        }

        internal void Kill()
        {
            dead = true;
            foreach (Transform child in transform.children) child.gameObject.Kill();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal override bool destroyed => gameObject.dead;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component CopyTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Transform : Component
    {
        internal Vector2 position;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        // Keeps the world position, which is the sum of the positions up the chain.
        public void SetParent(Transform p)
        {
            Vector2 world = World();
            Attach(p);
            position = p == null ? world : world - p.World();
        }

        internal void Attach(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }

        Vector2 World() => parent == null ? position : position + parent.World();

        // Looks through the children by name, inactive ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Here anchoredPosition is simply the local position; in Unity it is measured from the
        /// anchors.
        /// </summary>
        public Vector2 anchoredPosition { get => position; set => position = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.CopyTo(owner);
            c.started = false;
            return c;
        }

        internal void Call(string method)
        {
            try
            {
                GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, the error is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    // The engine's frame, which Unity runs itself: Start once and Update on each script active in
    // the hierarchy, then the frame's destroys.
    public static class PlayerLoop
    {
        public static void RunFrame(GameObject root)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            Collect(root.transform, scripts);
            foreach (MonoBehaviour m in scripts)
            {
                if (m == null || !m.gameObject.activeInHierarchy) continue;
                if (!m.started)
                {
                    m.started = true;
                    m.Call("Start");
                }
                m.Call("Update");
            }
            Object.DestroyPending();
        }

        static void Collect(Transform t, List<MonoBehaviour> scripts)
        {
            foreach (Component c in t.gameObject.components)
            {
                if (c is MonoBehaviour m) scripts.Add(m);
            }
            foreach (Transform child in t.children) Collect(child, scripts);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 seconds here; Unity measures the real time of each frame.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static bool operator ==(Vector2 a, Vector2 b) => (a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) < 9.99999944E-11f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public override bool Equals(object o) => o is Vector2 v && this == v;
        public override int GetHashCode() => x.GetHashCode() ^ y.GetHashCode();

        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            Vector2 d = target - current;
            float distance = (float)Math.Sqrt(d.x * d.x + d.y * d.y);
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return new Vector2(current.x + d.x / distance * maxDistanceDelta, current.y + d.y / distance * maxDistanceDelta);
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is excluded.
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

        // max is included.
        public static float Range(float min, float max) => min + random.Next(int.MaxValue) / (float)(int.MaxValue - 1) * (max - min);
    }
}
