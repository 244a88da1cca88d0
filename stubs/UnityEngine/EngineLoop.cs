// Stand-in for the Unity engine's player loop: keeps the scene, calls the MonoBehaviour messages in
// Unity's order, runs coroutines and destroys objects at the end of the frame. Frames run in real
// time (about 60 a second), so Time.deltaTime is real elapsed time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static readonly ConcurrentActions mainThreadActions = new ConcurrentActions();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static double lastFrameAt;

        /// <summary>Every exception the app's code threw into the engine, as Unity's console would show.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested { get; private set; }
        public static int FrameCount { get; private set; }
        public const float FrameSeconds = 1f / 60f;

        internal static void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }
        internal static bool IsRoot(GameObject go) { return roots.Contains(go); }
        public static GameObject[] SceneRoots() { return roots.Where(r => !r.destroyed).ToArray(); }

        /// <summary>Queues an action from another thread to run on the loop's thread at the next frame.</summary>
        public static void Post(Action action) { mainThreadActions.Add(action); }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && c.gameObject.activeInHierarchy) Activate(mb);
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.enabledCalled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.enabledCalled = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Call(mb, "OnDisable", null);
            }
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (now == wasActive) return;
            Walk(go, now);
        }

        static void Walk(GameObject go, bool activating)
        {
            if (go.destroyed || go.activeInHierarchy != activating) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (activating) Activate(mb);
                else
                {
                    Deactivate(mb);
                    mb.StopAllCoroutines();
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, activating);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled) Activate(mb);
            else Deactivate(mb);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!ReferenceEquals(obj, null)) destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.destroyed) return;
            if (obj is GameObject go) DestroyObject(go);
            else if (obj is Component c) DestroyComponent(c);
            else obj.destroyed = true;
        }

        static void DestroyObject(GameObject go)
        {
            if (go.destroyed) return;
            foreach (Transform child in go.transform.children.ToArray()) DestroyObject(child.gameObject);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            go.destroyed = true;
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            roots.Remove(go);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                mb.StopAllCoroutines();
                if (mb.awoken) Call(mb, "OnDestroy", null);
                behaviours.Remove(mb);
            }
            c.destroyed = true;
            if (!(c is Transform)) c.gameObject.components.Remove(c);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + "." + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            }
            methods[key] = found;
            return found;
        }

        /// <summary>Calls a message method by name, as Unity does; returns false when the type has none.</summary>
        public static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (arg != null && m != null && m.GetParameters().Length == 1 && !m.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
                m = mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(o => o.Name == name && o.GetParameters().Length == 1 && o.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? m;
            if (m == null) return false;
            try
            {
                ParameterInfo[] ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { arg == null || ps[0].ParameterType.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg, ps[0].ParameterType) };
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            owner.coroutines.Add(c);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        static bool Runnable(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void RunCoroutines(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.finished);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.finished && c.Ready(endOfFrame)) c.Step();
            }
        }

        /// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, end of frame, destroys.</summary>
        public static void Frame()
        {
            Time.NextFrame();
            mainThreadActions.RunAll();
            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (!mb.started && Runnable(mb))
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Runnable(mb)) Call(mb, "Update", null);
            RunCoroutines(false);
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Runnable(mb)) Call(mb, "LateUpdate", null);
            RunCoroutines(true);
            foreach (var pair in destroyQueue.ToArray())
            {
                if (pair.Value > Time.time) continue;
                destroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
            FrameCount++;
        }

        /// <summary>Runs frames in real time for the given seconds, or until the app quits.</summary>
        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            do
            {
                double wait = lastFrameAt + FrameSeconds - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
                lastFrameAt = clock.Elapsed.TotalSeconds;
                Frame();
            } while (clock.Elapsed.TotalSeconds < end && !QuitRequested);
        }

        /// <summary>Runs frames until the condition holds or the time runs out; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            double end = clock.Elapsed.TotalSeconds + maxSeconds;
            while (!condition() && clock.Elapsed.TotalSeconds < end && !QuitRequested) Run(FrameSeconds);
            return condition();
        }

        /// <summary>Sends a message to every live behaviour, as Unity does for OnApplicationQuit and the like.</summary>
        public static void Broadcast(string message, object arg = null)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (!mb.destroyed) Call(mb, message, arg);
        }

        internal static void Quit()
        {
            if (QuitRequested) return;
            QuitRequested = true;
            Broadcast("OnApplicationQuit");
        }

        /// <summary>Destroys the whole scene and forgets the quit, so that a new start can follow.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            QuitRequested = false;
        }

        sealed class ConcurrentActions
        {
            readonly List<Action> actions = new List<Action>();
            public void Add(Action a) { lock (actions) actions.Add(a); }
            public void RunAll()
            {
                Action[] now;
                lock (actions) { now = actions.ToArray(); actions.Clear(); }
                foreach (Action a in now)
                {
                    try { a(); } catch (Exception e) { Debug.LogException(e); }
                }
            }
        }
    }
}
