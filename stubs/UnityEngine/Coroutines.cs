// Stand-in for Unity's coroutine yield types and runner: Engine steps each coroutine's enumerator stack once per frame phase.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }
    public abstract class CustomYieldInstruction { public abstract bool keepWaiting { get; } }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float end = -1;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (end < 0) end = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < end) return true;
                end = -1;
                return false;
            }
        }
    }
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        /// <summary>
        /// Reports 0.9 from the start until the scene loads; Unity's value climbs with loading and
        /// stops at 0.9 while allowSceneActivation is false.
        /// </summary>
        public float progress => isDone ? 1 : 0.9f;
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// Has no effect on when a scene loads here; Unity uses it to order queued async
        /// operations.
        /// </summary>
        public int priority { get; set; }
    }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string method;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public static partial class Engine
    {
        static readonly List<Coroutine> cos = new List<Coroutine>();

        // As Unity: the first step runs at once; an inactive object can't start one.
        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (!mb.gameObject.activeInHierarchy)
            {
                Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, root = e, method = method };
            co.stack.Push(e);
            cos.Add(co);
            Run(co);
            return co;
        }

        internal static IEnumerator Routine(MonoBehaviour mb, string name, object arg)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) { Console.Error.WriteLine("Coroutine '" + name + "' couldn't be started!"); return null; }
            return (IEnumerator)m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        internal static void StopCo(MonoBehaviour mb, Func<Coroutine, bool> which)
        {
            foreach (var c in cos) if (c.owner == mb && which(c)) c.done = true;
        }

        static void StopAll(ICollection<MonoBehaviour> set)
        {
            foreach (var c in cos) if (set.Contains(c.owner)) c.done = true;
        }

        static void Run(Coroutine co)
        {
            while (!co.done)
            {
                var e = co.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { LogException(x); co.done = true; break; }
                if (co.done) break;
                if (!more) { co.stack.Pop(); co.done = co.stack.Count == 0; continue; }
                object y = e.Current;
                if (y is IEnumerator n) { co.stack.Push(n); continue; }
                co.wait = y;
                co.frame = Time.frameCount;
                co.until = y is WaitForSeconds w ? Time.time + w.s : 0;
                break;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount <= co.frame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return Time.time >= co.until;
                case Coroutine c: return c.done;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case AsyncOperation a: return a.isDone;
                // These resume only in their own Resume phase, once per frame, since the loop runs
                // one FixedUpdate per frame; Unity resumes WaitForFixedUpdate after each physics
                // step, which may come several times or not at all in a frame.
                case WaitForEndOfFrame _: case WaitForFixedUpdate _: return false;
                default: return true;
            }
        }

        // phase 0: after FixedUpdate, 1: after Update, 2: end of frame.
        static void Resume(int phase)
        {
            foreach (var co in cos.ToArray())
                if (!co.done && (phase == 0 ? co.wait is WaitForFixedUpdate : phase == 2 ? co.wait is WaitForEndOfFrame : Ready(co))) Run(co);
            cos.RemoveAll(c => c.done);
        }

        class Inv { internal MonoBehaviour mb; internal string name; internal float at, rate; internal bool dead; }
        static readonly List<Inv> invs = new List<Inv>();

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate) =>
            invs.Add(new Inv { mb = mb, name = name, at = Time.time + delay, rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (var i in invs) if (i.mb == mb && (name == null || i.name == name)) i.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour mb, string name) => invs.Any(i => !i.dead && i.mb == mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var i in invs.ToArray())
            {
                if (i.dead || Time.time < i.at) continue;
                if (i.mb.destroyed) { i.dead = true; continue; }
                if (i.rate > 0) i.at += i.rate; else i.dead = true;
                Call(i.mb, i.name);
            }
            invs.RemoveAll(i => i.dead || i.mb.destroyed);
        }
    }
}
