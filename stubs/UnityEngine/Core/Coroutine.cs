// Stand-in for Unity's Coroutine: a stack of IEnumerators (nested ones run to completion first),
// resumed by StandInHost each frame when what it yielded is done waiting.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [StandInNoCopy]
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private object wait;
        private float waitUntil;
        private int waitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready(bool endOfFrame)
        {
            if (done)
                return false;
            if (wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || Time.frameCount <= waitFrame)
                return false;
            if (wait is WaitForSeconds)
                return Time.time >= waitUntil;
            if (wait is Coroutine other)
                return other.done;
            // Any other yielded value, such as an AsyncOperation, resumes on the next frame here;
            // Unity waits for the operation to finish.
            return true;
        }

        internal void Advance()
        {
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                    Stop();
                    return;
                }
                if (done)
                    return;
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0)
                    {
                        Stop();
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                waitFrame = Time.frameCount;
                if (wait is WaitForSeconds seconds)
                    waitUntil = Time.time + seconds.seconds;
                return;
            }
        }
    }
}
