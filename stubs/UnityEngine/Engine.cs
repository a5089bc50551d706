// Stand-in for Unity's engine: the frame loop, object lifecycle, messages, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Simulates Unity's player loop with game time that does not follow the clock: every Frame
    /// adds exactly FrameTime (1/60 s) to Time.time, and Time.deltaTime is always 1/60 outside the
    /// fixed steps, whereas Unity measures real elapsed time. Each frame runs Start, the fixed
    /// steps with physics, Update, due Invokes, coroutines, animators, LateUpdate, OnGUI and then
    /// pending destroys, in that order. Run repeats Frame, so Run(0.5f) gives ceil(30 - 0.0001) =
    /// 30 frames.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        public static bool quitRequested;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static double now;
        internal static int frameCount;
        internal static bool holdAwake;   // while a scene is being built
        static double fixedTime;

        public static IEnumerable<GameObject> AllObjects() => objects.ToArray();

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds * 60f - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            SceneManager.Tick();
            frameCount++;
            now += FrameTime;
            Time.time = (float)now;
            Time.deltaTime = FrameTime;

            // A Start that returns IEnumerator is only called here, which builds the iterator
            // without running its body, whereas Unity runs such a Start as a coroutine.
            foreach (var b in Behaviours())
                if (!b.started && Eligible(b)) { b.started = true; Send(b, "Start"); }

            fixedTime += FrameTime;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = FrameTime;

            CallAll("Update");
            RunInvokes();
            RunCoroutines();
            foreach (var c in components.ToArray())
                if (c is Animator a && !a.destroyed && a.isActiveAndEnabled) a.Advance(Time.deltaTime);
            CallAll("LateUpdate");
            GUI.drawn.Clear();
            GUI.buttons.Clear();
            // OnGUI runs once per frame here, while Unity calls it at least twice per frame
            // (layout and repaint) and again for each input event.
            CallAll("OnGUI");
            ProcessDestroys();
            Input.Clear();
        }

        // Destroys everything at once, without messages, and forgets all engine state.
        public static void Reset()
        {
            foreach (var g in objects) g.destroyed = true;
            foreach (var c in components) c.destroyed = true;
            objects.Clear();
            components.Clear();
            pendingDestroys.Clear();
            invokes.Clear();
            coroutines.Clear();
            now = fixedTime = 0;
            frameCount = 0;
            Time.time = 0;
            Time.deltaTime = FrameTime;
            holdAwake = false;
            quitRequested = false;
            Input.Clear();
            GUI.drawn.Clear();
            GUI.buttons.Clear();
            SceneManager.Reset();
            Physics.Reset();
            NetworkManager.ResetState();
            PlayerPrefs.Reset();
            Resources.Reset();
            Advertisements.Advertisement.Reset();
        }

        // Not in Unity's API: lets a host send OnApplicationPause(paused) to every active behaviour.
        public static void ApplicationPause(bool paused)
        {
            foreach (var b in Behaviours())
                if (Eligible(b)) Send(b, "OnApplicationPause", paused);
        }

        static MonoBehaviour[] Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var c in components) if (c is MonoBehaviour b) list.Add(b);
            return list.ToArray();
        }

        static bool Eligible(MonoBehaviour b) =>
            !b.destroyed && !b.IsMarked && b.awoken && b.enabledValue && b.owner.activeInHierarchy;

        static void CallAll(string message)
        {
            foreach (var b in Behaviours())
                if (b.started && Eligible(b) && Find(b.GetType(), message) != null) Send(b, message);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        // Finds a message method, public or private, declared on the script's class or a base class
        // (the parameterless overload first).
        internal static MethodInfo Find(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && (found == null || m.GetParameters().Length == 0)) found = m;
                if (found != null) break;
            }
            return methodCache[(type, name)] = found;
        }

        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            var m = Find(b.GetType(), message);
            if (m == null) return;
            Call(b, m, m.GetParameters().Length == 1 ? new[] { arg } : null);
        }

        // As in Unity, an exception in a script is logged (LogType.Exception) and the frame goes on.
        static void Call(object target, MethodInfo m, object[] args)
        {
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void SendToObject(GameObject g, string message, object arg)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && !b.IsMarked) Send(b, message, arg);
        }

        // ---- lifecycle ----

        internal static void Attach(GameObject g, Component c)
        {
            c.owner = g;
            g.components.Add(c);
            components.Add(c);
        }

        internal static Component CreateComponent(GameObject g, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            return c;
        }

        // Awake when the object is first active in the hierarchy; OnEnable/OnDisable as the
        // behaviour becomes (or stops being) enabled and active.
        internal static void Sync(MonoBehaviour b)
        {
            if (holdAwake || b.destroyed || b.IsMarked) return;
            bool active = b.owner.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Send(b, "Awake"); }
            bool on = b.owner.activeInHierarchy && b.enabledValue && !b.destroyed && !b.IsMarked;
            if (on && !b.onEnabled) { b.onEnabled = true; Send(b, "OnEnable"); }
            else if (!on && b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
        }

        internal static void Refresh(Transform root)
        {
            if (holdAwake) return;
            var list = new List<MonoBehaviour>();
            CollectBehaviours(root, list);
            foreach (var b in list) Sync(b);
        }

        internal static void RefreshAll()
        {
            foreach (var b in Behaviours()) Sync(b);
        }

        static void CollectBehaviours(Transform t, List<MonoBehaviour> list)
        {
            foreach (var c in t.gameObject.components) if (c is MonoBehaviour b) list.Add(b);
            foreach (var child in t.children) CollectBehaviours(child, list);
        }

        static void CollectObjects(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            foreach (var child in t.children) CollectObjects(child, list);
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            // Destroying a Transform is silently ignored here, whereas Unity logs an error asking
            // for the GameObject to be destroyed instead.
            if (!obj || obj is Transform) return;
            if (delay <= 0)
            {
                if (obj is GameObject g)
                {
                    var list = new List<GameObject>();
                    CollectObjects(g.transform, list);
                    foreach (var x in list) x.marked = true;
                }
                else if (obj is Component c) c.marked = true;
            }
            pendingDestroys.Add((obj, now + Math.Max(0f, delay)));
        }

        static void ProcessDestroys()
        {
            for (int i = 0; i < pendingDestroys.Count;)
            {
                var (obj, due) = pendingDestroys[i];
                if (due <= now + 1e-6) { pendingDestroys.RemoveAt(i); DestroyNow(obj); }
                else i++;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject g)
            {
                var gos = new List<GameObject>();
                CollectObjects(g.transform, gos);
                var bs = new List<MonoBehaviour>();
                CollectBehaviours(g.transform, bs);
                foreach (var b in bs) if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                foreach (var b in bs) if (b.awoken) Send(b, "OnDestroy");
                g.transform.SetParentRaw(null);
                foreach (var x in gos)
                {
                    x.destroyed = true;
                    foreach (var c in x.components) c.destroyed = true;
                }
                objects.RemoveAll(x => x.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
                    if (b.awoken) Send(b, "OnDestroy");
                }
                c.owner.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
            components.RemoveAll(x => x.destroyed);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null)
            {
                var asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }

            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CloneTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            foreach (var (s, d) in pairs) CopyFields(s, d, map);

            Transform t = root.transform, st = src.transform;
            t.SetParentRaw(parent);
            if (parent is object && position == null)
            {
                t.localPosition = st.localPosition;
                t.localRotation = st.localRotation;
            }
            else
            {
                t.position = position ?? st.position;
                t.rotation = rotation ?? st.rotation;
            }
            t.localScale = st.localScale;

            Refresh(t);
            return original is Component oc ? map[oc] : root;
        }

        static GameObject CloneTree(GameObject s, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var d = new GameObject(s.name) { tag = s.tag };
            d.activeSelfValue = s.activeSelfValue;
            map[s] = d;
            map[s.transform] = d.transform;
            foreach (var c in s.components)
            {
                if (c is Transform) continue;
                var dc = CreateComponent(d, c.GetType());
                map[c] = dc;
                pairs.Add((c, dc));
            }
            foreach (var child in s.transform.children)
            {
                var dchild = CloneTree(child.gameObject, map, pairs).transform;
                dchild.SetParentRaw(d.transform);
                dchild.localPosition = child.localPosition;
                dchild.localRotation = child.localRotation;
                dchild.localScale = child.localScale;
            }
            return d;
        }

        // Copies what Unity would serialize: public and [SerializeField] fields. References to
        // objects of the copied hierarchy point to their clones, also inside arrays and lists.
        static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
        {
            if (s is Behaviour sb) ((Behaviour)d).enabledValue = sb.enabledValue;
            for (var t = s.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField)))) continue;
                    if (CopyValue(f.GetValue(s), map, out var v)) f.SetValue(d, v);
                }
        }

        static object Remap(object v, Dictionary<Object, Object> map) =>
            v is Object o && map.TryGetValue(o, out var m) ? m : v;

        static bool CopyValue(object v, Dictionary<Object, Object> map, out object result)
        {
            result = v;
            switch (v)
            {
                case null: return true;
                case Object _: result = Remap(v, map); return true;
                case UnityEventBase e: result = e.Copy(); return true;
                case Delegate _: return false;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    result = arr;
                    return true;
                case IList l when v.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var x in l) list.Add(Remap(x, map));
                    result = list;
                    return true;
            }
            var type = v.GetType();
            // A [Serializable] class instance is returned as is, so the clone shares it with the
            // original, and array elements of such types are shared too, whereas Unity's
            // serializer gives the clone its own deep copies.
            return type.IsValueType || v is string || type.IsDefined(typeof(SerializableAttribute), false);
        }

        // ---- Invoke and coroutines ----

        internal static void AddInvoke(MonoBehaviour b, string method, float delay) => invokes.Add((b, method, now + delay));

        static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= now + 1e-6);
            invokes.RemoveAll(i => i.due <= now + 1e-6);
            foreach (var (owner, method, _) in due)
            {
                if (owner.destroyed || owner.IsMarked) continue;
                // When no parameterless method of that name exists, the invoke is dropped without
                // a message, whereas Unity logs an error that the method couldn't be called.
                for (var t = owner.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null) { Call(owner, m, null); break; }
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            var co = new Coroutine { owner = b, routine = routine };
            if (Step(co)) coroutines.Add(co);
            return co;
        }

        // Runs a coroutine to its next yield; false once it has finished.
        static bool Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) return false;
                // The yielded value is never read, so a routine that yields WaitForSeconds,
                // another coroutine or null always resumes on the next frame, whereas Unity waits
                // for what was yielded.
                co.yieldedFrame = frameCount;
                return true;
            }
            catch (Exception e) { Debug.LogException(e); return false; }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (!coroutines.Contains(co) || co.yieldedFrame >= frameCount) continue;
                if (co.owner.destroyed || co.owner.IsMarked || !co.owner.owner.activeInHierarchy || !Step(co))
                    coroutines.Remove(co);
            }
        }
    }
}
