// Stand-in for Unity's yield instructions: WaitForSeconds (scaled time), WaitForEndOfFrame and
// WaitUntil, read by Coroutine.
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame
    {
    }

    // Run by Coroutine as a nested IEnumerator: it yields once a frame until the predicate holds.
    public sealed class WaitUntil : IEnumerator
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate)
        {
            this.predicate = predicate;
        }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return !predicate();
        }

        public void Reset()
        {
        }
    }
}
