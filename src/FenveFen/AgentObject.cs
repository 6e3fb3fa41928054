/*
 * Gives each subclass one shared instance: the first to wake is kept, later duplicates remove
 * their own component, and CheckAgent creates one on the service container when none exists.
 */
using UnityEngine;

namespace FenveFen
{
    public abstract class AgentObject<T> : MonoBehaviour where T : AgentObject<T>
    {
        protected static T agent;

        protected void Awake()
        {
            if (agent)
                Destroy(this);
            else
                agent = (T)this;
        }

        protected static void CheckAgent()
        {
            if (!agent)
                ServiceContainer.AddComponent<T>();
        }
    }
}
