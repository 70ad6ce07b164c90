// Stand-in for the Unity player loop, driven by the host program (example/) or a test: a frame
// loop on a virtual clock with message methods found by name (Awake, Start, FixedUpdate, Update,
// OnDestroy, contacts), coroutines, Invoke by name and Destroy at the end of the frame. Also Time,
// Input and Screen, which the host sets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1;
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static bool held, heldLastFrame;
        internal static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>(), keysPending = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 is ever reported; Unity also reports the other mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && held && !heldLastFrame;
        public static bool GetMouseButtonUp(int button) => button == 0 && !held && heldLastFrame;
        public static bool GetKeyDown(KeyCode key) => keysThisFrame.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes unless the host assigns them, whereas Unity reports the real screen or
        /// window size in pixels.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Host
    {
        class State { public bool awoken, started; }
        class Pending { public MonoBehaviour owner; public string method; public float at, rate; }

        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly Dictionary<MonoBehaviour, State> states = new Dictionary<MonoBehaviour, State>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<Pending> invokes = new List<Pending>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Every Debug line and every exception a message method threw, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Called with each log line as it is written (the example prints them).</summary>
        public static Action<string> OnLog;

        /// <summary>Empties the scene, the clock, the input, PlayerPrefs and the logs.</summary>
        public static void Reset()
        {
            foreach (var g in SceneObjects().ToList()) DestroyNow(g);
            roots.Clear(); behaviours.Clear(); states.Clear(); coroutines.Clear(); invokes.Clear(); toDestroy.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.timeScale = 1; Time.frameCount = 0;
            Input.held = Input.heldLastFrame = false; Input.keysPending.Clear(); Input.keysThisFrame.Clear();
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.DeleteAll();
            Physics2D.ignored.Clear();
            Log.Clear(); Exceptions.Clear();
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.quitRequested = false;
            AndroidJavaObject.StandIn = null;
            Facebook.Unity.FB.IsInitialized = false;
            Handheld.vibrations = 0;
        }

        public static void Press(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); Input.held = true; }
        public static void Release() { Input.held = false; }
        public static void Key(KeyCode key) { Input.keysPending.Add(key); }

        /// <summary>Runs frames of dt seconds until the given virtual time has passed.</summary>
        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / dt)); i < n; i++) Frame(dt);
        }

        public static void Frame(float dt = 1f / 60)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            // deltaTime is dt scaled by timeScale with no cap. Unity clamps it to
            // Time.maximumDeltaTime, so a long Frame(dt) moves scaled time further here than in
            // Unity.
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += dt;
            Input.keysThisFrame.Clear();
            Input.keysThisFrame.UnionWith(Input.keysPending);
            Input.keysPending.Clear();

            for (int i = 0; i < behaviours.Count; i++)
            {
                var b = behaviours[i];
                var s = states[b];
                if (s.awoken && !s.started && Live(b)) { s.started = true; Call(b, "Start"); }
            }
            // FixedUpdate runs exactly once in each frame whose deltaTime is above zero. Unity
            // instead runs it zero or more times per frame on the fixed timestep, so code there
            // steps at the frame rate here.
            if (Time.deltaTime > 0) ForEachStarted("FixedUpdate");
            ForEachStarted("Update");
            RunInvokes();
            RunCoroutines();
            Input.heldLastFrame = Input.held;
            EndOfFrame();
        }

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        static void ForEachStarted(string message)
        {
            foreach (var b in behaviours.ToList())
                if (Live(b) && states[b].started) Call(b, message);
        }

        internal static void Register(GameObject g) { if (!g.isAsset) roots.Add(g); }

        internal static void SetRoot(GameObject g, bool isRoot)
        {
            roots.Remove(g);
            if (isRoot && !g.isAsset && !g.destroyed) roots.Add(g);
        }

        internal static void Track(MonoBehaviour b) { behaviours.Add(b); states[b] = new State(); }

        /// <summary>Active objects in hierarchy order, depth first.</summary>
        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (var r in roots.ToList())
                foreach (var g in Walk(r)) yield return g;
        }

        static IEnumerable<GameObject> Walk(GameObject g)
        {
            yield return g;
            foreach (var c in g.transform.children.ToList())
                foreach (var d in Walk(c.gameObject)) yield return d;
        }

        /// <summary>Calls Awake once on every component of an active hierarchy that has not had it.</summary>
        internal static void Awaken(GameObject root)
        {
            if (root.isAsset || !root.activeInHierarchy) return;
            var pending = new List<MonoBehaviour>();
            Collect(root, pending);
            foreach (var b in pending)
            {
                var s = states[b];
                if (s.awoken || b.destroyed || !b.gameObject.activeInHierarchy) continue;
                s.awoken = true;
                Call(b, "Awake");
            }
        }

        static void Collect(GameObject g, List<MonoBehaviour> into)
        {
            if (!g.activeInHierarchy) return;
            into.AddRange(g.components.OfType<MonoBehaviour>().Where(b => states.ContainsKey(b) && !states[b].awoken));
            foreach (var c in g.transform.children.ToList()) Collect(c.gameObject, into);
        }

        static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (methods.TryGetValue(key, out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc);
            return methods[key] = m;
        }

        /// <summary>Sends a message by name; an exception is logged as Unity does and play goes on.</summary>
        public static void Call(MonoBehaviour target, string name, params object[] args)
        {
            var m = Find(target.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine) StartCoroutine(target, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Write(string line)
        {
            Log.Add(line);
            OnLog?.Invoke(line);
        }

        internal static void Record(Exception e) => Exceptions.Add(e);

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (co.waitFor != null && !co.waitFor.done) continue;
                if (Time.time < co.resumeAt || Time.frameCount < co.resumeFrame) continue;
                Step(co);
            }
            coroutines = coroutines.Where(c => !c.done).ToList();
        }

        static void Step(Coroutine co)
        {
            co.waitFor = null;
            co.resumeAt = float.MinValue;
            co.resumeFrame = Time.frameCount + 1;
            while (co.stack.Count > 0)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { co.done = true; Debug.LogException(e); return; }
                if (!more) { co.stack.Pop(); continue; }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.resumeAt = Time.time + w.seconds; return;
                    case Coroutine other: co.waitFor = other; return;
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    // Any other yielded value resumes on the next frame. This includes wait
                    // objects that Unity times differently, such as WaitForEndOfFrame, which Unity
                    // resumes at the end of the same frame.
                    default: return;
                }
            }
            co.done = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Pending { owner = owner, method = method, at = Time.time + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(p => p.owner == (object)owner && (method == null || p.method == method));

        static void RunInvokes()
        {
            foreach (var p in invokes.ToList())
            {
                if (!invokes.Contains(p)) continue;
                if (p.owner.destroyed) { invokes.Remove(p); continue; }
                while (invokes.Contains(p) && Time.time >= p.at)
                {
                    if (p.rate > 0) p.at += p.rate; else invokes.Remove(p);
                    if (p.owner.gameObject.activeInHierarchy) Call(p.owner, p.method);
                }
            }
        }

        // ---- Destroy ----

        internal static void ScheduleDestroy(Object obj, float delay) => toDestroy.Add((obj, Time.time + delay));

        static void EndOfFrame()
        {
            var due = toDestroy.Where(d => Time.time >= d.at).ToList();
            toDestroy.RemoveAll(d => Time.time >= d.at);
            foreach (var d in due) DestroyNow(d.obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject g)
            {
                foreach (var c in g.transform.children.ToList()) DestroyNow(c.gameObject);
                foreach (var c in g.components.ToList()) DestroyNow(c);
                g.destroyed = true;
                g.transform.AttachTo(null);
                roots.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b && states.TryGetValue(b, out var s))
                {
                    if (s.awoken) Call(b, "OnDestroy");
                    behaviours.Remove(b);
                    states.Remove(b);
                    invokes.RemoveAll(p => p.owner == (object)b);
                }
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- contacts sent by the host ----

        /// <summary>Sends OnCollisionEnter2D to both objects, unless physics is off for either or the pair is ignored.</summary>
        public static bool Touch(GameObject a, GameObject b) => Contact(a, b, true);

        /// <summary>Sends OnTriggerEnter2D to both objects under the same conditions.</summary>
        public static bool Enter(GameObject a, GameObject b) => Contact(a, b, false);

        /// <summary>
        /// No physics detects contacts; they happen only when the host calls Touch or Enter. Unlike
        /// Unity, neither object needs a Rigidbody2D, and whether a collider is a trigger does not
        /// choose between collision and trigger messages. Only the Enter messages are sent, never
        /// Stay or Exit.
        /// </summary>
        static bool Contact(GameObject a, GameObject b, bool collision)
        {
            Collider2D ca = Physical(a), cb = Physical(b);
            if (ca == null || cb == null || Physics2D.ignored.Contains((ca, cb)) || Physics2D.ignored.Contains((cb, ca))) return false;
            foreach (var (self, other) in new[] { (ca, cb), (cb, ca) })
                foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (collision) Call(m, "OnCollisionEnter2D", new Collision2D(other));
                    else Call(m, "OnTriggerEnter2D", other);
            return true;
        }

        static Collider2D Physical(GameObject g)
        {
            if (!g.activeInHierarchy) return null;
            var body = g.GetComponent<Rigidbody2D>();
            if (body != null && !body.simulated) return null;
            return g.GetComponents<Collider2D>().FirstOrDefault(c => c.enabled);
        }

        /// <summary>The first active object named exactly so, else the first whose name contains it.</summary>
        public static GameObject FindByName(string part) =>
            SceneObjects().Where(g => g.activeInHierarchy).OrderBy(g => g.name == part ? 0 : 1)
                .FirstOrDefault(g => g.name.Contains(part));

        public static T FindLive<T>() where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault();
    }
}
