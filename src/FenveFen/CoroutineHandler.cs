/*
 * Runs coroutines for code that has no MonoBehaviour of its own. Start uses the persistent agent,
 * created on demand; StartOnScene uses a helper object created in the current scene, so its
 * coroutines end when that scene unloads.
 */
using UnityEngine;
using System.Collections;

namespace FenveFen
{
    public class CoroutineHandler : AgentObject<CoroutineHandler>
    {
        public class ForThisScene : MonoBehaviour
        {
            void OnDestroy()
            {
                // Clearing the static reference lets the next StartOnScene build a fresh helper in
                // the new scene.
                CoroutineHandler.coroutinesOnScene = null;
            }
        }

        static CoroutineHandler.ForThisScene coroutinesOnScene;

        public static Coroutine Start(IEnumerator routine)
        {
            CheckAgent();

            return agent.StartCoroutine(routine);
        }

        public static Coroutine StartOnScene(IEnumerator routine)
        {
            if (!coroutinesOnScene)
            {
                GameObject onScene = new GameObject("CoroutineOnScene");
                coroutinesOnScene = onScene.AddComponent<CoroutineHandler.ForThisScene>();
            }

            return coroutinesOnScene.StartCoroutine(routine);
        }

        public static void Stop(Coroutine coroutine)
        {
            // The host of a coroutine is not tracked, so stopping is attempted on both hosts; a
            // null handle is ignored.
            if (coroutine != null)
            {
                if (agent)
                    agent.StopCoroutine(coroutine);

                if (coroutinesOnScene)
                    coroutinesOnScene.StopCoroutine(coroutine);
            }
        }

        public static void StopAllOnScene()
        {
            if (coroutinesOnScene)
                coroutinesOnScene.StopAllCoroutines();
        }
    }
}
