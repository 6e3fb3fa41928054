/*
 * Loads a scene by name asynchronously. Enumerating it starts SceneManager.LoadSceneAsync, keeps
 * the operation in load_operation and yields it until done.
 */
using UnityEngine.SceneManagement;
using System.Collections;

namespace FenveFen
{
    public class LoadableScene : LoadableObject
    {
        public LoadableScene(string identifier) : base(identifier)
        {
        }

        protected override IEnumerator GetInstruction()
        {
            load_operation = SceneManager.LoadSceneAsync(identifier);

            yield return load_operation;
        }
    }
}
