// Stands in for the Unity player itself: the object registry, messages, coroutines, invokes, frame loop and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// The frame rate is fixed, so every Step advances time by exactly one thirtieth of a
        /// second, whereas Unity's frame times vary from frame to frame.
        /// </summary>
        public const int FramesPerSecond = 30;
        public static string DataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "SaveData");
        public static string StreamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        /// <summary>
        /// Reachability is a settable value that starts at local-network access, not a reading of
        /// the device's real connection as in Unity.
        /// </summary>
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static TimeSpan ClockOffset { get; set; }
        internal static double AwaySeconds { get; private set; }   // how far Away moved the clock on since the start
        public static int FrameCount { get; private set; }
        public static bool QuitRequested { get; private set; }
        public static event Action OnReset;
        public static event Action<float> OnFrame;

        static readonly List<GameObject> objects = new List<GameObject>();       // creation order, prefabs too
        static readonly List<Component> components = new List<Component>();     // creation order
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int holdAwake;            // > 0 while a scene is built or a clone is made: Awake waits
        static int? pendingLoad;
        static bool backPending;
        internal static bool backDown;
        internal static int sceneIndex = -1;
        internal static string sceneName = "";

        class Invocation { public MonoBehaviour owner; public string name; public double next; public float repeat; }

        /// <summary>
        /// Time comes from the frame count alone, not from a real clock: after 45 frames Now is 1.5
        /// seconds, however long those frames really took.
        /// </summary>
        static double Now => (double)FrameCount / FramesPerSecond;

        public static IEnumerable<GameObject> AllObjects => objects.Where(g => !g.destroyed && !g.IsAsset).ToArray();

        public static void Reset()
        {
            foreach (GameObject go in objects) go.destroyed = true;
            foreach (Component c in components) c.destroyed = true;
            foreach (Coroutine co in coroutines) co.done = true;
            objects.Clear(); components.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
            FrameCount = 0; holdAwake = 0; pendingLoad = null; backPending = backDown = false; QuitRequested = false;
            ClockOffset = TimeSpan.Zero; AwaySeconds = 0; Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            sceneIndex = -1; sceneName = "";
            PlayerPrefs.Drop();
            OnReset?.Invoke();
        }

        public static void RegisterScene(int buildIndex, string name, Action build) { scenes[buildIndex] = (name, build); }

        // Now: every root not kept with DontDestroyOnLoad goes, the scene is built, then the Awakes run.
        public static void LoadScene(int buildIndex)
        {
            if (!scenes.TryGetValue(buildIndex, out var scene))
            {
                Debug.LogError($"Scene with build index {buildIndex} couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.isPrefab && !go.dontDestroyOnLoad) DestroyTree(go);
            sceneIndex = buildIndex;
            sceneName = scene.name;
            holdAwake++;
            try { scene.build(); }
            finally { holdAwake--; }
            if (holdAwake == 0) foreach (Component c in components.ToArray()) if (c is Behaviour b) Refresh(b);
        }

        internal static void ScheduleLoad(int buildIndex) { pendingLoad = buildIndex; }

        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.isPrefab = true;
            return go;
        }

        public static void Step()
        {
            FrameCount++;
            backDown = backPending;
            backPending = false;
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            Behaviour[] behaviours = components.OfType<Behaviour>().ToArray();
            foreach (Behaviour b in behaviours)
                if (b.isActiveAndEnabled_ && !b.started && !b.destroyed) { b.started = true; Send(b, "Start"); }
            foreach (Behaviour b in behaviours)
                if (b.isActiveAndEnabled_ && b.started && !b.destroyed) Send(b, "Update");
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.resumeFrame <= FrameCount && Now + 1e-6 >= co.resumeTime && (co.waitFor == null || co.waitFor.done)) Advance(co);
            RunInvokes();
            if (OnFrame != null)
                foreach (Action<float> handler in OnFrame.GetInvocationList())
                    try { handler(Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
            backDown = false;
            if (pendingLoad is int load) { pendingLoad = null; LoadScene(load); }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds * FramesPerSecond);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void PressBack() { backPending = true; }

        static void Pause(bool paused)
        {
            foreach (Behaviour b in Listeners()) Send(b, "OnApplicationPause", paused);
            if (paused) PlayerPrefs.Save();
        }

        // The app in the background for that long: the device clock and realtimeSinceStartup move on meanwhile.
        public static void Away(double seconds)
        {
            Pause(true);
            ClockOffset += TimeSpan.FromSeconds(seconds);
            AwaySeconds += seconds;
            Pause(false);
        }

        public static void Quit()
        {
            foreach (Behaviour b in Listeners()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // Application messages reach the awoken behaviours of live, active objects.
        static Behaviour[] Listeners() => components.OfType<Behaviour>()
            .Where(b => b.awoken && b.Alive && b.gameObject.activeInHierarchy && !b.gameObject.IsAsset).ToArray();

        // ---- objects ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void Attach(GameObject go, Component c)
        {
            c._gameObject = go;
            go.components.Add(c);
            components.Add(c);
            if (c is Behaviour b) Refresh(b);
        }

        // Brings one behaviour up to date with its object: Awake once active, then OnEnable/OnDisable on changes;
        // its coroutines end when the object is inactive or gone.
        internal static void Refresh(Behaviour b)
        {
            GameObject go = b._gameObject;
            bool active = b.Alive && !go.destroyed && go.activeInHierarchy && !go.IsAsset;
            if (active && !b.awoken)
            {
                if (holdAwake > 0) return;
                b.awoken = true;
                Send(b, "Awake");
                active = b.Alive && !go.destroyed && go.activeInHierarchy && !go.IsAsset;
            }
            bool on = active && b.awoken && b.enabled;
            if (on != b.isActiveAndEnabled_)
            {
                b.isActiveAndEnabled_ = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
            if (!active && b is MonoBehaviour mb) StopCoroutines(mb);
        }

        internal static void RefreshTree(GameObject go)
        {
            var list = new List<Behaviour>();
            Collect(go.transform, list);
            foreach (Behaviour b in list) Refresh(b);
        }

        static void Collect(Transform t, List<Behaviour> list)
        {
            list.AddRange(t.gameObject.components.OfType<Behaviour>());
            foreach (Transform child in t.children) Collect(child, list);
        }

        // Gone at once: out of its parent, OnDisable/OnDestroy delivered, then "== null".
        internal static void DestroyTree(GameObject go, bool detach = true)
        {
            if (go is null || go.destroyed) return;
            var list = new List<Behaviour>();
            Collect(go.transform, list);
            foreach (Behaviour b in list)
                if (b.isActiveAndEnabled_) { b.isActiveAndEnabled_ = false; Send(b, "OnDisable"); }
            foreach (Behaviour b in list) if (b.awoken && !b.destroyed) Send(b, "OnDestroy");
            go.transform._parent?.children.Remove(go.transform);
            MarkDestroyed(go.transform);
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components) Forget(c);
            foreach (Transform child in t.children) MarkDestroyed(child);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is not MonoBehaviour mb) return;
            StopCoroutines(mb);
            invokes.RemoveAll(i => i.owner == mb);
        }

        internal static void DestroyComponent(Component c)
        {
            if (c is null || c.destroyed) return;
            if (c is Transform) { Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
            if (c is Behaviour b)
            {
                if (b.isActiveAndEnabled_) { b.isActiveAndEnabled_ = false; Send(b, "OnDisable"); }
                if (b.awoken) Send(b, "OnDestroy");
            }
            c._gameObject?.components.Remove(c);
            Forget(c);
        }

        // ---- Instantiate ----

        static readonly object Skip = new object();

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Any other Object is copied member by member, so its reference-type fields stay
                // shared with the original, while Unity copies the serialized data into a new
                // instance.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            holdAwake++;
            try
            {
                root = CloneNode(source, map);
                root.name = source.name + "(Clone)";
                foreach (var pair in map)
                    if (pair.Key is Component c && c is not Transform) CopyFields(c, pair.Value, map, 0);
                if (parent != null) root.transform.SetParent(parent, worldPositionStays);
                else if (source.transform.parent != null)
                {
                    root.transform.localPosition = source.transform.position;
                    root.transform.localRotation = source.transform.rotation;
                }
            }
            finally { holdAwake--; }
            if (holdAwake == 0) RefreshTree(root);
            return map[original];
        }

        static GameObject CloneNode(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name);
            go.SetActive(src.activeSelf);
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            ((RectTransform)t).sizeDelta = ((RectTransform)st).sizeDelta;
            foreach (Component c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
                Attach(go, copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children)
            {
                Transform ct = CloneNode(child.gameObject, map).transform;
                ct._parent = t;
                t.children.Add(ct);
            }
            return go;
        }

        // Fields Unity would copy: the stand-in's own state, and the game's public/[SerializeField] fields.
        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || (!engine && !JsonUtility.IsSerializedField(f))) continue;
                    object v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                    if (v != Skip) f.SetValue(dst, v);
                }
            }
        }

        static bool Copyable(Type t)
        {
            if (t.IsArray) return Copyable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
            return t.IsValueType || typeof(Object).IsAssignableFrom(t) || JsonUtility.IsWritableType(t);
        }

        // Object references inside the copied tree point at the copies; arrays, lists and [Serializable] objects are new.
        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (!Copyable(type)) return Skip;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object mine) ? mine : o;
            if (v is Array a)
            {
                Array r = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), r.GetType().GetElementType(), map, depth), i);
                return r;
            }
            if (v is IList list)
            {
                var r = (IList)Activator.CreateInstance(v.GetType());
                Type item = v.GetType().GetGenericArguments()[0];
                foreach (object x in list) r.Add(CopyValue(x, item, map, depth));
                return r;
            }
            if (depth >= 10) return null;
            object copy = New(v.GetType());
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        // A fresh object as Unity's serializer makes one: the parameterless constructor if there is one.
        internal static object New(Type t) => t.IsAbstract || t.IsInterface ? null
            : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);

        // ---- messages ----

        // A method of that name and parameter count, private or inherited, as Unity finds its messages.
        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methods.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return methods[(type, name, parameters)] = found;
        }

        static void Send(Behaviour b, string message, params object[] args)
        {
            MethodInfo m = FindMethod(b.GetType(), message, args.Length);
            if (m != null) Call(b, m, args.Length == 0 ? null : args);
        }

        // A failing message is printed, and the frame goes on, as in Unity. An IEnumerator Start runs as a coroutine.
        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                object r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e && target is MonoBehaviour mb && m.Name == "Start") mb.StartCoroutine(e);
                return r;
            }
            catch (Exception e) { Debug.LogException(e); return null; }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        // Runs to the next yield: null, an int or anything else waits a frame, WaitForSeconds waits simulated time,
        // a nested IEnumerator runs first, a Coroutine is waited for.
        static void Advance(Coroutine co)
        {
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); break; }
                if (co.done) return;
                if (!more) { co.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                // Any other yield instruction, such as WaitForEndOfFrame, also waits until the
                // next frame here, while Unity resumes that one at the end of the current frame.
                co.resumeFrame = FrameCount + 1;
                co.resumeTime = y is WaitForSeconds w ? Now + w.seconds : 0;
                co.waitFor = y as Coroutine;
                return;
            }
            co.done = true;
            coroutines.Remove(co);
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine) => Stop(c => c.owner == owner && c.routine == routine);
        internal static void StopCoroutine(MonoBehaviour owner, Coroutine routine) => Stop(c => c.owner == owner && c == routine);
        internal static void StopCoroutines(MonoBehaviour owner) => Stop(c => c.owner == owner);

        static void Stop(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.FindAll(which)) co.done = true;
            coroutines.RemoveAll(which);
        }

        // ---- invokes (they go on while the object is inactive, as in Unity) ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time, float repeat) =>
            invokes.Add(new Invocation { owner = owner, name = name, next = Now + time, repeat = repeat });

        internal static void CancelInvoke(MonoBehaviour owner, string name) => invokes.RemoveAll(i => i.owner == owner && (name == null || i.name == name));
        internal static bool IsInvoking(MonoBehaviour owner, string name) => invokes.Any(i => i.owner == owner && i.name == name);

        static void RunInvokes()
        {
            foreach (Invocation inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Now + 1e-6 < inv.next) continue;
                if (inv.repeat < 0) invokes.Remove(inv);
                else inv.next += Math.Max(inv.repeat, 1.0 / FramesPerSecond);
                MethodInfo m = FindMethod(inv.owner.GetType(), inv.name, 0);
                if (m == null) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.name} couldn't be called.");
                else Call(inv.owner, m, null);
            }
        }
    }
}
