// Stand-in for Unity's player loop: the frame (fixed steps, Start, Update, coroutines, Invoke, LateUpdate, OnGUI, destroys, scene loads), called by the example and the tests in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Timer> invokes = new List<Timer>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static float fixedAccumulator;
        internal static string pendingScene;
        internal static bool inFixedStep;

        // Errors thrown by the game's messages, kept (as Unity's console keeps them) so that tests can see them.
        public static readonly List<Exception> Errors = new List<Exception>();
        // How long one frame lasts; fixedDeltaTime unless set otherwise.
        public static float frameTime = 0.02f;

        internal class Timer { public MonoBehaviour owner; public string method; public float at; }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> LiveObjects() { return objects.Where(o => !o.destroyed).ToList(); }

        // Makes a scene object a prefab asset: outside the world until Instantiate copies it.
        public static GameObject MakeAsset(GameObject go) { go.asset = true; return go; }

        internal static void ReportException(Exception e, Object context, string message)
        {
            Errors.Add(e);
            Console.Error.WriteLine("Exception in " + (context != null ? context.GetType().Name + "." : "") + message + ": " + e);
        }

        public static void Reset()
        {
            foreach (var o in objects) o.destroyed = true;
            foreach (var b in behaviours) b.destroyed = true;
            objects.Clear(); behaviours.Clear(); invokes.Clear(); destroys.Clear(); Errors.Clear();
            fixedAccumulator = 0; pendingScene = null; frameTime = 0.02f;
            Time.Reset(); Input.Reset(); Physics.Reset(); SceneManager.Reset(); Application.Reset(); Screen.Reset();
            Cursor.visible = true;
            Random.InitState(1);
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / frameTime));
            for (int i = 0; i < frames && !Application.quitting; i++) Step();
        }

        public static void Step()
        {
            Input.BeginFrame();
            float dt = frameTime;
            Time.unscaledDeltaTime = dt;
            Time.frameDelta = dt * Time.timeScale;
            // realtimeSinceStartup grows by frameTime each Step, not with the wall clock as in
            // Unity, so WaitForSecondsRealtime counts simulated frames: at frameTime 0.02, a 1
            // second wait takes 50 Steps.
            Time.realtimeSinceStartup += dt;
            Time.time += Time.deltaTime;
            fixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                StartPending();
                inFixedStep = true;
                try
                {
                    foreach (var b in Running()) Messages.Send(b, "FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                finally { inFixedStep = false; }
            }
            StartPending();
            foreach (var b in Running()) Messages.Send(b, "Update");
            foreach (var co in AllCoroutines()) co.Resume();
            foreach (var t in invokes.Where(t => t.at <= Time.time).ToList())
            {
                invokes.Remove(t);
                if (t.owner && t.owner.gameObject.activeInHierarchy) Messages.Send(t.owner, t.method);
            }
            foreach (var b in Running()) Messages.Send(b, "LateUpdate");
            foreach (var b in Running()) Messages.Send(b, "OnGUI");
            foreach (var d in destroys.Where(d => d.at <= Time.time).ToList()) { destroys.Remove(d); DestroyNow(d.obj); }
            if (pendingScene == null) pendingScene = AsyncOperation.Next();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                foreach (var go in LiveObjects().Where(g => g.transform.parent == null && !g.keep && !g.asset)) DestroyNow(go);
                SceneManager.Activate(name);
            }
        }

        // The behaviours of this phase, each checked again when its turn comes: one turned off earlier in the phase gets nothing.
        static IEnumerable<MonoBehaviour> Running()
        {
            return behaviours.ToList().Where(b => !b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy);
        }

        static IEnumerable<Coroutine> AllCoroutines()
        {
            return behaviours.Where(b => !b.destroyed).SelectMany(b => b.coroutines).ToList();
        }

        static void StartPending()
        {
            List<MonoBehaviour> list;
            while ((list = behaviours.Where(b => !b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToList()).Count > 0)
                foreach (var b in list)
                    if (!b.started) { b.started = true; Messages.Send(b, "Start"); }
        }

        internal static void QueueDestroy(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = go.transform.SelfAndDescendants().ToList();
                foreach (var t in tree)
                    if (t.gameObject.activeInHierarchy)
                        foreach (var b in t.gameObject.components.OfType<Behaviour>().Where(b => b.enabled && b.awoken).ToList()) b.Disabled();
                foreach (var t in tree)
                {
                    foreach (var c in t.gameObject.components.ToList()) RemoveComponent(c);
                    t.gameObject.destroyed = true;
                }
                go.transform.m_parent?.children.Remove(go.transform);
                objects.RemoveAll(o => o.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && b.awoken && c.gameObject.activeInHierarchy) b.Disabled();
                RemoveComponent(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void RemoveComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                if (mb.awoken) Messages.Send(mb, "OnDestroy");
                mb.coroutines.Clear();
                behaviours.Remove(mb);
                invokes.RemoveAll(t => t.owner == mb);
            }
            c.OnRemoved();
            c.destroyed = true;
        }

        // Activation: what was active in the subtree before a change, then OnEnable/Awake or OnDisable for what changed.
        internal static List<(GameObject, bool)> ActiveStates(GameObject root)
        {
            return root.transform.SelfAndDescendants().Select(t => (t.gameObject, t.gameObject.activeInHierarchy)).ToList();
        }

        internal static void ApplyActivation(List<(GameObject go, bool was)> before)
        {
            foreach (var (go, was) in before)
            {
                bool now = go.activeInHierarchy;
                if (now == was) continue;
                if (now) go.Wake();
                else
                    foreach (var c in go.components.ToList())
                    {
                        if (c is Behaviour b && b.awoken && b.enabled) b.Disabled();
                        if (c is MonoBehaviour mb) mb.coroutines.Clear();
                    }
            }
        }
    }

    // Copies a hierarchy as Instantiate does: new components, serialized fields copied, references inside re-pointed.
    internal static class Cloner
    {
        public static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name, true) { tag = source.tag, layer = source.layer };
            go.m_activeSelf = source.m_activeSelf;
            var st = source.transform;
            var tr = st is RectTransform ? new RectTransform() : new Transform();
            tr.gameObject = go; go.transform = tr; go.components.Add(tr);
            tr.localPosition = st.localPosition; tr.localRotation = st.localRotation; tr.localScale = st.localScale;
            if (st is RectTransform sr) CopyFields(sr, tr, map, typeof(RectTransform));
            map[source] = go; map[st] = tr;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (var child in st.children)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.m_parent = tr;
                tr.children.Add(cc.transform);
            }
            return go;
        }

        public static void FixReferences(Dictionary<object, object> map)
        {
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform))
                    CopyFields(c, pair.Value, map, c.GetType());
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    // A public or [SerializeField] field of a game type is copied whatever its
                    // type, so a Dictionary, delegate, interface or non-[Serializable] class
                    // reaches the clone. Unity's Instantiate copies only serializable data and
                    // leaves other fields at their initial values.
                    if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    f.SetValue(to, Convert(f.GetValue(from), map, engine, 0));
                }
            }
        }

        static object Convert(object v, Dictionary<object, object> map, bool engine, int depth)
        {
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
            if (depth > 8) return v;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(Convert(a.GetValue(i), map, engine, depth + 1), i);
                return copy;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (System.Collections.IList)Activator.CreateInstance(type);
                foreach (var e in (System.Collections.IList)v) list.Add(Convert(e, map, engine, depth + 1));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
                return Activator.CreateInstance(type, v);
            if (type.IsValueType) return v;
            if (type.IsDefined(typeof(SerializableAttribute)) && !(v is Delegate))
            {
                var copy = Activator.CreateInstance(type, true);
                // Copies every field of a [Serializable] class, private and [NonSerialized] ones
                // included; Unity copies only the serializable fields.
                for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsInitOnly) f.SetValue(copy, Convert(f.GetValue(v), map, engine, depth + 1));
                return copy;
            }
            return v;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal string methodName;
        internal bool done;
        object waitFor;
        float until = -1; bool realtime;
        internal IEnumerator Root;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Root = routine; stack.Push(routine); }

        internal void Stop() { done = true; owner.coroutines.Remove(this); }

        internal void Resume()
        {
            if (done) return;
            if (waitFor is Coroutine c && !c.done) return;
            if (waitFor is AsyncOperation op && !op.isDone) return;
            if (until >= 0 && (realtime ? Time.realtimeSinceStartup : Time.time) < until - 1e-5f) return;
            Step();
        }

        internal void Step()
        {
            waitFor = null; until = -1;
            while (stack.Count > 0)
            {
                bool more;
                try { more = stack.Peek().MoveNext(); }
                catch (Exception e) { Engine.ReportException(e, owner, "coroutine"); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var y = stack.Peek().Current;
                switch (y)
                {
                    case WaitForSeconds w: until = Time.time + w.seconds; realtime = false; return;
                    case WaitForSecondsRealtime w: until = Time.realtimeSinceStartup + w.seconds; realtime = true; return;
                    case IEnumerator nested: stack.Push(nested); continue;
                    default: waitFor = y; return;
                }
            }
            Stop();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForSecondsRealtime : YieldInstruction { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }

    public static class Time
    {
        internal static float frameDelta;
        public static float time, unscaledDeltaTime, realtimeSinceStartup, timeScale = 1, fixedDeltaTime = 0.02f;
        public static float deltaTime { get { return Engine.inFixedStep ? fixedDeltaTime : frameDelta; } }
        public static float fixedUnscaledDeltaTime { get { return fixedDeltaTime; } }
        internal static void Reset() { time = frameDelta = unscaledDeltaTime = realtimeSinceStartup = 0; timeScale = 1; fixedDeltaTime = 0.02f; }
    }
}
