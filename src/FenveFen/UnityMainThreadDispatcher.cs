/*
 * Lets any thread hand work to the main thread. Enqueue stores a coroutine or a wrapped action in
 * a static locked queue, and the single agent's next Update starts each queued item as a
 * coroutine, which runs a wrapped action right away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenveFen
{
    //Unity Main Thread Dispatcher
    public class UnityMainThreadDispatcher : AgentObject<UnityMainThreadDispatcher>
    {
        private static readonly Queue<IEnumerator> _executionQueue = new Queue<IEnumerator>();

        public void Update()
        {
            lock (_executionQueue)
            {
                while (_executionQueue.Count > 0)
                {
                    // Items enqueued during draining, including by the actions themselves, are
                    // started in this same pass, since the lock is re-entrant for this thread.
                    StartCoroutine(_executionQueue.Dequeue());
                }
            }
        }

        public static void Enqueue(IEnumerator action)
        {
            CheckAgent();

            lock (_executionQueue)
            {
                _executionQueue.Enqueue(action);
            }
        }

        public static void Enqueue(System.Action action)
        {
            Enqueue(ActionWrapper(action));
        }

        static IEnumerator ActionWrapper(System.Action a)
        {
            a();
            yield return null;
        }
    }
}
