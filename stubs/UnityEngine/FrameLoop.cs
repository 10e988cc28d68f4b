// Stand-in for the engine's player loop: the object registry, script messages called by name (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy, OnApplicationQuit), coroutines and yield
// instructions, Invoke, destruction at the end of the frame, and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now, unscaledNow, levelLoadTime;
        internal static int frameCount;
        internal static bool inFixedStep;
        static float scale = 1f, delta, unscaledDelta;

        public static float deltaTime => inFixedStep ? fixedDeltaTime : delta;
        public static float unscaledDeltaTime => unscaledDelta;
        public static float time => (float)now;
        public static float timeSinceLevelLoad => (float)(now - levelLoadTime);
        public static float fixedDeltaTime { get; set; } = 0.02f;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            unscaledDelta = dt;
            delta = dt * scale;
            // Summed as the decimal values given (0.02, not the nearest float), so waits end on the expected frame.
            now += (double)(decimal)dt * (double)(decimal)scale;
            unscaledNow += (double)(decimal)dt;
        }

        internal static void Reset()
        {
            now = unscaledNow = levelLoadTime = 0;
            frameCount = 0;
            scale = 1f;
            delta = unscaledDelta = 0f;
            fixedDeltaTime = 0.02f;
            inFixedStep = false;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // Also an IEnumerator, as in the engine: a coroutine that yields one runs it as a nested routine,
    // which keeps the coroutine waiting each frame while keepWaiting is true.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds;
        double until = -1;

        public WaitForSecondsRealtime(float time) { seconds = time; }

        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.unscaledNow + seconds;
                if (Time.unscaledNow + 1e-6 < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame, waitFixedStep;
        internal Engine.Phase waitPhase;
        internal double waitUntil;
        internal bool done;
    }

    internal static class Engine
    {
        internal enum Phase { None, Start, Fixed, Update, Coroutines, LateUpdate, EndOfFrame, Destroy }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double at)> destroyQueue = new List<(Object, double)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static int suspended, fixedSteps;
        static double fixedAccumulator;
        internal static Phase phase;
        internal static bool inFrame;

        class Invocation { public MonoBehaviour owner; public string method; public double at; public float repeat; }

        // ---------- registry and activation ----------

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (suspended > 0) { go.pending = true; pending.Add(go); }
        }

        // Objects made while suspended (a scene being built, a tree being copied) get Awake/OnEnable when it resumes.
        internal static void Suspend() => suspended++;

        internal static void Resume()
        {
            if (--suspended > 0) return;
            while (pending.Count > 0)
            {
                var batch = pending.ToArray();
                pending.Clear();
                foreach (var go in batch) go.pending = false;
                foreach (var go in batch)
                    if (go.activeInHierarchy) ActivateObject(go);
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (!mb.gameObject.pending && mb.gameObject.activeInHierarchy) ActivateBehaviour(mb);
        }

        static void ActivateBehaviour(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; CallMessage(mb, "Awake"); }
            if (mb.enabledFlag && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                CallMessage(mb, "OnEnable");
            }
        }

        static void ActivateObject(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!mb.destroyed) ActivateBehaviour(mb);
            }
        }

        static void DeactivateObject(GameObject go)
        {
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
                if (mb.live) { mb.live = false; CallMessage(mb, "OnDisable"); }
            StopCoroutines(c => c.owner.gameObject == go);
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject>();
            void Walk(GameObject g) { list.Add(g); foreach (var child in g.transform.children.ToArray()) Walk(child.gameObject); }
            Walk(root);
            return list;
        }

        // Runs a change to activity or parenting and sends OnEnable/OnDisable (and a first Awake) where it changed.
        internal static void ChangeHierarchy(GameObject root, Action change)
        {
            var before = Subtree(root).Select(g => (g, g.activeInHierarchy)).ToList();
            change();
            foreach (var (g, was) in before)
            {
                if (g.pending || g.destroyed) continue;
                bool now = g.activeInHierarchy;
                if (now && !was) ActivateObject(g);
                else if (!now && was) DeactivateObject(g);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.awoken || mb.gameObject.pending || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabledFlag && !mb.live) { mb.live = true; CallMessage(mb, "OnEnable"); }
            else if (!mb.enabledFlag && mb.live) { mb.live = false; CallMessage(mb, "OnDisable"); }
        }

        internal static IEnumerable<Object> FindAll(Type type)
        {
            foreach (var go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
            }
        }

        // ---------- destruction ----------

        internal static void QueueDestroy(Object obj, float t) => destroyQueue.Add((obj, Time.now + Math.Max(0f, t)));

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            var tree = Subtree(go);
            foreach (var g in tree)
                if (!g.pending && g.activeInHierarchy) DeactivateObject(g);
            foreach (var g in tree)
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToArray())
                    if (mb.awoken && !mb.destroyed) CallMessage(mb, "OnDestroy");
            go.transform.parentTransform?.children.Remove(go.transform);
            go.transform.parentTransform = null;
            foreach (var g in tree) MarkDestroyed(g);
        }

        static void MarkDestroyed(GameObject g)
        {
            foreach (var c in g.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) mb.live = false;
            }
            g.destroyed = true;
            StopCoroutines(c => c.owner.gameObject == g);
            invokes.RemoveAll(i => i.owner.gameObject == g);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.live) { mb.live = false; CallMessage(mb, "OnDisable"); }
                if (mb.awoken) CallMessage(mb, "OnDestroy");
                StopCoroutines(co => co.owner == mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.gameObject.components.Remove(c);
            c.destroyed = true;
        }

        // Destroys everything at once, without messages (EngineHost.Reset).
        internal static void Clear()
        {
            foreach (var go in objects) MarkDestroyed(go);
            objects.Clear();
            behaviours.Clear();
            pending.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            invokes.Clear();
            suspended = 0;
            fixedAccumulator = 0;
            fixedSteps = 0;
            phase = Phase.None;
            inFrame = false;
            quit = false;
        }

        // Scene change: destroys every root object not kept with DontDestroyOnLoad (at the quit, those too).
        internal static void UnloadScene(bool all = false)
        {
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && (all || !go.dontDestroy)) DestroyGameObject(go);
            Compact();
        }

        internal static bool quit;

        internal static void Quit()
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.live && !mb.destroyed) CallMessage(mb, "OnApplicationQuit");
            UnloadScene(true);
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // ---------- messages ----------

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out var found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount && !m.IsGenericMethodDefinition);
            methodCache[key] = found;
            return found;
        }

        internal static void CallMessage(Object target, string name)
        {
            var m = FindMethod(target.GetType(), name, 0);
            if (m != null) Call(target, m, null);
        }

        static void Call(Object target, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        internal static void SendMessage(MonoBehaviour mb, string name, object value)
        {
            var one = FindMethod(mb.GetType(), name, 1);
            var none = FindMethod(mb.GetType(), name, 0);
            Type p = one?.GetParameters()[0].ParameterType;
            if (one != null && (value == null ? none == null && !p.IsValueType : p.IsInstanceOfType(value)))
                Call(mb, one, new[] { value });
            else if (none != null)
                Call(mb, none, null);
        }

        // ---------- coroutines ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (var co in coroutines)
                if (!co.done && which(co)) co.done = true;
        }

        // Runs the coroutine until it yields something to wait for, or ends.
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner) { co.stack.Push(inner); continue; }
                if (y is Coroutine other && other.done) continue;
                co.wait = y;
                co.waitFrame = Time.frameCount;
                co.waitPhase = phase;
                co.waitFixedStep = fixedSteps;
                co.waitUntil = y is WaitForSeconds w ? Time.now + w.seconds : 0;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var waiter in coroutines.ToArray())
                if (!waiter.done && ReferenceEquals(waiter.wait, co)) { waiter.wait = null; Step(waiter); }
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                if (ready(co)) Step(co);
            }
        }

        static bool ReadyAfterUpdate(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForEndOfFrame _:
                case WaitForFixedUpdate _:
                case Coroutine _:
                    return false;
                case AsyncOperation op:
                    return op.isDone;
                case WaitForSeconds _:
                    return co.waitFrame < Time.frameCount && Time.now + 1e-6 >= co.waitUntil;
                default:
                    return co.waitFrame < Time.frameCount;
            }
        }

        // ---------- Invoke ----------

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
            => invokes.Add(new Invocation { owner = owner, method = method, at = Time.now + time, repeat = repeat });

        internal static void CancelInvokes(MonoBehaviour owner, string method)
            => invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (!invokes.Contains(inv) || Time.now + 1e-6 < inv.at) continue;
                if (inv.repeat > 0) inv.at += inv.repeat; else invokes.Remove(inv);
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                CallMessage(inv.owner, inv.method);
            }
        }

        // ---------- the frame ----------

        static void EachLive(string message)
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (!mb.live || mb.destroyed) continue;
                var m = FindMethod(mb.GetType(), message, 0);
                if (m == null) continue;
                if (!mb.started) { mb.started = true; CallMessage(mb, "Start"); if (!mb.live || mb.destroyed) continue; }
                Call(mb, m, null);
            }
        }

        static void RunPendingStarts()
        {
            for (int i = 0; i < behaviours.Count; i++)
            {
                var mb = behaviours[i];
                if (mb.live && !mb.started && !mb.destroyed) { mb.started = true; CallMessage(mb, "Start"); }
            }
        }

        static void FixedStep()
        {
            Time.inFixedStep = true;
            try
            {
                EachLive("FixedUpdate");
                foreach (var go in objects.ToArray())
                {
                    if (!go.activeInHierarchy) continue;
                    var body = go.GetComponent<Rigidbody2D>();
                    // Unlike Unity's 2D physics, each non-static Rigidbody2D here is only moved by
                    // its velocity times fixedDeltaTime, with no gravity, drag, collisions or
                    // contacts.
                    if (body != null && body.bodyType != RigidbodyType2D.Static && body.velocity != Vector2.zero)
                        go.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
                }
                fixedSteps++;
                Resume(co => co.wait is WaitForFixedUpdate && co.waitFixedStep < fixedSteps);
            }
            finally { Time.inFixedStep = false; }
        }

        internal static void Frame(float deltaTime)
        {
            if (inFrame) throw new InvalidOperationException("Frame called from inside a frame");
            inFrame = true;
            try
            {
                Time.BeginFrame(deltaTime);
                phase = Phase.Start;
                RunPendingStarts();
                phase = Phase.Fixed;
                fixedAccumulator += Time.deltaTime;
                for (int steps = 0; fixedAccumulator + 1e-6 >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0; steps++)
                {
                    fixedAccumulator -= Time.fixedDeltaTime;
                    // After 20 fixed steps in one frame, further steps are skipped but their time
                    // is still taken from the accumulator. Unity instead limits a long frame's
                    // time with Time.maximumDeltaTime.
                    if (steps < 20) FixedStep();
                }
                phase = Phase.Update;
                EachLive("Update");
                phase = Phase.Coroutines;
                Resume(ReadyAfterUpdate);
                phase = Phase.LateUpdate;
                EachLive("LateUpdate");
                phase = Phase.EndOfFrame;
                Resume(co => co.wait is WaitForEndOfFrame && (co.waitFrame < Time.frameCount || co.waitPhase < Phase.EndOfFrame));
                phase = Phase.Destroy;
                while (true)
                {
                    var due = destroyQueue.Where(d => d.at <= Time.now + 1e-6).ToList();
                    if (due.Count == 0) break;
                    destroyQueue.RemoveAll(d => due.Contains(d));
                    foreach (var d in due) DestroyNow(d.obj);
                }
                RunInvokes();
                SceneManagement.SceneManager.RunPendingLoads();
                Input.EndFrame();
                Compact();
            }
            finally
            {
                phase = Phase.None;
                inFrame = false;
            }
            if (EngineHost.QuitRequested) EngineHost.Quit();
        }
    }
}
