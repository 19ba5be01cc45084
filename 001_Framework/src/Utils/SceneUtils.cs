/*
 * Wraps SceneManager calls that unload a scene by active scene, name or owning GameObject, or load
 * one scene in Single mode; each starts an asynchronous operation and discards its handle.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Framework.Utils
{
    public class SceneUtils : MonoBehaviour
    {
        public void UnloadCurrentActiveScene()
        {
            SceneManager.UnloadSceneAsync(SceneManager.GetActiveScene());
        }

        public void UnloadScene(string sceneName)
        {
            SceneManager.UnloadSceneAsync(sceneName);
        }

        public void UnloadSceneOfCurrentObject()
        {
            UnloadSceneOfObject(gameObject);
        }

        public void UnloadSceneOfObject(GameObject go)
        {
            // A null argument falls back to this component's own GameObject.
            SceneManager.UnloadSceneAsync((null != go ? go : gameObject).scene);
        }
        public void LoadSceneSingle(string sceneName)
        {
            SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }
    }
}
