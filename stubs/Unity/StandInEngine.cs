// Stand-in for the Unity engine: the player loop. StandInEngine (stand-in only) runs frames, the
// MonoBehaviour life cycle, coroutines, destruction, scene loading, resources, Instantiate's
// cloning and the inspector's wiring of engine objects.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class StandInEngine
    {
        /// <summary>Game seconds per frame (fixed, so runs repeat).</summary>
        public static float FrameTime = 1f / 30f;
        /// <summary>Debug.Log prints only while true; errors and exceptions always print.</summary>
        public static bool LogEnabled = true;
        /// <summary>Elements given to a null array field of engine objects by the inspector wiring.</summary>
        public static int DefaultArrayLength = 4;
        /// <summary>Sprites returned by Resources.LoadAll for a path nothing was registered for.</summary>
        public static int DefaultSheetLength = 60;
        public static bool QuitRequested;
        /// <summary>What Input.mousePosition returns.</summary>
        public static Vector3 MousePosition;
        /// <summary>Called on every Animator.SetTrigger.</summary>
        public static Action<Animator, string> OnAnimatorTrigger;
        /// <summary>Exceptions thrown by game code that the engine caught and printed.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>The PlayerPrefs file: CARDGAME_PREFS, else ./playerprefs.json; re-read when set.</summary>
        public static string PrefsFile { get { return PlayerPrefs.File; } set { PlayerPrefs.Open(value); } }

        static readonly MainScheduler scheduler = new MainScheduler();
        static readonly ConcurrentQueue<Action> nextFrame = new ConcurrentQueue<Action>();
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<Object>> resources = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, object> loaded = new Dictionary<string, object>();
        static List<GameObject> touched = new List<GameObject>();
        static int defer, assetMode;
        static string pendingScene;
        static AsyncOperation pendingOp;
        static bool quitSent, endOfFrame, inFrame;
        static Thread mainThread;

        /// <summary>Live scene GameObjects in creation order, inactive ones included.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(g => !g.destroyed && !g.IsAsset).ToList(); } }
        /// <summary>Runs tasks on the main thread, in a later frame.</summary>
        public static TaskScheduler MainThread { get { return scheduler; } }

        public static void NextFrame(Action a) { nextFrame.Enqueue(a); }
        public static void RegisterScene(string name, Action build) { scenes[name] = build; }
        public static void RegisterResource(string path, Func<Object> make) { resources[path] = make; loaded.Remove(path); }

        public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) RunFrame(); }
        public static void RunSeconds(float s) { RunFrames((int)Math.Ceiling(s / FrameTime - 1e-4)); }

        /// <summary>One frame: NextFrame queue, pending scene, Start, Update, coroutines, LateUpdate,
        /// end-of-frame coroutines, destruction, then time advances. Runs as a task on the
        /// main-thread scheduler, so continuations made during it come back on a later frame.</summary>
        public static void RunFrame()
        {
            mainThread = Thread.CurrentThread;
            var frame = new Task(FrameBody);
            scheduler.inlineFrame = true;
            frame.RunSynchronously(scheduler);
            if (frame.IsFaulted) throw frame.Exception.InnerException;
        }

        static void FrameBody()
        {
            scheduler.inlineFrame = false;
            inFrame = true;
            for (int n = nextFrame.Count; n > 0 && nextFrame.TryDequeue(out var a); n--) Guard(a);
            if (pendingScene != null) LoadScene();
            var snapshot = behaviours.ToArray();
            foreach (var b in snapshot)
                if (b.live && !b.destroyed && !b.started)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e);
                }
            foreach (var b in snapshot) if (b.live && !b.destroyed && b.started) Call(b, "Update");
            StepCoroutines();
            foreach (var b in snapshot) if (b.live && !b.destroyed && b.started) Call(b, "LateUpdate");
            endOfFrame = true;
            StepCoroutines();
            endOfFrame = false;
            for (int i = 0; i < destroyQueue.Count; i++) DestroyNow(destroyQueue[i]);
            destroyQueue.Clear();
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                foreach (var b in behaviours.ToArray()) if (!b.destroyed) Call(b, "OnApplicationQuit");
            }
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(g => g.destroyed);
            inFrame = false;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += FrameTime;
        }

        /// <summary>Destroys every object and clears objects, queues, scenes, resources, time,
        /// Exceptions and QuitRequested. Settings and hooks stay.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToArray()) if (g.transform.parentT == null) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); destroyQueue.Clear(); touched.Clear();
            while (nextFrame.TryDequeue(out _)) { }
            scenes.Clear(); resources.Clear(); loaded.Clear();
            Exceptions.Clear();
            defer = assetMode = 0;
            pendingScene = null; pendingOp = null;
            QuitRequested = quitSent = false;
            Time.frameCount = 0; Time.time = Time.realtimeSinceStartup = 0f; Time.timeScale = 1f;
        }

        /// <summary>Runs the entries of an EventTrigger that match the event type.</summary>
        public static void Fire(EventTrigger t, EventTriggerType type, BaseEventData data)
        {
            foreach (var e in t.triggers.ToArray()) if (e.eventID == type) Guard(() => e.callback.Invoke(data));
        }

        // ---- errors and reflection calls ----
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Exceptions.Add(e);
            Console.Error.WriteLine(e);
        }
        static void Guard(Action a) { try { a(); } catch (Exception e) { Report(e); } }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();
        static object Call(MonoBehaviour b, string name)
        {
            var key = new KeyValuePair<Type, string>(b.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(b, null); } catch (Exception e) { Report(e); return null; }
        }

        // ---- creation and the life cycle ----
        internal static void Created(GameObject g) { g.assetRoot = assetMode > 0; objects.Add(g); }
        internal static void Registered(Component c) { if (c is MonoBehaviour b) behaviours.Add(b); }

        /// <summary>Something that may change Awake/OnEnable/OnDisable state happened under g. While a
        /// scene or a clone is being built this waits; otherwise it is settled at once.</summary>
        internal static void Touch(GameObject g)
        {
            touched.Add(g);
            if (defer == 0) Flush();
        }

        static void Flush()
        {
            var roots = touched;
            touched = new List<GameObject>();
            var seen = new HashSet<GameObject>();
            var comps = new List<Component>();
            foreach (var r in roots) CollectTree(r, seen, comps);
            comps.Sort((a, b) => a.id.CompareTo(b.id));
            defer++;
            try { foreach (var c in comps) if (c.needsFill && !c.destroyed) Fill(c); }
            finally { defer--; }
            var bs = comps.OfType<MonoBehaviour>().ToList();
            foreach (var b in bs)
                if (!b.destroyed && !b.awoken && b.go.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
            foreach (var b in bs) SyncEnabled(b);
        }

        static void CollectTree(GameObject g, HashSet<GameObject> seen, List<Component> comps)
        {
            if (g == null || !seen.Add(g)) return;
            comps.AddRange(g.components);
            foreach (var ch in g.transform.children) CollectTree(ch.gameObject, seen, comps);
        }

        static void SyncEnabled(MonoBehaviour b)
        {
            bool active = !b.destroyed && b.go.activeInHierarchy;
            bool on = active && b.awoken && b.enabledFlag;
            if (on && !b.live) { b.live = true; Call(b, "OnEnable"); }
            else if (!on && b.live) { b.live = false; Call(b, "OnDisable"); }
            if (!active) StopCoroutines(b);
        }

        internal static void Keep(Object target)
        {
            // Only a GameObject target marks its root as kept, so a component passed here does
            // nothing, unlike Unity, where DontDestroyOnLoad on a component keeps that component's
            // GameObject.
            var g = target as GameObject;
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        internal static Object FindActive(Type type)
        {
            foreach (var g in objects)
                if (g.activeInHierarchy) { var c = g.GetComponent(type); if (c != null) return c; }
            return null;
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object o) { if ((object)o != null) destroyQueue.Add(o); }

        internal static void DestroyNow(Object o)
        {
            // Only a GameObject is torn down here, so Object.Destroy on a component does nothing
            // in this stub, unlike Unity, which removes a destroyed component from its GameObject.
            if (!(o is GameObject g) || g.destroyed) return;
            var comps = new List<Component>();
            CollectTree(g, new HashSet<GameObject>(), comps);
            foreach (var b in comps.OfType<MonoBehaviour>()) Ending(b);
            foreach (var c in comps) { c.destroyed = true; c.go.destroyed = true; }
            if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
            g.transform.parentT = null;
        }

        static void Ending(MonoBehaviour b)
        {
            if (b.destroyed) return;
            if (b.live) { b.live = false; Call(b, "OnDisable"); }
            if (b.awoken) Call(b, "OnDestroy");
            StopCoroutines(b);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour b) { foreach (var co in coroutines) if (co.owner == (object)b) co.done = true; }

        static void StepCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && Ready(co)) Advance(co);
            coroutines.RemoveAll(co => co.done);
        }

        static bool Ready(Coroutine co)
        {
            if (co.wait is WaitForEndOfFrame) return endOfFrame && Time.frameCount >= co.resumeFrame;
            if (endOfFrame || Time.frameCount < co.resumeFrame) return false;
            if (co.wait is WaitForSeconds w) return Time.time >= w.seconds;
            if (co.wait is Coroutine c) return c.done;
            if (co.wait is AsyncOperation op) return op.isDone;
            return true;
        }

        /// <summary>Runs the routine up to its next yield and records what it waits for.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) y = new WaitForSeconds(Time.time + w.seconds);
                co.wait = y;
                co.resumeFrame = Time.frameCount + (!inFrame || y is WaitForEndOfFrame && !endOfFrame ? 0 : 1);
                return;
            }
        }

        // ---- scenes ----
        internal static AsyncOperation RequestScene(string name)
        {
            pendingScene = name;
            return pendingOp = new AsyncOperation();
        }

        static void LoadScene()
        {
            string name = pendingScene;
            var op = pendingOp;
            pendingScene = null; pendingOp = null;
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var g in objects.ToArray())
                if (!g.destroyed && g.transform.parentT == null && !g.keep && !g.IsAsset) DestroyNow(g);
            defer++;
            try { build(); } catch (Exception e) { Report(e); }
            finally { defer--; }
            Flush();
            op.isDone = true;
        }

        // ---- resources ----
        static readonly Type[] placeholderTypes = { typeof(Sprite), typeof(AudioClip), typeof(Texture2D) };

        internal static Object LoadResource(string path, Type type)
        {
            if (resources.TryGetValue(path, out var make))
            {
                if (!loaded.TryGetValue(path, out var o))
                {
                    assetMode++; defer++;
                    try { o = make(); } finally { assetMode--; defer--; }
                    if (o is GameObject g) FillTree(g);
                    loaded[path] = o;
                }
                return type.IsInstanceOfType(o) ? (Object)o : null;
            }
            // For Sprite, AudioClip and Texture2D, a path with nothing registered yields a blank
            // object named after the path, where Unity's Resources.Load returns null.
            if (!placeholderTypes.Contains(type)) return null;
            string key = type.Name + ":" + path;
            if (!loaded.TryGetValue(key, out var p)) loaded[key] = p = Blank(type, path);
            return (Object)p;
        }

        /// <summary>Like a Resources folder: everything registered at path or under path/; else
        /// DefaultSheetLength placeholders named path_0, path_1, ...</summary>
        internal static T[] LoadAllResources<T>(string path) where T : Object
        {
            var found = resources.Keys.Where(k => k == path || k.StartsWith(path + "/")).ToList()
                .Select(k => LoadResource(k, typeof(T))).OfType<T>().ToArray();
            // When nothing matches, Sprite, AudioClip and Texture2D get DefaultSheetLength blank
            // placeholders, where Unity's Resources.LoadAll returns an empty array.
            if (found.Length > 0 || !placeholderTypes.Contains(typeof(T))) return found;
            string key = "all:" + typeof(T).Name + ":" + path;
            if (!loaded.TryGetValue(key, out var p))
                loaded[key] = p = Enumerable.Range(0, DefaultSheetLength).Select(i => (T)Blank(typeof(T), path + "_" + i)).ToArray();
            return (T[])p;
        }

        static Object Blank(Type type, string name)
        {
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        static void FillTree(GameObject g)
        {
            var comps = new List<Component>();
            CollectTree(g, new HashSet<GameObject>(), comps);
            defer++;
            try { foreach (var c in comps) if (c.needsFill) Fill(c); } finally { defer--; }
        }

        // ---- inspector wiring ----
        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && (t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.UI" || t.Namespace == "UnityEngine.EventSystems")
                && typeof(Object).IsAssignableFrom(t) && !t.IsAbstract
                && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour);
        }

        static IEnumerable<FieldInfo> InstanceFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>Gives null serialized fields of engine-object types blank objects, as a scene would
        /// have wired them: components on a new child named after the field, assets as placeholders.
        /// A null array gets DefaultArrayLength elements; an array already made gets its null slots filled.</summary>
        static void Fill(Component c)
        {
            c.needsFill = false;
            if (c is Transform) return;
            foreach (var f in InstanceFields(c.GetType()))
            {
                if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField)))) continue;
                var ft = f.FieldType;
                var v = f.GetValue(c);
                // Unity leaves an unassigned serialized reference null and never makes child
                // objects for it, so code that null-checks such fields takes a different path
                // under this stub.
                if (ft.IsArray && IsEngineType(ft.GetElementType()))
                {
                    var arr = (Array)v ?? Array.CreateInstance(ft.GetElementType(), DefaultArrayLength);
                    for (int i = 0; i < arr.Length; i++) if (arr.GetValue(i) == null) arr.SetValue(Blank(c, ft.GetElementType(), f.Name + "_" + i), i);
                    f.SetValue(c, arr);
                }
                else if (v == null && IsEngineType(ft)) f.SetValue(c, Blank(c, ft, f.Name));
            }
        }

        static Object Blank(Component owner, Type type, string name)
        {
            if (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type)) return Blank(type, name);
            var child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            if (type == typeof(GameObject)) return child;
            if (typeof(Transform).IsAssignableFrom(type)) return child.transform;
            var added = child.Attach(type, false);
            Fill(added);
            return added;
        }

        // ---- Instantiate ----
        internal static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject copy;
            defer++;
            try
            {
                copy = CloneTree(src, null, map, pairs);
                copy.name = src.name + "(Clone)";
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldStays);
                if (pos.HasValue) { copy.transform.position = pos.Value; copy.transform.rotation = rot.Value; }
                touched.Add(copy);
            }
            finally { defer--; }
            if (defer == 0) Flush();
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var g = new GameObject(src.name);
            g.activeFlag = src.activeFlag;
            map[src] = g;
            var st = (RectTransform)src.transform; var dt = (RectTransform)g.transform;
            map[st] = dt;
            dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
            dt.anchorMin = st.anchorMin; dt.anchorMax = st.anchorMax; dt.pivot = st.pivot; dt.sizeDelta = st.sizeDelta;
            if (parent != null) { dt.parentT = parent; parent.children.Add(dt); }
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = g.Attach(c.GetType(), false);
                map[c] = n;
                pairs.Add(new KeyValuePair<Component, Component>(c, n));
            }
            foreach (var ch in src.transform.children.ToArray()) CloneTree(ch.gameObject, dt, map, pairs);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabledFlag = fb.enabledFlag;
            // Every instance field is copied, private unserialized ones included, where Unity's
            // Instantiate copies only serialized fields and leaves the rest at their defaults.
            foreach (var f in InstanceFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            // The clone's EventTrigger starts with no entries, unlike Unity, which copies the
            // serialized triggers list into the clone.
            if (to is EventTrigger et) et.triggers = new List<EventTrigger.Entry>();
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            // A UnityEvent comes out empty, where Unity's Instantiate copies the event's
            // persistent listeners into the clone.
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), map), i);
                return na;
            }
            if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in l) nl.Add(CopyValue(e, map));
                return nl;
            }
            // Other reference values, such as instances of serializable classes, are shared with
            // the original, where Unity's Instantiate gives the clone its own copy of serialized
            // class data.
            return v;
        }

        // ---- main-thread tasks ----
        sealed class MainScheduler : TaskScheduler
        {
            internal bool inlineFrame;
            protected override void QueueTask(Task task) { NextFrame(() => TryExecuteTask(task)); }
            protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
            {
                return !taskWasPreviouslyQueued && inlineFrame && Thread.CurrentThread == mainThread && TryExecuteTask(task);
            }
            protected override IEnumerable<Task> GetScheduledTasks() { return null; }
        }
    }
}
