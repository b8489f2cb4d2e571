// Stand-in for the Unity engine's player loop: frames, lifecycle calls, scenes, prefabs and Instantiate (stand-in only API).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        public static string DataDir = ".";
        public static string ServerAddr = "127.0.0.1:9400";
        public static string FbName = "player";
        public static float Speed = 1;

        public static string FbId
        {
            get
            {
                uint h = 2166136261;
                foreach (byte b in System.Text.Encoding.UTF8.GetBytes(FbName)) h = (h ^ b) * 16777619;
                return "1000" + (h % 1000000000).ToString("D9");
            }
        }

        public static string Url(string url) => url
            .Replace("https://graph.facebook.com/", "http://" + ServerAddr + "/graph/")
            .Replace("https://api.imgur.com/", "http://" + ServerAddr + "/imgur/");

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour mb, string name, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Animator anim, string message, float time)> animEvents = new List<(Animator, string, float)>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabCache = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double nextTick;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysNext = new HashSet<KeyCode>();
        internal static Vector2 axes, axesNext;
        internal static long frame;
        internal static int depth;
        internal static bool prefabMode;
        internal static string sceneName = "", pendingScene;
        internal static AsyncOperation pendingOp;
        internal static float levelLoadTime;

        /// <summary>
        /// Game time is the frame count divided by 30, so it moves exactly 1/30 s per frame however
        /// long a frame really takes; Unity's time follows real frame durations. Speed only changes
        /// how long Frame sleeps, and at 0 it never sleeps.
        /// </summary>
        public static float Time => frame / 30f;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabs[path] = build;
        public static void LoadFirstScene(string name) => LoadNow(name);
        public static void Post(Action a) => posted.Enqueue(a);
        public static void PressKey(KeyCode k) => keysNext.Add(k);
        public static void SetMouseAxes(float x, float y) => axesNext = new Vector2(x, y);
        public static void Mouse(GameObject go, string message) => SendMessage(go, message);
        public static List<GameObject> Roots() => objects.FindAll(g => g.transform.parent == null);

        /// <summary>
        /// The loop has no FixedUpdate, physics or rendering step, and it never sends OnEnable,
        /// OnDisable or OnDestroy, all of which Unity's player loop does.
        /// </summary>
        public static void Frame()
        {
            if (Speed > 0)
            {
                double now = clock.Elapsed.TotalSeconds;
                nextTick = Math.Max(nextTick, now) + 1 / 30.0 / Speed;
                if (nextTick - now > 0.002) Thread.Sleep(TimeSpan.FromSeconds(nextTick - now));
            }
            frame++;
            (keys, keysNext) = (keysNext, keys);
            keysNext.Clear();
            axes = axesNext;
            axesNext = default;
            while (posted.TryDequeue(out Action a)) Guard(a);
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.awoken && !mb.started && Live(mb)) { mb.started = true; Call(mb, "Start"); }
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "Update");
            foreach (Coroutine c in coroutines.ToArray()) if (!c.done && !Dead(c) && c.Ready()) c.Step();
            foreach (var i in invokes.ToArray())
                if (Time >= i.time - 1e-4f && invokes.Remove(i) && !i.mb.destroyed) Call(i.mb, i.name);
            DG.Tweening.TweenRunner.Step(1 / 30f);
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
            foreach (var e in animEvents.ToArray())
                if (Time >= e.time - 1e-4f && animEvents.Remove(e) && !e.anim.destroyed) SendMessage(e.anim.gameObject, e.message);
            foreach (Coroutine c in coroutines.ToArray()) if (c.wait is WaitForEndOfFrame && !c.done && !Dead(c)) { c.wait = null; c.Step(); }
            coroutines.RemoveAll(c => c.done);
            foreach (Object o in toDestroy.ToArray()) Kill(o);
            toDestroy.Clear();
            if (pendingScene != null) LoadNow(pendingScene);
        }

        public static void Reset()
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            foreach (GameObject g in prefabCache.Values) g.destroyed = true;
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); animEvents.Clear(); toDestroy.Clear();
            scenes.Clear(); prefabs.Clear(); prefabCache.Clear(); posted.Clear();
            keys.Clear(); keysNext.Clear(); axes = axesNext = default;
            frame = 0; depth = 0; prefabMode = false; sceneName = ""; pendingScene = null; pendingOp = null; levelLoadTime = 0;
            QuitRequested = false;
            PlayerPrefs.data = null;
            DG.Tweening.TweenRunner.Clear();
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
        static bool Dead(Coroutine c) => c.done = c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy;

        internal static void Report(Exception e) => Console.Error.WriteLine((e is TargetInvocationException t ? t.InnerException : e).ToString());

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Method(mb.GetType(), name);
            // Any message method that returns an IEnumerator is run as a coroutine, while Unity
            // permits that only for some messages such as Start.
            if (m != null) Guard(() => { if (m.Invoke(mb, null) is IEnumerator e) StartCoroutine(mb, e); });
        }

        static void SendMessage(GameObject go, string message)
        {
            // Only parameterless methods are found, and a message that no script handles passes
            // silently, where Unity's SendMessage by default logs an error for a missing receiver.
            foreach (Component c in go.comps.ToArray()) if (c is MonoBehaviour mb) Call(mb, message);
        }

        internal static void WakeAll()
        {
            if (depth > 0) return;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake"); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!mb.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = mb, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void Kill(Object o)
        {
            if (o.destroyed) return;
            if (o is Component c)
            {
                c.gameObject.comps.Remove(c);
                c.destroyed = true;
                behaviours.Remove(c as MonoBehaviour);
                return;
            }
            if (!(o is GameObject g))
            {
                o.destroyed = true;
                return;
            }
            g.transform.parentT?.children.Remove(g.transform);
            g.transform.parentT = null;
            Mark(g);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            objects.Remove(g);
            foreach (Component c in g.comps) { c.destroyed = true; if (c is MonoBehaviour mb) behaviours.Remove(mb); }
            foreach (Transform t in g.transform.children) Mark(t.gameObject);
        }

        internal static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' is not registered");
            AsyncOperation op = pendingOp;
            pendingScene = null;
            pendingOp = null;
            foreach (GameObject g in Roots()) if (!g.kept) Kill(g);
            sceneName = name;
            levelLoadTime = Time;
            Build(build);
            if (op != null) op.isDone = true;
        }

        static void Build(Action build)
        {
            depth++;
            try { build(); } finally { depth--; }
            WakeAll();
        }

        internal static Object LoadPrefab(string path)
        {
            if (prefabCache.TryGetValue(path, out GameObject go)) return go;
            if (!prefabs.TryGetValue(path, out Func<GameObject> build)) return null;
            bool was = prefabMode;
            prefabMode = true;
            try { go = build(); } finally { prefabMode = was; }
            return prefabCache[path] = go;
        }

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject, root = null;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<(Component src, Component copy)> made = new List<(Component, Component)>();
            Build(() =>
            {
                root = Clone(src, map, made);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = position;
                root.transform.localRotation = rotation;
                foreach (var m in made) CopyFields(m.src, m.copy, map);
            });
            return original is GameObject ? root : map[original];
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> made)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelf = src.activeSelf };
            Transform s = src.transform, t = go.transform;
            (t.localPosition, t.localRotation, t.localScale) = (s.localPosition, s.localRotation, s.localScale);
            ((RectTransform)t).sizeDelta = ((RectTransform)s).sizeDelta;
            map[src] = go;
            map[s] = t;
            foreach (Component c in src.comps)
                if (c != s) { Component n = go.Attach((Component)Activator.CreateInstance(c.GetType(), true)); map[c] = n; made.Add((c, n)); }
            foreach (Transform child in s.children)
            {
                Transform ct = Clone(child.gameObject, map, made).transform;
                ct.parentT = t;
                t.children.Add(ct);
            }
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type ty = src.GetType(); ty != typeof(Component); ty = ty.BaseType)
            {
                if (ty == typeof(MonoBehaviour)) continue;
                bool engine = ty.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((engine || f.IsPublic) && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(dst, Map(f.GetValue(src), map));
            }
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Array a:
                    Array na = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(Map(x, map));
                    return nl;
                case Events.UnityEventBase e:
                    Events.UnityEventBase ne = (Events.UnityEventBase)Activator.CreateInstance(v.GetType());
                    foreach (Delegate d in e.calls)
                        ne.calls.Add(d.Target is Object t && map.TryGetValue(t, out Object mt) ? Delegate.CreateDelegate(d.GetType(), mt, d.Method) : d);
                    return ne;
                default: return v;
            }
        }
    }
}
