/*
 * A single agent, reached through Instance, that changes scenes by starting a LoadableScene
 * coroutine named after the Scenes value. Before the first scene loads, InitAudio sets up
 * AudioController's streams on the service container's GameObject.
 */
using UnityEngine;

namespace FenveFen
{
    public class SceneLoader : AgentObject<SceneLoader>
    {
        public enum TransitionMethod { Default }

        public static SceneLoader Instance { get { CheckAgent(); return agent; } }

        public Scenes first_scene = Scenes.menu;

        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void InitAudio()
        {
            AudioController.InitStreams(ServiceContainer.gameObject);
        }

        public void SwitchToScene(Scenes scene, TransitionMethod method = TransitionMethod.Default)
        {
            CoroutineHandler.Start(new LoadableScene(scene.ToString()).GetEnumerator());
        }
    }
}
