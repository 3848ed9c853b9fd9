// Stand-in for Unity's object model: Object, GameObject, Component, Transform, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;
        internal float destroyAt = -1;

        static bool IsNull(Object o) { return o is null || o.destroyed; }
        public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o); }
        public override int GetHashCode() { return base.GetHashCode(); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Marks the object for destruction at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            obj.destroyAt = Time.time + t;
            Engine.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>();
            GameObject copy = Clone(source, null, map);
            foreach (object o in map.Values)
            {
                if (!(o is Component c)) continue;
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v != null && map.TryGetValue(v, out object nv) && f.FieldType.IsInstanceOfType(nv)) f.SetValue(c, nv);
                    }
            }
            // Only the position is applied here: the rotation argument is ignored in this stub,
            // unlike Unity, which also gives the copy that rotation.
            copy.transform.position = position;
            Engine.AwakePending();
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name + (parent == null ? "(Clone)" : ""));
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                // MemberwiseClone copies every field shallowly, so a list that a component holds
                // is shared by the original and the copy, and non-serialized fields keep their
                // values. Unity copies only serialized data and gives the copy its own lists.
                var nc = (Component)c.MemberwiseClone();
                nc.gameObject = copy;
                if (nc is MonoBehaviour mb) mb.ResetLifecycle();
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children) Clone(child.gameObject, copy.transform, map);
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        public Transform transform { get; }
        public bool activeSelf { get; internal set; } = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value) Engine.AwakePending();
            else foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>()) b.StopAllCoroutines();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.AwakePending();
            return c;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components) if (c is T t && !c.destroyed) return t;
            return null;
        }

        internal List<T> GetComponentsInChildren<T>() where T : class
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) list.AddRange(child.gameObject.GetComponentsInChildren<T>());
            return list;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public bool enabled = true;
        public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
    }

    /// <summary>Position and scale in a parent chain; there is no rotation.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform root { get { return parent == null ? this : parent.root; } }
        public Vector3 lossyScale { get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); } }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition); }
            set
            {
                if (parent == null) { localPosition = value; return; }
                Vector3 s = parent.lossyScale, d = value - parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            // Only the world position is kept. localScale is left as it was in this stub, unlike
            // Unity, which also adjusts the local scale and rotation so that the world ones stay.
            if (worldPositionStays) position = world;
        }
    }

    public class Coroutine
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int frame;
        internal float until;
        internal bool done;

        internal bool Ready()
        {
            if (frame >= Engine.frameCount) return false;
            if (waitFor is WaitForSeconds) return Time.time >= until;
            if (waitFor is Coroutine c) return c.done;
            return true;
        }

        internal void Step()
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waitFor = top.Current;
                frame = Engine.frameCount;
                if (waitFor is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();
        internal List<(string method, float due, float repeat)> invokes = new List<(string, float, float)>();

        internal void ResetLifecycle()
        {
            awoken = started = false;
            coroutines = new List<Coroutine>();
            invokes = new List<(string, float, float)>();
        }

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine();
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null) return;
            routine.done = true;
            coroutines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines) c.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) { invokes.Add((methodName, Time.time + time, -1)); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { invokes.Add((methodName, Time.time + time, repeatRate)); }
        public void CancelInvoke() { invokes.Clear(); }
        public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }

        internal void Call(string method)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                object r = m.Invoke(this, null);
                if (r is IEnumerator e) StartCoroutine(e);
                return;
            }
        }
    }
}
