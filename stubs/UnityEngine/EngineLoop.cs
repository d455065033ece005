// Engine stand-in: the frame loop a host drives (stand-in-only API) and Unity's coroutines.
// Each frame: Start once, Update, resumed coroutines, LateUpdate, OnGUI, end-of-frame coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Seconds each frame adds to Time.time.</summary>
        public static float FrameSeconds = 0.05f;
        /// <summary>When true, run_seconds sleeps so the frames keep pace with the wall clock.</summary>
        public static bool RealTime = true;
        public static int FrameCount { get; private set; }
        /// <summary>Raised after each frame's OnGUI pass (the host prints the screen from it).</summary>
        public static event Action on_frame_end;

        private static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();

        public static void run_frame()
        {
            Time.advance(FrameSeconds);
            FrameCount++;
            var behaviours = live_behaviours();
            foreach (var mb in behaviours)
            {
                if (!mb.m_started && is_live(mb))
                {
                    mb.m_started = true;
                    object r = invoke(mb, "Start", null, false, out _);
                    if (r is IEnumerator e) { mb.StartCoroutine(e); }
                }
            }
            foreach (var mb in behaviours) { if (is_live(mb)) { send(mb, "Update"); } }
            resume(behaviours, Coroutine.Phase.Update);
            foreach (var mb in behaviours) { if (is_live(mb)) { send(mb, "LateUpdate"); } }
            GUI.begin_frame();
            foreach (var mb in live_behaviours()) { if (is_live(mb)) { send(mb, "OnGUI"); } }
            GUI.end_frame();
            resume(live_behaviours(), Coroutine.Phase.EndOfFrame);
            on_frame_end?.Invoke();
        }

        public static void run_frames(int count) { for (int i = 0; i < count; i++) { run_frame(); } }

        public static void run_seconds(float seconds)
        {
            float end = Time.time + seconds;
            var sw = System.Diagnostics.Stopwatch.StartNew();
            int frames = 0;
            while (Time.time < end - 0.0001f)
            {
                run_frame();
                frames++;
                if (RealTime)
                {
                    int wait = (int)(frames * FrameSeconds * 1000 - sw.ElapsedMilliseconds);
                    if (wait > 0) { Thread.Sleep(wait); }
                }
            }
        }

        /// <summary>Runs frames until the condition holds or the seconds pass; true when it held.</summary>
        public static bool run_until(Func<bool> condition, float seconds)
        {
            float end = Time.time + seconds;
            var sw = System.Diagnostics.Stopwatch.StartNew();
            int frames = 0;
            while (!condition())
            {
                if (Time.time >= end) { return false; }
                run_frame();
                frames++;
                if (RealTime)
                {
                    int wait = (int)(frames * FrameSeconds * 1000 - sw.ElapsedMilliseconds);
                    if (wait > 0) { Thread.Sleep(wait); }
                }
            }
            return true;
        }

        public static void pause(bool paused)
        {
            foreach (var mb in live_behaviours()) { send(mb, "OnApplicationPause", paused, true); }
        }

        /// <summary>Raises OnApplicationQuit, saves PlayerPrefs and destroys every object, as Unity does at exit.</summary>
        public static void quit()
        {
            foreach (var mb in live_behaviours()) { send(mb, "OnApplicationQuit"); }
            PlayerPrefs.Save();
            foreach (var go in GameObject.s_all.ToArray()) { Object.Destroy(go); }
        }

        /// <summary>Forgets every object and restarts the clock: a new run of the program (tests).</summary>
        public static void reset()
        {
            foreach (var go in GameObject.s_all.ToArray()) { Object.Destroy(go); }
            GameObject.s_all.Clear();
            Time.reset();
            FrameCount = 0;
            PlayerPrefs.reload();
        }

        private static bool is_live(MonoBehaviour mb) { return !mb.m_destroyed && mb.enabled && mb.gameObject != null && mb.gameObject.activeInHierarchy; }

        private static List<MonoBehaviour> live_behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in GameObject.s_all.ToArray())
            {
                if (!go.activeInHierarchy) { continue; }
                foreach (var c in go.components) { if (c is MonoBehaviour mb && !mb.m_destroyed) { list.Add(mb); } }
            }
            return list;
        }

        private static void resume(List<MonoBehaviour> behaviours, Coroutine.Phase phase)
        {
            foreach (var mb in behaviours)
            {
                foreach (var c in mb.m_coroutines.ToArray())
                {
                    if (!mb.m_destroyed && c.ready(phase)) { c.step(); }
                }
            }
        }

        /// <summary>Calls a message method (any visibility) by name; false when the object has none.</summary>
        internal static bool send(object target, string method, object arg = null, bool with_arg = false)
        {
            invoke(target, method, arg, with_arg, out bool found);
            return found;
        }

        private static object invoke(object target, string method, object arg, bool with_arg, out bool found)
        {
            var key = (target.GetType(), method);
            if (!s_methods.TryGetValue(key, out var m))
            {
                for (var t = target.GetType(); t != null && m == null; t = t.BaseType)
                {
                    foreach (var candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (candidate.Name == method && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition) { m = candidate; break; }
                    }
                }
                s_methods[key] = m;
            }
            found = m != null;
            if (m == null) { return null; }
            try
            {
                var args = m.GetParameters().Length == 1 ? new object[] { with_arg ? arg : null } : null;
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// The base AsyncOperation reports done at once in this stub, so a coroutine that yields
        /// one resumes in the next frame's Update phase; in Unity, isDone stays false until the
        /// operation has finished.
        /// </summary>
        public virtual bool isDone { get { return true; } }
        /// <summary>
        /// Progress here is only 0 or 1, and with the base isDone fixed at true it is always 1.
        /// Unity instead reports fractional progress while the operation runs.
        /// </summary>
        public virtual float progress { get { return isDone ? 1f : 0f; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, EndOfFrame }

        private readonly MonoBehaviour m_owner;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private object m_wait;
        private float m_wait_until;
        private int m_frame;
        private readonly List<Coroutine> m_waiters = new List<Coroutine>();
        public bool IsDone { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_stack.Push(routine); }

        internal void stop()
        {
            IsDone = true;
            m_stack.Clear();
            m_owner.m_coroutines.Remove(this);
        }

        internal bool ready(Phase phase)
        {
            if (IsDone) { return false; }
            // A coroutine never resumes in the frame that started or last resumed it, except at end of frame.
            if (m_wait is WaitForEndOfFrame) { return phase == Phase.EndOfFrame; }
            if (phase != Phase.Update || m_frame == EngineLoop.FrameCount) { return false; }
            switch (m_wait)
            {
                case null: return true;
                case WaitForSeconds _: return Time.time >= m_wait_until;
                case Coroutine c: return c.IsDone;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void step()
        {
            while (m_stack.Count > 0)
            {
                var top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    stop();
                    return;
                }
                if (IsDone) { return; }
                if (!moved) { m_stack.Pop(); continue; }
                var current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                m_wait = current;
                m_frame = EngineLoop.FrameCount;
                if (current is WaitForSeconds w) { m_wait_until = Time.time + w.m_seconds; }
                // A finished inner coroutine or operation does not hold the caller for a frame.
                if (current is Coroutine c) { if (c.IsDone) { continue; } c.m_waiters.Add(this); }
                return;
            }
            IsDone = true;
            m_owner.m_coroutines.Remove(this);
            // As Unity, a coroutine waiting on this one resumes in the frame this one ends.
            foreach (var waiter in m_waiters) { if (waiter.m_wait == this && !waiter.IsDone && !waiter.m_owner.m_destroyed) { waiter.step(); } }
        }
    }
}
