// Stand-in for UnityEngine's coroutine types: YieldInstruction, CustomYieldInstruction, WaitForSeconds, Coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current => null;

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    // A running coroutine: a stack of iterators (nested IEnumerators) and what the top one waits for.
    public sealed class Coroutine : YieldInstruction
    {
        private readonly MonoBehaviour owner;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;
        private float resumeAt;
        private int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        private bool Waiting()
        {
            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.time < resumeAt;
                case CustomYieldInstruction c:
                    return c.keepWaiting;
                case Coroutine c:
                    return !c.done;
                default:
                    return false;
            }
        }

        // Runs the coroutine until its next yield, unless what it waits for is still pending.
        internal void Advance()
        {
            // What yielded this frame (a coroutine started during Update) resumes on a later frame.
            if (done || frame == Engine.frame || Waiting())
            {
                return;
            }
            wait = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e, owner);
                    Finish();
                    return;
                }
                if (done)
                {
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    stack.Push(nested);
                    continue;
                }
                wait = current;
                frame = Engine.frame;
                if (current is WaitForSeconds w)
                {
                    resumeAt = Time.time + w.seconds;
                }
                return;
            }
            Finish();
        }

        private void Finish()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }
}
