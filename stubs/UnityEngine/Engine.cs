// Stand-in for the Unity player loop, with Time, Input, Screen, Application and Debug.
// Time is simulated: every frame is 1/60 s. Settings come from the environment:
// SCREEN_SIZE (1280x720), DATA_PATH (<output>/Data), PERSISTENT_DATA_PATH (<output>/Persistent), APP_VERSION (1.0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>What Unity's player does: builds scenes, runs frames and feeds the input.</summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static int frameCount;
        internal static bool building;
        static string pendingScene;
        static Vector3 lastMouse;

        /// <summary>Builds the named scene; the project's start registers it.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Every live GameObject, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        internal static string Setting(string name, string fallback)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? fallback : v;
        }

        /// <summary>Destroys every object that was not kept, then builds the scene.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
            building = true;
            try { sceneBuilder(name); }
            finally { building = false; }
            AwakePending();
        }

        internal static void LoadLevel(string name) { pendingScene = name; }

        internal static void AwakePending()
        {
            if (building) return;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.awoken && b.gameObject.activeInHierarchy) { b.awoken = true; Safe(() => b.Call("Awake")); }
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed) list.Add(b);
            return list;
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Console.Error.WriteLine(e is TargetInvocationException t ? t.InnerException : e); }
        }

        /// <summary>Runs one frame with the mouse at the given screen point.</summary>
        public static void Frame(Vector3? mouse = null, bool held = false)
        {
            frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            // Advances by the simulated frame, not by the wall clock as in Unity, so it stands
            // still between frames.
            Time.realtimeSinceStartup += FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Vector3 pos = mouse ?? lastMouse;
            Input.mouseX = pos.x - lastMouse.x;
            Input.down = held && !Input.held;
            Input.up = !held && Input.held;
            Input.held = held;
            // A held mouse counts as one touch here, whereas Unity counts only real touches.
            Input.touchCount = held ? 1 : 0;
            Input.mousePosition = lastMouse = pos;

            AwakePending();
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour b in all)
                if (Live(b) && !b.started) { b.started = true; Safe(() => b.Call("Start")); }
            // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed step,
            // which may be zero or several times in a frame.
            foreach (MonoBehaviour b in all) if (Live(b) && b.started) Safe(() => b.Call("FixedUpdate"));
            foreach (GameObject go in objects.ToArray())
            {
                Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                if (body != null && go.activeInHierarchy) go.transform.position += (Vector3)body.velocity * Time.deltaTime;
            }
            if (Input.down && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(pos), out RaycastHit hit))
                foreach (Component c in hit.collider.gameObject.components.ToArray())
                    if (c is MonoBehaviour b && Live(b)) Safe(() => b.Call("OnMouseDown"));
            foreach (MonoBehaviour b in all) if (Live(b) && b.started) Safe(() => b.Call("Update"));
            foreach (MonoBehaviour b in Behaviours())
            {
                foreach (var inv in b.invokes.ToArray())
                {
                    int i = b.invokes.IndexOf(inv);
                    if (i < 0 || inv.due > Time.time) continue;
                    if (inv.repeat < 0) b.invokes.RemoveAt(i);
                    else b.invokes[i] = (inv.method, inv.due + Math.Max(inv.repeat, FrameTime * 0.5f), inv.repeat);
                    Safe(() => b.Call(inv.method));
                }
                if (!b.gameObject.activeInHierarchy) { b.StopAllCoroutines(); continue; }
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && c.Ready()) Safe(c.Step);
                b.coroutines.RemoveAll(c => c.done);
            }
            foreach (Object o in toDestroy.ToArray())
                if (o.destroyAt <= Time.time) { toDestroy.Remove(o); DestroyNow(o); }
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Runs frames for the given seconds of real time.</summary>
        public static void Run(float seconds, Vector3? mouse = null, bool held = false)
        {
            for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime) Frame(mouse, held);
        }

        /// <summary>A press on one frame and the release on the next.</summary>
        public static void Click(float x, float y)
        {
            Frame(new Vector3(x, y, 0), true);
            Frame(new Vector3(x, y, 0), false);
        }

        /// <summary>Presses at the first point, moves to the second over ten frames and releases there.</summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            Frame(new Vector3(x1, y1, 0), true);
            for (int i = 1; i <= 10; i++) Frame(new Vector3(x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10, 0), i < 10);
        }

        /// <summary>Types into the open on-screen keyboard and closes it.</summary>
        public static bool Type(string text)
        {
            TouchScreenKeyboard k = TouchScreenKeyboard.opened;
            if (k == null) return false;
            k.text = text;
            k.done = true;
            k.active = false;
            return true;
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                go.transform.SetParent(null, false);
                foreach (Component c in go.components) { c.destroyed = true; if (c is MonoBehaviour b) b.StopAllCoroutines(); }
                objects.Remove(go);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        /// <summary>Forgets every object and starts the clock again; for a fresh run in the same process.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            toDestroy.Clear();
            pendingScene = null;
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            Input.held = false;
            TouchScreenKeyboard.opened = null;
        }
    }

    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
        public static float timeScale = 1;
    }

    public static class Input
    {
        internal static bool down, held, up;
        internal static float mouseX;
        public static Vector3 mousePosition;
        public static int touchCount;
        /// <summary>
        /// Only button 0 is simulated, so every other button always reads false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        /// <summary>
        /// Every axis but "Mouse X" reads 0, and an unknown axis name does not throw as it does in
        /// Unity.
        /// </summary>
        public static float GetAxisRaw(string axis) { return axis == "Mouse X" ? mouseX : 0; }
    }

    public static class Screen
    {
        static readonly string[] size = Engine.Setting("SCREEN_SIZE", "1280x720").Split('x');
        public static int width = int.Parse(size[0]);
        public static int height = int.Parse(size[1]);
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static string dataPath = Engine.Setting("DATA_PATH", Path.Combine(AppContext.BaseDirectory, "Data"));
        public static string persistentDataPath = Engine.Setting("PERSISTENT_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "Persistent"));
        public static string version = Engine.Setting("APP_VERSION", "1.0");
        /// <summary>
        /// Always reports LinuxPlayer, whatever the machine, while Unity reports the platform it
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static void LoadLevel(string name) { Engine.LoadLevel(name); }
        /// <summary>
        /// Only logs the address; Unity opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }

    public static class Debug
    {
        /// <summary>
        /// Writes only the message to standard output; Unity's log also records a stack trace.
        /// </summary>
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
