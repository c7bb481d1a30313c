// Stand-in for the Unity engine: a running coroutine, stepped once a frame by the frame loop.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitingFor;
        internal string methodName;
        internal bool done;
        internal readonly int startFrame = Time.frameCount;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine) { return stack.Contains(routine); }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        bool Waiting()
        {
            switch (waitingFor)
            {
                case WaitForSeconds w: return Time.time < w.until;
                case Coroutine c: return !c.done;
                case CustomYieldInstruction c: return c.keepWaiting;
                // Null and any other yield resume at the next frame's step here, while Unity
                // resumes WaitForEndOfFrame at that frame's end and WaitForFixedUpdate after a
                // physics step.
                default: return false;
            }
        }

        // Runs the routine up to its next yield, unless what it waits for is not over yet.
        internal void Step()
        {
            if (done || Waiting()) return;
            waitingFor = null;
            while (stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (System.Exception e)
                {
                    Engine.Report(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { stack.Push(nested); continue; }
                if (y is WaitForSeconds w) w.until = Time.time + w.seconds;
                waitingFor = y;
                return;
            }
            Stop();
        }
    }
}
