// Stand-in for the Unity player loop: the scene's objects, the messages each frame (Awake, OnEnable, Start,
// Update, coroutines, OnAnimatorMove/IK, LateUpdate, OnRenderObject, OnDisable, OnDestroy), deferred Destroy,
// coroutines, and trigger and collision messages from overlapping collider boxes. Not Unity: the program that
// loads the scene (the start in example/) calls BeginLoad, builds the objects, calls EndLoad, then Frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Waits for seconds of game time.</summary>
    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>Waits for seconds of real time; the stand-in has no time scale, so it counts like WaitForSeconds.</summary>
    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;
        internal int fromFrame;
        internal double resumeAt;
        internal bool done;
    }

    public static class Host
    {
        /// <summary>Game seconds a frame: one fixed step.</summary>
        public static float DeltaTime = 1f / 30f;
        public static TextWriter Out = Console.Out;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly Dictionary<string, int> errorCounts = new Dictionary<string, int>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static double gameTime;
        static bool loading;

        class Contact
        {
            public Collider a, b;
            public bool trigger;
        }

        public static float GameTime { get { return (float)gameTime; } }
        public static int FrameCount { get; private set; }

        /// <summary>Every live object, in the order made.</summary>
        public static GameObject[] Objects { get { return objects.ToArray(); } }

        public static void Print(string line) { Out.WriteLine("[" + gameTime.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + "] " + line); }

        /// <summary>
        /// Unloads the scene (its objects count as destroyed) and starts the clock, the instance IDs and the random
        /// generator again; prefs are read again.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in objects)
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            contacts.Clear();
            held.Clear();
            errorCounts.Clear();
            gameTime = 0;
            FrameCount = 0;
            Object.lastID = 0;
            // Seeding with 0 makes every run draw the same numbers here; Unity seeds its generator
            // differently each time the player starts.
            Random.InitState(0);
            PlayerPrefs.Load();
            UnityEngine.Analytics.Analytics.Events.Clear();
        }

        /// <summary>While loading, objects are made and wired without any message, as a saved scene is read.</summary>
        public static void BeginLoad() { loading = true; }

        /// <summary>Ends the load: Awake and OnEnable reach every active script.</summary>
        public static void EndLoad()
        {
            loading = false;
            foreach (var go in Objects)
                if (go.transform.parent == null) Refresh(go);
        }

        public static void Hold(string keyOrButton) { held.Add(keyOrButton); }
        public static void Release(string keyOrButton) { held.Remove(keyOrButton); }
        public static bool IsHeld(string keyOrButton) { return held.Contains(keyOrButton); }

        public static void Frame()
        {
            FrameCount++;
            gameTime += DeltaTime;
            // Physics runs once a frame here, before Start, and no FixedUpdate message is ever
            // sent, so trigger and collision messages can reach a script before its Start; Unity
            // calls Start before a script's first physics step and runs FixedUpdate with physics
            // at its own fixed rate.
            PhysicsStep();
            foreach (var b in Behaviours())
            {
                if (b.isOn && !b.started)
                {
                    b.started = true;
                    Invoke(b, "Start");
                }
            }
            Send(Behaviours(), "Update", true);
            RunCoroutines();
            foreach (var go in Objects)
            {
                var anim = go.GetComponent<Animator>();
                if (anim == null || !anim.isOn) continue;
                foreach (var b in go.GetComponents<Behaviour>())
                {
                    if (!b.isOn) continue;
                    Invoke(b, "OnAnimatorMove");
                    // OnAnimatorIK comes every frame with layer 0 here, whatever the controller's
                    // layers; Unity calls it only for layers with IK Pass turned on, passing each
                    // such layer's index.
                    Invoke(b, "OnAnimatorIK", 0);
                }
            }
            Send(Behaviours(), "LateUpdate", true);
            Send(Behaviours(), "OnRenderObject", false);
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                if (pendingDestroy[i].Value > gameTime + 1e-6) continue;
                var o = pendingDestroy[i].Key;
                pendingDestroy.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        /// <summary>
        /// Scripts get each message in the order their objects were made and their components
        /// added; in Unity the order between scripts follows the script execution order settings
        /// and is not otherwise guaranteed.
        /// </summary>
        static List<Behaviour> Behaviours()
        {
            var list = new List<Behaviour>();
            foreach (var go in objects)
                foreach (var c in go.components)
                    if (c is Behaviour b) list.Add(b);
            return list;
        }

        static void Send(List<Behaviour> list, string message, bool startedOnly)
        {
            foreach (var b in list)
                if (b.isOn && (b.started || !startedOnly)) Invoke(b, message);
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Refresh(Object o)
        {
            if (loading || o.destroyed) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b) RefreshBehaviour(b);
            }
            else if (o is Behaviour b) RefreshBehaviour(b);
        }

        static void Subtree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var t in go.transform.children.ToArray()) Subtree(t.gameObject, all);
        }

        static void RefreshBehaviour(Behaviour b)
        {
            if (b.destroyed) return;
            var go = b.gameObject;
            if (go.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Invoke(b, "Awake");
            }
            bool on = go.activeInHierarchy && b.enabledSelf && !b.destroyed;
            if (on && !b.isOn)
            {
                b.isOn = true;
                Invoke(b, "OnEnable");
            }
            else if (!on && b.isOn)
            {
                b.isOn = false;
                Invoke(b, "OnDisable");
            }
            if (!go.activeInHierarchy && b is MonoBehaviour mb) StopCoroutines(mb);
        }

        /// <summary>Calls a script's message by name, whatever its access; a method returning IEnumerator runs as a coroutine.</summary>
        internal static void Invoke(Behaviour b, string name, object arg = null)
        {
            var m = Method(b.GetType(), name);
            if (m == null) return;
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(b, ps.Length == 0 ? null : new[] { arg });
                if (result is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex)
            {
                ReportError(ex.InnerException ?? ex);
            }
        }

        static MethodInfo Method(Type type, string name)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (byName.TryGetValue(name, out found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod) { found = m; break; }
            byName[name] = found;
            return found;
        }

        /// <summary>As Unity logs an exception in a script and goes on; the same error is printed at most three times.</summary>
        static void ReportError(Exception e)
        {
            string where = e.StackTrace == null ? string.Empty : e.StackTrace.Split('\n')[0].Trim();
            string text = e.GetType().Name + ": " + e.Message + " " + where;
            int n;
            errorCounts.TryGetValue(text, out n);
            errorCounts[text] = ++n;
            if (n <= 3) Print("error: " + text);
        }

        internal static void DestroyLater(Object o, float t) { pendingDestroy.Add(new KeyValuePair<Object, double>(o, gameTime + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                var all = new List<GameObject>();
                Subtree(go, all);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b) Disable(b);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is Behaviour b && b.awoken) Invoke(b, "OnDestroy");
                go.transform.Link(null);
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (o is Transform t) DestroyNow(t.gameObject);
            else if (o is Component c)
            {
                if (c is Behaviour b)
                {
                    Disable(b);
                    if (b.awoken) Invoke(b, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        static void Disable(Behaviour b)
        {
            if (b.isOn)
            {
                b.isOn = false;
                Invoke(b, "OnDisable");
            }
            if (b is MonoBehaviour mb) StopCoroutines(mb);
        }

        // Coroutines: started at once up to the first yield, then resumed after Update each frame.

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Print("error: Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var co in coroutines)
                if (co.owner == owner && co.routine == routine) co.done = true;
        }

        internal static void StopCoroutine(Coroutine co)
        {
            if (co != null) co.done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines)
                if (ReferenceEquals(co.owner, owner)) co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (FrameCount <= co.fromFrame) continue;
                var w = co.waitFor;
                if ((w is WaitForSeconds || w is WaitForSecondsRealtime) && gameTime + 1e-6 < co.resumeAt) continue;
                if (w is WWW www) www.Wait();
                if (w is Coroutine other && !other.done) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    ReportError(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitFor = y;
                co.fromFrame = FrameCount;
                if (y is WaitForSeconds ws) co.resumeAt = gameTime + ws.seconds;
                if (y is WaitForSecondsRealtime wr) co.resumeAt = gameTime + wr.seconds;
                return;
            }
        }

        // Physics: boxes that overlap this frame and did not last frame enter, those still overlapping stay,
        // those apart again exit. A pair counts only with a rigid body on one side, and a solid pair only with a
        // non-kinematic one, as in Unity.

        internal static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (var go in objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components)
                    if (c is Collider col && col.enabled) list.Add(col);
            }
            return list;
        }

        static void PhysicsStep()
        {
            var cols = ActiveColliders();
            var boxes = new Bounds[cols.Count];
            var bodies = new Rigidbody[cols.Count];
            for (int i = 0; i < cols.Count; i++)
            {
                boxes[i] = cols[i].bounds;
                bodies[i] = cols[i].attachedRigidbody;
            }
            var now = new Dictionary<long, Contact>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (a.gameObject == b.gameObject || (ra != null && ra == rb)) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    bool counts = trigger ? (ra != null || rb != null) : ((ra != null && !ra.isKinematic) || (rb != null && !rb.isKinematic));
                    if (!counts || !boxes[i].Intersects(boxes[j])) continue;
                    long key = Key(a, b);
                    now[key] = new Contact { a = a, b = b, trigger = trigger };
                }
            }
            foreach (var kv in now)
            {
                var c = kv.Value;
                if (!Live(c.a) || !Live(c.b)) continue;
                bool entered = !contacts.ContainsKey(kv.Key);
                if (c.trigger)
                {
                    string msg = entered ? "OnTriggerEnter" : "OnTriggerStay";
                    SendPhysics(c.a, msg, c.b);
                    if (Live(c.a) && Live(c.b)) SendPhysics(c.b, msg, c.a);
                }
                else if (entered)
                {
                    // A solid pair that stays in contact gets only this enter message and no
                    // OnCollisionStay, unlike Unity, which sends OnCollisionStay each physics step
                    // while the pair touches.
                    SendPhysics(c.a, "OnCollisionEnter", MakeCollision(c.a, c.b));
                    if (Live(c.a) && Live(c.b)) SendPhysics(c.b, "OnCollisionEnter", MakeCollision(c.b, c.a));
                }
            }
            foreach (var kv in contacts)
            {
                if (now.ContainsKey(kv.Key)) continue;
                var c = kv.Value;
                if (c.a.destroyed || c.b.destroyed) continue;
                if (c.trigger)
                {
                    SendPhysics(c.a, "OnTriggerExit", c.b);
                    SendPhysics(c.b, "OnTriggerExit", c.a);
                }
                else
                {
                    SendPhysics(c.a, "OnCollisionExit", MakeCollision(c.a, c.b));
                    SendPhysics(c.b, "OnCollisionExit", MakeCollision(c.b, c.a));
                }
            }
            contacts.Clear();
            foreach (var kv in now) contacts[kv.Key] = kv.Value;
        }

        static long Key(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
        }

        static bool Live(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        static Collision MakeCollision(Collider self, Collider other)
        {
            Bounds a = self.bounds, b = other.bounds;
            Vector3 lo = new Vector3(Math.Max(a.min.x, b.min.x), Math.Max(a.min.y, b.min.y), Math.Max(a.min.z, b.min.z));
            Vector3 hi = new Vector3(Math.Min(a.max.x, b.max.x), Math.Min(a.max.y, b.max.y), Math.Min(a.max.z, b.max.z));
            // The one contact point is the centre of the two boxes' overlap, not a point on the
            // colliders' surfaces as Unity reports.
            return new Collision { collider = other, contacts = new[] { new ContactPoint { point = (lo + hi) * 0.5f } } };
        }

        /// <summary>To the collider's object, and to its rigid body's object when that is another; disabled scripts too.</summary>
        static void SendPhysics(Collider self, string message, object arg)
        {
            var targets = new List<GameObject> { self.gameObject };
            var body = self.attachedRigidbody;
            if (body && body.gameObject != self.gameObject) targets.Add(body.gameObject);
            foreach (var go in targets)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && !b.destroyed) Invoke(b, message, arg);
            }
        }
    }
}
