// Stands in for the Unity player loop. Stand-in-only API, driven by the console player and the tests:
//   Engine.RegisterScene(name, build)  build() makes the scene's root objects; they wake after it returns
//   Engine.LoadScene(name)             loads a registered scene now (SceneManager.LoadSceneAsync waits a frame)
//   Engine.CreatingAssets = true       objects made or Instantiated meanwhile are assets: in no scene, never
//                                      wake; Engine.RegisterPrefab(path, go) lets Resources.Load find them
//   Engine.Frame()                     one 1/60 s frame: Start, FixedUpdate + 2D physics, Update, InvokeRepeating,
//                                      coroutines, animations, LateUpdate, destroys, async scene loads
//   Engine.ApplicationPause(paused), Engine.Roots() (loaded scenes' roots), Engine.Exceptions (logged, not
//   thrown), Engine.ResourcesRoot, Engine.Reset() (forget everything, for a fresh start in the same process).
//   Input.SetMouse/SetButton/SetKey/pointerObject and TouchScreenKeyboard.lastOpened are the player's input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        public static bool CreatingAssets;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        internal const string DontDestroy = "DontDestroyOnLoad";
        static string activeScene = "";
        static bool building;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly List<GameObject> objects = new List<GameObject>(), built = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), starts = new List<MonoBehaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Animation> anims = new List<Animation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Inv> invokes = new List<Inv>();
        static readonly List<(Object o, double at)> doomed = new List<(Object, double)>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        class Inv { public MonoBehaviour m; public string name; public double at; public float rate; }

        public static void Reset()
        {
            foreach (var go in Roots()) DestroyNow(go);
            foreach (IList l in new IList[] { objects, built, behaviours, starts, colliders, bodies, cameras, anims, coroutines, invokes, doomed, loads, Exceptions }) l.Clear();
            scenes.Clear(); prefabs.Clear();
            activeScene = ""; building = CreatingAssets = false;
            Time.Reset(); Input.Reset(); Physics2D.pairs.Clear();
            Application.quitCalled = false; Screen.width = 1280; Screen.height = 720;
            TouchScreenKeyboard.lastOpened = null;
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, GameObject prefab) => prefabs[path] = prefab;
        public static List<GameObject> Roots() => objects.FindAll(g => g.transform.p == null);

        public static bool LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return false;
            }
            foreach (var go in Roots()) if (go.scene != DontDestroy) DestroyNow(go);
            activeScene = name;
            building = true;
            try { build(); } finally { building = false; }
            var woke = built.ToArray();
            built.Clear();
            foreach (var go in woke) go.asleep = false;
            foreach (var go in woke)
                if ((go.transform.p == null || Array.IndexOf(woke, go.transform.p.go) < 0) && go.live) Activate(go);
            return true;
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            if (!scenes.ContainsKey(name)) { LoadScene(name); return null; }
            var op = new AsyncOperation { scene = name, frame = Time.frameCount };
            loads.Add(op);
            return op;
        }

        public static void Frame()
        {
            // Every frame is exactly 1/60 s, so with 0.02 s fixed steps six frames (0.1 s) run
            // five fixed steps and one frame runs none; Unity's frame time follows the real clock.
            Time.Advance(1f / 60f);
            Input.Advance();
            foreach (var m in starts.ToArray())
            {
                if (m.destroyed) { starts.Remove(m); m.startQueued = false; }
                else if (m.on && m.go.live) { starts.Remove(m); m.started = true; Call(m, "Start"); }
            }
            while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-9)
            {
                Time.fixedNow += Time.fixedDeltaTime;
                Time.inFixed = true;
                try { Each("FixedUpdate"); Physics2D.Step(Time.fixedDeltaTime); }
                finally { Time.inFixed = false; }
            }
            Each("Update");
            foreach (var v in invokes.ToArray())
            {
                if (v.m.destroyed) invokes.Remove(v);
                else if (Time.Now >= v.at - 1e-9)
                {
                    if (v.rate > 0) v.at += v.rate; else invokes.Remove(v);
                    Call(v.m, v.name);
                }
            }
            foreach (var c in coroutines.ToArray())
                if (!c.done && Time.frameCount >= c.frame && Time.Now >= c.until - 1e-9) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var a in anims.ToArray()) if (!a.destroyed && a.on && a.go.live) a.Tick(Time.deltaTime);
            Each("LateUpdate");
            foreach (var d in doomed.ToArray()) if (Time.Now >= d.at - 1e-9) { doomed.Remove(d); DestroyNow(d.o); }
            foreach (var op in loads.ToArray())
                if (Time.frameCount > op.frame) { loads.Remove(op); LoadScene(op.scene); op.Done(); }
            behaviours.RemoveAll(x => x.destroyed); colliders.RemoveAll(x => x.destroyed);
            bodies.RemoveAll(x => x.destroyed); cameras.RemoveAll(x => x.destroyed); anims.RemoveAll(x => x.destroyed);
        }

        static void Each(string method)
        {
            foreach (var m in behaviours.ToArray()) if (m.started && m.on && !m.destroyed && m.go.live) Call(m, method);
        }

        public static void ApplicationPause(bool paused)
        {
            foreach (var m in behaviours.ToArray()) if (!m.destroyed && m.go.live) Call(m, "OnApplicationPause", paused);
        }

        // ---- objects and lifecycle
        internal static void Register(GameObject go)
        {
            go.asset = CreatingAssets;
            go.asleep = go.asset || building;
            if (go.asset) return;
            go.scene = activeScene;
            objects.Add(go);
            if (building) built.Add(go);
            foreach (var c in go.comps) Track(c);
        }

        internal static void Added(Component c)
        {
            if (c.go.asset) return;
            Track(c);
            if (!c.go.live) return;
            if (c is MonoBehaviour m) Wake(m);
            else if (c is ParticleSystem ps) ps.playing = ps.playOnAwake;
        }

        static void Track(Component c)
        {
            switch (c)
            {
                case MonoBehaviour m: behaviours.Add(m); break;
                case Collider2D k: colliders.Add(k); break;
                case Rigidbody2D r: bodies.Add(r); break;
                case Animation a: anims.Add(a); break;
                case Camera cam: cameras.Add(cam); break;
            }
        }

        static void Wake(MonoBehaviour m)
        {
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.on && !m.destroyed && m.go.live) Enable(m);
        }

        static void Enable(MonoBehaviour m)
        {
            Call(m, "OnEnable");
            if (!m.started && !m.startQueued) { m.startQueued = true; starts.Add(m); }
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (!go.live) return;
                if (c is MonoBehaviour m && !m.destroyed) Wake(m);
                else if (c is ParticleSystem ps) ps.playing = ps.playOnAwake;
            }
            foreach (var t in go.transform.children.ToArray()) if (t.go.active && go.live) Activate(t.go);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (c is MonoBehaviour m && !m.destroyed) { if (m.awoken && m.on) Call(m, "OnDisable"); StopCoroutines(m); }
                else if (c is ParticleSystem ps) ps.playing = false;
            }
            foreach (var t in go.transform.children.ToArray()) if (t.go.active) Deactivate(t.go);
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (go.asleep || go.destroyed || go.activeInHierarchy == was) return;
            if (was) Deactivate(go); else Activate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour m && m.awoken && !m.destroyed && m.go.live)
                if (m.on) Enable(m); else Call(m, "OnDisable");
        }

        internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
        {
            if (parent == t.p) return;
            var go = t.go;
            bool was = go.activeInHierarchy;
            Vector3 wp = t.position;
            Quaternion wr = t.rotation;
            string scene = t.root.go.scene;
            t.p?.children.Remove(t);
            t.p = parent;
            parent?.children.Add(t);
            if (parent == null) go.scene = scene;
            // Only position and rotation are kept, and the local scale stays as it was, where
            // Unity also adjusts local scale to keep the world scale.
            if (worldPositionStays) { t.position = wp; t.rotation = wr; }
            ActiveChanged(go, was);
        }

        internal static GameObject Find(string name)
        {
            // Matches the whole name only, where Unity reads a name containing '/' as a path
            // through the hierarchy.
            foreach (var go in objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj) doomed.Add((obj, Time.Now + t));
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                if (go.live) Deactivate(go);
                Kill(go);
                go.transform.p?.children.Remove(go.transform);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    if (m.awoken && m.on && m.go.live) Call(m, "OnDisable");
                    if (m.awoken) Call(m, "OnDestroy");
                    StopCoroutines(m);
                }
                // A Transform is removed here like any other component, where Unity refuses to
                // destroy a Transform.
                c.destroyed = true;
                c.go.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) if (c is MonoBehaviour m && m.awoken && !m.destroyed) Call(m, "OnDestroy");
            foreach (var c in go.comps) { c.destroyed = true; if (c is MonoBehaviour m) StopCoroutines(m); }
            go.destroyed = true;
            objects.Remove(go);
            foreach (var t in go.transform.children.ToArray()) Kill(t.go);
        }

        // ---- messages
        static readonly Dictionary<(Type, string), (MethodInfo mi, Type arg)> methods = new Dictionary<(Type, string), (MethodInfo, Type)>();

        // Calls the named method (any access, also a base class's) with no argument or one; false if there is none.
        static bool Call(MonoBehaviour m, string name, object arg = null)
        {
            var key = (m.GetType(), name);
            if (!methods.TryGetValue(key, out var h))
            {
                for (var t = key.Item1; h.mi == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var ps = mi.GetParameters();
                        if (mi.Name == name && ps.Length <= 1) { h = (mi, ps.Length == 0 ? null : ps[0].ParameterType); break; }
                    }
                methods[key] = h;
            }
            if (h.mi == null) return false;
            try { h.mi.Invoke(m, h.arg == null ? null : new[] { arg ?? (h.arg.IsValueType ? Activator.CreateInstance(h.arg) : null) }); }
            catch (Exception e) { Fail(e is TargetInvocationException t ? t.InnerException : e); }
            return true;
        }

        internal static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Console.Out.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void Send(GameObject go, string name, object arg, bool require)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            bool any = false;
            for (int i = 0; i < go.comps.Count; i++)
                if (go.comps[i] is MonoBehaviour m && !m.destroyed) any |= Call(m, name, arg);
            if (!any && require) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // ---- coroutines and invokes
        internal static Coroutine StartCoroutine(MonoBehaviour m, IEnumerator routine)
        {
            if (!m.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + m.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = m, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs to the next yield: null waits a frame, WaitForSeconds scaled time.
        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception ex) { Fail(ex); more = false; }
            if (!more) { c.done = true; return; }
            c.frame = Time.frameCount + 1;
            // Any yield other than WaitForSeconds, a nested IEnumerator or Coroutine included,
            // resumes on the next frame, where Unity waits for a nested routine to finish.
            c.until = c.routine.Current is WaitForSeconds w ? Time.Now + w.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (var c in coroutines) if (c.owner == (object)m) c.done = true;
        }

        internal static void Invoke(MonoBehaviour m, string name, float time, float rate)
            => invokes.Add(new Inv { m = m, name = name, at = Time.Now + time, rate = rate });

        // ---- Instantiate: copy the tree, then point references inside it at the copies
        internal static Object Clone(Object original)
        {
            var src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var comps = new List<Component>();
            var copy = CopyTree(src, map, comps);
            foreach (var c in comps)
                foreach (var f in Fields(c.GetType(), true)) f.SetValue(map[c], Remap(f.GetValue(c), map));
            copy.name = src.name + "(Clone)";
            var t = copy.transform;
            t.localPosition = src.transform.position; t.localRotation = src.transform.rotation;
            RegisterTree(copy);
            if (copy.live) Activate(copy);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<Component> comps)
        {
            var g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer, active = s.active };
            Transform st = s.transform, gt = g.transform;
            map[s] = g; map[st] = gt;
            gt.localPosition = st.localPosition; gt.localRotation = st.localRotation; gt.localScale = st.localScale;
            foreach (var c in s.comps)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                comps.Add(c);
                if (c is Behaviour b) ((Behaviour)n).on = b.on;
            }
            foreach (var ch in st.children)
            {
                var cg = CopyTree(ch.go, map, comps);
                cg.transform.p = gt;
                gt.children.Add(cg.transform);
            }
            return g;
        }

        static void RegisterTree(GameObject g)
        {
            Register(g);
            foreach (var c in g.transform.children) RegisterTree(c.go);
        }

        static readonly Dictionary<(Type, bool), List<FieldInfo>> fieldCache = new Dictionary<(Type, bool), List<FieldInfo>>();
        static readonly Dictionary<Type, bool> plainCache = new Dictionary<Type, bool>();
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Instance fields of the type and its bases; for components, only those below the engine's base classes.
        static List<FieldInfo> Fields(Type type, bool component)
        {
            if (fieldCache.TryGetValue((type, component), out var l)) return l;
            l = new List<FieldInfo>();
            for (var t = type; t != null && !(component && (t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component))); t = t.BaseType)
                l.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[(type, component)] = l;
        }

        static bool Plain(Type t)
        {
            if (plainCache.TryGetValue(t, out var p)) return p;
            p = t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal);
            if (!p && t.IsValueType) p = Fields(t, false).TrueForAll(f => Plain(f.FieldType));
            return plainCache[t] = p;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object || v is MemberInfo || Plain(v.GetType())) return v;
            var type = v.GetType();
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (var x in d.GetInvocationList())
                    r = Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out var nt) ? Delegate.CreateDelegate(type, nt, x.Method) : x);
                return r;
            }
            if (v is Array a)
            {
                var c = (Array)a.Clone();
                map[v] = c;
                if (a.Rank == 1 && !Plain(type.GetElementType()))
                    for (int i = 0; i < a.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
                return c;
            }
            // An object of a class not marked Serializable is shared by original and copy, where
            // Unity doesn't serialize such a field, so its copy doesn't get the original's value.
            if (!type.IsValueType && !type.IsSerializable) return v;
            var copy = type.IsValueType ? v : memberwise.Invoke(v, null);
            if (!type.IsValueType) map[v] = copy;
            foreach (var f in Fields(type, false)) f.SetValue(copy, Remap(f.GetValue(v), map));
            return copy;
        }
    }
}
