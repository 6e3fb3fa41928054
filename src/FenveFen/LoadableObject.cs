/*
 * Wraps a load step so several callers can yield on it while it runs once. The first enumeration
 * runs GetInstruction to completion and then sets isDone; any later enumeration only waits for
 * isDone.
 */
using UnityEngine;
using System.Collections;

namespace FenveFen
{
    public abstract class LoadableObject : ILoadable
    {
        public string identifier { get; private set; }
        public bool isDone { get; protected set; }
        /// <summary>
        /// Reports 0 until a subclass assigns load_operation.
        /// </summary>
        public float progress { get { return load_operation != null ? load_operation.progress : 0; } }

        protected bool isPrepared;
        protected AsyncOperation load_operation;

        public LoadableObject(string identifier)
        {
            this.identifier = identifier;
        }

        public IEnumerator GetEnumerator()
        {
            if (isPrepared)
            {
                while (!isDone)
                    yield return null;
            }
            else
            {
                isPrepared = true;

                IEnumerator instruction = GetInstruction();
                while (instruction.MoveNext())
                    yield return instruction.Current;

                isDone = true;
            }
        }

        public void SetAllowLoadAgain()
        {
            // Only isPrepared is reset; isDone stays true, so a caller that enumerates while a
            // rerun is in progress returns at once.
            isPrepared = false;
        }

        protected abstract IEnumerator GetInstruction();
    }
}
