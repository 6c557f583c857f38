// Stand-in for Unity's engine: coroutines and what they can yield.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        /// <summary>
        /// Resumes after that many seconds of scaled time.
        /// </summary>
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Unlike Unity's WaitWhile, which is a CustomYieldInstruction and so itself an IEnumerator,
    /// this class derives from nothing; IsDue recognises it by its type and calls the predicate
    /// itself.
    /// </summary>
    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;

        /// <summary>
        /// Resumes in the first later frame in which the predicate is false.
        /// </summary>
        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        readonly IEnumerator routine;
        readonly List<Coroutine> waiters = new List<Coroutine>();
        object waitingFor;
        int frame;
        double wakeTime;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>
        /// A routine never resumes in the frame in which it yielded; one that waits for another
        /// coroutine resumes when that one ends.
        /// </summary>
        internal bool IsDue()
        {
            if (done || frame == Engine.frameCount || waitingFor is Coroutine)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Engine.time >= wakeTime;
            }
            if (waitingFor is WaitWhile wait)
            {
                return !wait.predicate();
            }
            return true;
        }

        internal void Step()
        {
            while (true)
            {
                try
                {
                    if (!routine.MoveNext())
                    {
                        Finish();
                        return;
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                    Finish();
                    return;
                }
                waitingFor = routine.Current;
                frame = Engine.frameCount;
                if (waitingFor is WaitForSeconds wait)
                {
                    wakeTime = Engine.time + wait.seconds;
                }
                Coroutine inner = waitingFor as Coroutine;
                if (inner is null)
                {
                    return;
                }
                if (!inner.done)
                {
                    inner.waiters.Add(this);
                    return;
                }
            }
        }

        void Finish()
        {
            done = true;
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.done)
                {
                    waiter.Step();
                }
            }
        }
    }
}
