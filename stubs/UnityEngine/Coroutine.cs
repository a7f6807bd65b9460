// Stand-in for the Unity engine: coroutines and the things they can wait for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    /// <summary>A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal readonly string MethodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object Waiting;
        internal int ReadyFrame;
        internal float ReadyTime;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Owner = owner;
            Routine = routine;
            MethodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            Done = true;
            Owner.coroutines.Remove(this);
        }

        /// <summary>True when what it waits for is over (at the end of the frame only WaitForEndOfFrame is).</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (Waiting is WaitForEndOfFrame)
            {
                return endOfFrame && Time.frameCount >= ReadyFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (Waiting is WaitForSeconds)
            {
                return Time.time >= ReadyTime && Time.frameCount >= ReadyFrame;
            }
            var c = Waiting as Coroutine;
            if (c != null)
            {
                return c.Done;
            }
            var op = Waiting as AsyncOperation;
            if (op != null)
            {
                return op.isDone;
            }
            var www = Waiting as WWW;
            if (www != null)
            {
                return www.isDone;
            }
            // Anything not matched above, WaitForFixedUpdate included, resumes on the next frame
            // here, since there is no fixed-update step; Unity resumes WaitForFixedUpdate only
            // after its next FixedUpdate pass.
            return Time.frameCount >= ReadyFrame;
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal void Step()
        {
            while (!Done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null)
                {
                    stack.Push(nested);
                    continue;
                }
                Waiting = y;
                bool atEnd = Runtime.Phase == FramePhase.EndOfFrame;
                ReadyFrame = Time.frameCount + (y is WaitForEndOfFrame && !atEnd ? 0 : 1);
                var wait = y as WaitForSeconds;
                if (wait != null)
                {
                    ReadyTime = Time.time + wait.Seconds;
                }
                return;
            }
            if (!Done)
            {
                Stop();
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>A background operation (a scene load, an unload): a coroutine that yields it waits till it is done.</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        internal float progressValue;

        public bool isDone
        {
            get { return done; }
        }

        public float progress
        {
            get { return done ? 1f : progressValue; }
        }

        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            progressValue = 1f;
            done = true;
        }
    }
}
