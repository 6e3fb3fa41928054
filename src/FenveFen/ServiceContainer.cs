/*
 * Keeps one GameObject, created lazily and kept across scene loads, as the shared host for service
 * components and children. On creation it schedules a check at the end of that frame, which adds
 * an EventSystem with a standalone input module when the scene has none.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;

namespace FenveFen
{
    public static class ServiceContainer
    {
        static GameObject container;
        public static GameObject gameObject { get { CheckContainer(); return container; } }

        //Alternative public methods
        //Main purpose: centralize all engine property
        //and avoid creation of MonoBehaviorus
        //all over the project
        public static T AddComponent<T>() where T : MonoBehaviour
        {
            // Every access creates the container first, so callers never see it missing.
            CheckContainer();

            return container.AddComponent<T>();
        }

        public static GameObject AddChild(string name)
        {
            CheckContainer();

            GameObject child = new GameObject(name);

            child.GetComponent<Transform>().SetParent(container.transform, false);

            return child;
        }

        static void CheckContainer()
        {
            if (!container)
            {
                container = new GameObject("ServiceContainer");

                //We want this to stay between scenes
                GameObject.DontDestroyOnLoad(container);

                // This does not recurse: CoroutineHandler.Start may add its agent through
                // AddComponent, but container is already assigned, so CheckContainer returns at
                // once.
                CoroutineHandler.Start(DelayCheckEventSystem());
            }
        }

        public static void CheckEventSystem()
        {
            if (!EventSystem.current)
            {
                CheckContainer();

                GameObject systemGO = new GameObject("EventSystem", new System.Type[] { typeof(EventSystem) });
                systemGO.GetComponent<Transform>().SetParent(container.GetComponent<Transform>(), false);

                StandaloneInputModule inputModule = systemGO.AddComponent<StandaloneInputModule>();
                inputModule.forceModuleActive = true;
            }
        }

        private static IEnumerator DelayCheckEventSystem()
        {
            // The delay lets objects enabled in the same frame, such as a scene's own EventSystem,
            // register before the check runs.
            yield return new WaitForEndOfFrame();

            CheckEventSystem();
        }
    }
}
