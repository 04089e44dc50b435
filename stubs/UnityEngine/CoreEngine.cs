// Stand-in for the Unity player loop: lifecycle messages, coroutines, Invoke, Destroy, Instantiate, Time,
// scene loading (UnityEngine.SceneManagement) and the yield instructions; frames run at a fixed step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitFor;
            public float resumeAt;
            public bool stopped, done;
        }

        class Invocation { public MonoBehaviour owner; public string method; public float at; }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int loading;
        static readonly List<Component> pendingAwake = new List<Component>();
        static string sceneToLoad;
        internal static AsyncOperation asyncLoad;

        /// <summary>Builds the named scene's root objects; the host sets it.</summary>
        public static Action<string> SceneBuilder;
        public static bool QuitRequested;
        public static IReadOnlyList<GameObject> AllObjects { get { return objects; } }
        public static string ActiveScene = "";

        internal static void Register(GameObject go) { objects.Add(go); }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (loading > 0) { pendingAwake.Add(c); return; }
            Wake(c);
        }

        /// <summary>Objects made inside Build get their Awake/OnEnable only when it returns, after their fields are set.</summary>
        public static T Build<T>(Func<T> make)
        {
            loading++;
            T result;
            try { result = make(); }
            finally { loading--; }
            if (loading == 0)
            {
                var list = pendingAwake.ToList();
                pendingAwake.Clear();
                foreach (var c in list) Wake(c);
            }
            return result;
        }

        static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.awoken)
            {
                c.awoken = true;
                if (c is MonoBehaviour) Message(c, "Awake");
            }
            if (c.Running && !c.enabledCalled && !c.destroyed)
            {
                c.enabledCalled = true;
                if (c is MonoBehaviour) Message(c, "OnEnable");
            }
        }

        static void Sleep(Component c)
        {
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                if (c is MonoBehaviour) Message(c, "OnDisable");
            }
        }

        static IEnumerable<Component> Tree(GameObject go)
        {
            return go.components.Concat(go.transform.children.ToArray().SelectMany(t => Tree(t.gameObject))).ToArray();
        }

        internal static Component[] RunningSnapshot(GameObject go) { return Tree(go).Where(c => c.Running).ToArray(); }

        internal static void ActivationChanged(GameObject go, Component[] before)
        {
            foreach (var c in Tree(go))
            {
                if (loading > 0) { if (!pendingAwake.Contains(c)) pendingAwake.Add(c); continue; }
                if (c.Running && !before.Contains(c)) Wake(c);
                else if (!c.go.activeInHierarchy && c.awoken)
                {
                    Sleep(c);
                    if (c is MonoBehaviour mb) StopRoutines(mb);
                }
                else if (!c.Running) Sleep(c);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (loading > 0) return;
            if (b.Running) Wake(b); else Sleep(b);
        }

        static void StopRoutines(MonoBehaviour mb) { foreach (var r in mb.routines) r.stopped = true; }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }

        internal static object Call(Component c, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                object result = m.Invoke(m.IsStatic ? null : c, ps.Length == 0 ? null : new[] { arg ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) });
                // Any message that returns an IEnumerator is started as a coroutine here, Awake
                // and Update included; Unity allows this for Start but not for Awake or Update.
                if (result is IEnumerator e && c is MonoBehaviour mb) StartRoutine(mb, e);
                return result;
            }
            catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); return null; }
        }

        static void Message(Component c, string name, object arg = null)
        {
            MethodInfo m = c.FindMessage(name);
            if (m != null) Call(c, m, arg);
        }

        /// <summary>Sends a message to every running script, e.g. OnApplicationPause.</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (var c in objects.ToArray().SelectMany(g => g.components.ToArray()).Where(c => c is MonoBehaviour && !c.destroyed && c.Running))
                Message(c, message, arg);
        }

        public static void Quit()
        {
            SendToAll("OnApplicationQuit");
            QuitRequested = true;
        }

        // ---- coroutines and Invoke ----
        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator e)
        {
            if (e == null) return null;
            var r = new Routine();
            r.stack.Push(e);
            owner.routines.Add(r);
            Step(r);
            return new Coroutine(r);
        }

        static bool Waiting(Routine r, bool endOfFrame)
        {
            switch (r.waitFor)
            {
                case null: return false;
                case WaitForEndOfFrame _: return !endOfFrame;
                case WaitForSeconds _: return Time.time < r.resumeAt;
                case AsyncOperation op: return !op.isDone;
                case Coroutine co: return !co.routine.done;
                default: return false;
            }
        }

        static void Step(Routine r)
        {
            while (!r.stopped && r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); r.stopped = true; break; }
                if (!more) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.waitFor = y;
                if (y is WaitForSeconds ws) r.resumeAt = Time.time + ws.seconds;
                return;
            }
            r.done = true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (var mb in objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).ToArray())
            {
                foreach (var r in mb.routines.ToArray())
                {
                    if (r.stopped || r.done || mb.destroyed) { r.done = true; mb.routines.Remove(r); continue; }
                    if (endOfFrame != r.waitFor is WaitForEndOfFrame) continue;
                    if (!Waiting(r, endOfFrame)) Step(r);
                }
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time)
        {
            invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method) { invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method)); }

        static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.time) continue;
                invokes.Remove(i);
                if (!i.owner.destroyed && i.owner.gameObject.activeInHierarchy) Message(i.owner, i.method);
            }
        }

        // ---- destroy and instantiate ----
        internal static void ScheduleDestroy(Object obj, float t) { toDestroy.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (var c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            Sleep(c);
            if (c.awoken && c is MonoBehaviour mb) { Message(c, "OnDestroy"); StopRoutines(mb); CancelInvoke(mb, null); }
            c.destroyed = true;
            if (!(c is Transform)) c.go.components.Remove(c);
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            // Other kinds of Object come back as the same instance, where Unity's Instantiate
            // would copy them.
            if (!(original is GameObject) && !(original is Component)) return original;
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = Build(() =>
            {
                GameObject root = CopyTree(src, map);
                root.name = src.name + "(Clone)";
                foreach (var pair in map.ToArray())
                {
                    if (pair.Key is Transform ot)
                    {
                        var ct = (Transform)pair.Value;
                        ct.localPosition = ot.localPosition; ct.localRotation = ot.localRotation; ct.localScale = ot.localScale;
                    }
                    else if (pair.Key is Component oc) CopyFields(oc, (Component)pair.Value, map);
                }
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
                return root;
            });
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelfFlag = src.activeSelfFlag };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = go;
                go.components.Add(cc);
                pendingAwake.Add(cc);
                map[c] = cc;
            }
            foreach (var child in src.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.parentT = go.transform;
                go.transform.children.Add(cg.transform);
            }
            return go;
        }

        static readonly FieldInfo[] engineFields = typeof(Component).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Copies what Unity serializes: public and [SerializeField] fields, and the stand-in components' own state.</summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (t.Namespace ?? "").StartsWith("UnityEngine") ? !f.IsInitOnly
                        : (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField));
                    if (serialized && !engineFields.Contains(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (map.TryGetValue(v, out var mapped)) return mapped;
            if (v is Object || v is Delegate || v.GetType().IsValueType) return v;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                map[v] = nl;
                foreach (var item in list) nl.Add(CopyValue(item, map));
                return nl;
            }
            // An instance of a class without [Serializable] is shared with the clone, not copied;
            // Unity does not serialize such a field, so a Unity clone keeps the value from the
            // field's initializer.
            if (!v.GetType().IsSerializable && v.GetType().Namespace != "UnityEngine.Events") return v;
            object n = Activator.CreateInstance(v.GetType(), true);
            map[v] = n;
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(n, CopyValue(f.GetValue(v), map));
            return n;
        }

        // ---- scenes ----
        public static void LoadScene(string name) { sceneToLoad = name; }

        static void SwitchScene()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
            ActiveScene = name;
            Build(() => { SceneBuilder?.Invoke(name); return 0; });
        }

        /// <summary>Destroys everything and resets the clocks (a fresh start, for tests).</summary>
        public static void Reset()
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            objects.Clear(); invokes.Clear(); toDestroy.Clear(); pendingAwake.Clear();
            sceneToLoad = null; asyncLoad = null; QuitRequested = false; ActiveScene = "";
            Time.Reset();
        }

        // ---- the frame ----
        public static void Frame()
        {
            Physics2D.Step();
            foreach (var c in Scripts()) if (!c.started && c.Running && !c.destroyed) { c.started = true; Message(c, "Start"); }
            foreach (var c in Scripts()) if (c.started && c.Running && !c.destroyed) Message(c, "Update");
            RunInvokes();
            RunRoutines(false);
            foreach (var c in Scripts()) if (c.started && c.Running && !c.destroyed) Message(c, "LateUpdate");
            foreach (var c in objects.ToArray().SelectMany(g => g.components.ToArray()).Where(c => !c.destroyed && c.Running)) c.EngineFrame();
            RunRoutines(true);
            if (asyncLoad != null)
            {
                // Loading takes no time here: this step puts progress at 0.9 at once and, if
                // allowSceneActivation is true, finishes the load and switches scenes at the end
                // of the same frame, where Unity loads over several frames.
                asyncLoad.progress = Math.Max(asyncLoad.progress, 0.9f);
                if (asyncLoad.allowSceneActivation) { sceneToLoad = asyncLoad.scene; asyncLoad.progress = 1f; asyncLoad.isDone = true; asyncLoad = null; }
            }
            // Objects that are due now are destroyed only after the end-of-frame coroutines have
            // run; Unity destroys them before rendering, so those coroutines would already see
            // them gone.
            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToArray()) { toDestroy.Remove(d); DestroyNow(d.obj); }
            if (sceneToLoad != null) SwitchScene();
            Time.Advance();
        }

        static Component[] Scripts() { return objects.ToArray().SelectMany(g => g.components.Where(c => c is MonoBehaviour)).ToArray(); }

        public static void RunSeconds(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.step);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This is simulated time, equal to unscaledTime; Unity's realtimeSinceStartup reads the
        /// real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float unscaledDeltaTime { get { return step; } }
        public static float deltaTime { get { return step * timeScale; } }
        /// <summary>
        /// Every frame lasts exactly 1/targetFrameRate seconds, or 1/40 = 0.025 s when that rate is
        /// 0 or below (Unity's default is -1); Unity measures the real frame time instead.
        /// </summary>
        internal static float step { get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 40); } }
        internal static void Advance() { time += deltaTime; unscaledTime += step; frameCount++; }
        /// <summary>A fresh start; frameCount keeps counting, so no frame-stamped state of the last run matches.</summary>
        internal static void Reset() { time = unscaledTime = 0f; timeScale = 1f; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal readonly Engine.Routine routine; internal Coroutine(Engine.Routine r) { routine = r; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// Only the scene's name is given; Unity's Scene has more members, such as buildIndex and
        /// isLoaded.
        /// </summary>
        public static Scene GetActiveScene() { return new Scene { name = Engine.ActiveScene }; }
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            Engine.asyncLoad = new AsyncOperation { scene = sceneName };
            return Engine.asyncLoad;
        }
    }
}
