// Stand-in for the Unity engine: the frame loop that the host runs (scene registry, script messages, coroutines,
// delayed calls, trigger messages, inverse kinematics on animated objects, position constraints, destruction at the end of the frame). The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal class PendingInvoke
        {
            public string method;
            public float due;
            public float rate;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float due)> doomed = new List<(Object, float)>();
        static readonly HashSet<Object> kept = new HashSet<Object>();
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MethodInfo integrate = typeof(Rigidbody).GetMethod("Integrate", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        static float fixedTime;
        internal static int loading;

        // Exceptions thrown by scripts; like the engine, the loop logs them and goes on.
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Bumped whenever an object or a component comes or goes, so the lists below are rebuilt only then.
        internal static int version;
        internal static int physicsStep;    // counts the physics steps (colliders keep their bounds for one)
        static int cachedVersion = -1;
        static GameObject[] cachedObjects;
        static Collider[] cachedColliders;
        static Animations.PositionConstraint[] cachedConstraints;

        static void Refresh()
        {
            if (cachedVersion == version) return;
            cachedObjects = objects.Where(o => !o.destroyed).ToArray();
            cachedColliders = cachedObjects.SelectMany(o => o.GetComponents<Collider>()).ToArray();
            cachedConstraints = cachedObjects.SelectMany(o => o.GetComponents<Animations.PositionConstraint>()).ToArray();
            cachedVersion = version;
        }

        // Every live object in the scene, in the order they were made.
        public static IEnumerable<GameObject> Objects { get { Refresh(); return cachedObjects; } }

        // Every live collider in the scene (active or not).
        internal static Collider[] Colliders { get { Refresh(); return cachedColliders; } }

        internal static void Add(GameObject go)
        {
            objects.Add(go);
            version++;
        }

        // Builds a scene the way the engine loads one: the build sets the objects' fields first, then every
        // active script gets Awake and OnEnable, and Start comes before its first Update.
        public static void Load(Action build)
        {
            loading++;
            try { build(); }
            finally { loading--; }
            foreach (var go in Objects)
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
        }

        // Ends every object (but those kept on load), for a new scene or a new test.
        public static void Clear()
        {
            foreach (var go in Objects)
                if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            doomed.Clear();
            touching.Clear();
        }

        public static void Reset()
        {
            kept.Clear();
            Clear();
            Exceptions.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
            fixedTime = 0f;
        }

        internal static void KeepOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) kept.Add(go.transform.root.gameObject);
        }

        internal static void Activate(GameObject go)
        {
            if (loading > 0 || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray()) Activate(c);
            foreach (Transform child in go.transform) Activate(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (loading > 0 || c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                CallMessage(c, "Awake", null);
            }
            if (c is Behaviour b && b.enabled && !c.destroyed) CallMessage(c, "OnEnable", null);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToArray())
            {
                if (c is Behaviour b && b.enabled) CallMessage(c, "OnDisable", null);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t) { doomed.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            version++;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyNow(c);
                if (go.transform.parent != null) go.transform.SetParent(null, true);
                go.destroyed = true;
                objects.Remove(go);
                kept.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    mb.CancelInvoke();
                    if (c.awoken) CallMessage(c, "OnDestroy", null);
                }
                c.destroyed = true;
                if (c is Transform) return;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Finds a method by name on the type or its bases, private ones too, as the engine does for messages; of two
        // overloads the one without parameters, which is the one Invoke calls.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            methods[(type, name)] = m;
            return m;
        }

        // Calls a script message if the component has it; a message that returns IEnumerator runs as a coroutine.
        internal static bool CallMessage(Component c, string name, object arg)
        {
            if (!(c is MonoBehaviour mb)) return false;
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            try
            {
                var result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.Log("[Exception] " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            foreach (var go in Objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Scripts())
            {
                if (!mb.enabled || mb.destroyed) continue;
                if (message != "Start" && !mb.started) continue;
                if (message == "Start")
                {
                    if (mb.started) continue;
                    mb.started = true;
                }
                CallMessage(mb, message, null);
            }
        }

        // Runs one frame of deltaTime seconds.
        public static void Step(float deltaTime = 0.02f)
        {
            Time.frameCount++;
            Broadcast("Start");
            fixedTime += deltaTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                foreach (var go in Objects)
                {
                    if (!go.activeInHierarchy) continue;
                    if (integrate != null)
                        foreach (var rb in go.GetComponents<Rigidbody>()) integrate.Invoke(rb, new object[] { Time.fixedDeltaTime });
                }
                foreach (var go in Objects)
                    if (go.activeInHierarchy) foreach (var j in go.GetComponents<Joint>()) j.Hold();
                physicsStep++;
                Triggers();
            }
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Broadcast("Update");
            foreach (var mb in Scripts())
            {
                foreach (var inv in mb.invokes.ToArray())
                {
                    if (inv.due > Time.time + 1e-6f || !mb.invokes.Contains(inv)) continue;
                    if (inv.rate >= 0f) inv.due += inv.rate; else mb.invokes.Remove(inv);
                    CallMessage(mb, inv.method, null);
                }
                foreach (var co in mb.coroutines.ToArray())
                    if (co.startFrame != Time.frameCount) co.Step();
            }
            Refresh();
            foreach (var pc in cachedConstraints)
                if (pc.gameObject.activeInHierarchy) pc.Apply();
            foreach (var mb in Scripts())
            {
                var animator = mb.GetComponent<Animator>();
                if (mb.started && mb.enabled && animator != null && animator.enabled) CallMessage(mb, "OnAnimatorIK", 0);
            }
            Broadcast("LateUpdate");
            foreach (var d in doomed.ToArray())
                if (d.due <= Time.time + 1e-6f)
                {
                    doomed.Remove(d);
                    DestroyNow(d.obj);
                }
            EndFrame?.Invoke();
        }

        // Called at the end of every frame (the input stand-in clears its one-frame presses here).
        public static event Action EndFrame;

        // Runs frames until the given game time has passed.
        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        static bool Moves(Collider c)
        {
            return c.attachedRigidbody != null || c.GetComponent("CharacterController") != null;
        }

        // Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit for pairs whose world bounds overlap, where one
        // is a trigger and one moves (has a body), as the engine requires.
        static void Triggers()
        {
            var all = new List<(Collider c, Bounds b, bool moves)>();
            foreach (var c in Colliders)
                if (c.enabled && !c.destroyed && c.gameObject.activeInHierarchy) all.Add((c, c.physicsBounds, Moves(c)));
            var now = new HashSet<(Collider, Collider)>();
            // Each pair with a trigger in it, once: from the trigger, or from the first of two triggers.
            for (int t = 0; t < all.Count; t++)
                if (all[t].c.isTrigger) for (int o = 0; o < all.Count; o++)
                {
                    if (o == t || (all[o].c.isTrigger && o < t)) continue;
                    var a = all[Math.Min(t, o)];
                    var b = all[Math.Max(t, o)];
                    if (!(a.moves || b.moves)) continue;
                    if (a.c.attachedRigidbody != null && a.c.attachedRigidbody == b.c.attachedRigidbody) continue;
                    if (a.b.Intersects(b.b)) now.Add((a.c, b.c));
                }
            foreach (var pair in now) Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            foreach (var pair in touching)
                if (!now.Contains(pair) && pair.Item1 && pair.Item2) Notify(pair, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (!self || !other) return;
            var targets = new List<GameObject> { self.gameObject };
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) targets.Add(rb.gameObject);
            foreach (var go in targets)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb && mb.enabled) CallMessage(mb, message, other);
        }
    }
}
