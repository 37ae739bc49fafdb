// Stand-in for the Unity engine: the frame loop that sends the lifecycle messages, runs
// coroutines and delayed invokes, and destroys objects at the end of a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// The stand-in's frame loop. The player calls Run; tests call RunFrame and Clear.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly HashSet<Component> awoken = new HashSet<Component>();
        private static readonly HashSet<Component> started = new HashSet<Component>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Stopwatch clock = Stopwatch.StartNew();
        private static float lastFrameTime;
        private static bool quitSent;

        /// <summary>
        /// Exceptions thrown by messages and coroutines; Unity logs them and goes on.
        /// </summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        internal static float RealTime => (float)clock.Elapsed.TotalSeconds;

        public static IEnumerable<GameObject> RootObjects => Objects.Where(go => go.transform.parent == null).ToList();

        /// <summary>
        /// Runs frames until Application.Quit, paced by Application.targetFrameRate.
        /// </summary>
        public static void Run(Action beforeFrame = null)
        {
            while (!QuitRequested)
            {
                float frameStart = RealTime;
                beforeFrame?.Invoke();
                RunFrame();
                // With no target rate the loop is held to 60 frames a second; Unity runs uncapped
                // on desktop in that case.
                int rate = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                int rest = (int)((1f / rate - (RealTime - frameStart)) * 1000);
                if (rest > 0)
                    Thread.Sleep(rest);
            }
        }

        /// <summary>
        /// Only Start and Update are sent as per-frame messages; there is no FixedUpdate or
        /// LateUpdate here, unlike Unity's loop.
        /// </summary>
        public static void RunFrame()
        {
            float now = RealTime;
            Time.deltaTime = now - lastFrameTime;
            lastFrameTime = now;

            foreach (Component c in LiveComponents().Where(c => !started.Contains(c)).ToList())
            {
                if (started.Add(c))
                    Send(c, "Start");
            }
            foreach (Component c in LiveComponents().Where(started.Contains).ToList())
            {
                if (c.gameObject.activeInHierarchy && !c.destroyed)
                    Send(c, "Update");
            }
            foreach (var invoke in invokes.Where(i => i.Item3 <= RealTime).ToList())
            {
                invokes.Remove(invoke);
                if (invoke.Item1 != null)
                    Send(invoke.Item1, invoke.Item2);
            }
            foreach (Coroutine routine in coroutines.ToList())
            {
                // A coroutine stops only when its owner is destroyed; Unity also stops it when the
                // owner's GameObject is deactivated.
                if (routine.owner == null)
                {
                    coroutines.Remove(routine);
                    continue;
                }
                try
                {
                    if (!routine.Step())
                        coroutines.Remove(routine);
                }
                catch (Exception e)
                {
                    coroutines.Remove(routine);
                    Report(e);
                }
            }
            foreach (Object obj in destroyQueue.ToList())
                DestroyNow(obj);
            destroyQueue.Clear();
            Input.EndFrame();
            if (QuitRequested && !quitSent)
            {
                quitSent = true;
                Broadcast("OnApplicationQuit");
            }
        }

        /// <summary>
        /// Ends the scene as leaving play mode does: OnApplicationQuit, then every object is
        /// destroyed and the loop's state starts afresh.
        /// </summary>
        public static void Clear()
        {
            if (!quitSent)
                Broadcast("OnApplicationQuit");
            foreach (GameObject go in Objects.ToList())
                DestroyNow(go);
            Objects.Clear();
            awoken.Clear();
            started.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            Exceptions.Clear();
            QuitRequested = quitSent = false;
            lastFrameTime = RealTime;
            Input.Reset();
        }

        /// <summary>
        /// Tells every live component that the player window gained or lost focus.
        /// </summary>
        public static void SendFocus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
        }

        /// <summary>
        /// Sends a message with arguments to every component of every live object.
        /// </summary>
        internal static void Broadcast(string message, params object[] args)
        {
            foreach (Component c in LiveComponents().ToList())
                Send(c, message, args);
        }

        internal static IEnumerable<Component> LiveComponents()
        {
            return Objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.ToList());
        }

        internal static void Activate(Component component)
        {
            if (awoken.Add(component))
                Send(component, "Awake");
            Send(component, "OnEnable");
        }

        internal static void Send(Component component, string message, params object[] args)
        {
            MethodInfo method = FindMethod(component.GetType(), message, args.Length);
            if (method == null)
                return;
            try
            {
                method.Invoke(component, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethods(flags).FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
                if (method != null)
                    return method;
            }
            return null;
        }

        private static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            // Unlike Unity, which refuses to start a coroutine on an inactive GameObject, this
            // starts it whatever the object's state.
            var coroutine = new Coroutine(owner, routine);
            if (coroutine.Step())
                coroutines.Add(coroutine);
            return coroutine;
        }

        internal static void QueueInvoke(MonoBehaviour owner, string methodName, float delay)
        {
            invokes.Add(Tuple.Create(owner, methodName, RealTime + delay));
        }

        internal static void QueueDestroy(Object obj)
        {
            destroyQueue.Add(obj);
        }

        /// <summary>
        /// Every component hears OnDestroy before any of them is gone.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj == null)
                return;
            GameObject go = obj as GameObject;
            List<Component> components = go != null
                ? go.transform.Descendants(true).SelectMany(child => child.components).ToList()
                : new List<Component> { (Component)obj };
            // Only OnDestroy is sent; Unity sends OnDisable first to components that are still
            // active.
            foreach (Component c in components.Where(awoken.Contains))
                Send(c, "OnDestroy");
            foreach (Component c in components)
            {
                // Destroying a lone Transform, which Unity refuses, here just removes it from its
                // object.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            if (go == null)
                return;
            foreach (Transform child in components.OfType<Transform>())
            {
                child.gameObject.destroyed = true;
                Objects.Remove(child.gameObject);
            }
            go.transform.SetParent(null);
        }
    }

    public class YieldInstruction
    {
    }

    /// <summary>
    /// A running coroutine: nested enumerators run inside it, and a yielded value decides how
    /// long it waits before it goes on.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>
        /// Runs to the next yield once the current wait is over; false once the routine ends.
        /// </summary>
        internal bool Step()
        {
            if (!IsReady(waitingFor))
                return true;
            waitingFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch
                {
                    done = true;
                    throw;
                }
                if (!moved)
                {
                    stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = top.Current;
                return true;
            }
            done = true;
            return false;
        }

        private static bool IsReady(object wait)
        {
            switch (wait)
            {
                case WaitForSecondsRealtime seconds:
                    return PlayerLoop.RealTime >= seconds.until;
                case AsyncOperation operation:
                    return operation.isDone;
                case WWW www:
                    return www.isDone;
                case Coroutine coroutine:
                    return coroutine.done;
                default:
                    return true;
            }
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float until;

        public WaitForSecondsRealtime(float time)
        {
            until = PlayerLoop.RealTime + time;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get; internal set; }
    }
}
