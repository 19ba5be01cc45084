/*
 * Relays SceneManager's scene loaded and unloaded notifications as UnityEvents carrying the scene
 * name, subscribed only while enabled.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace Framework.Utils
{
    public class SceneManagerEvent : MonoBehaviour
    {
        public UnityEvent<string> OnSceneLoadedEvent;
        public UnityEvent<string> OnSceneUnloadedEvent;

        private void OnEnable()
        {
            SceneManager.sceneLoaded += OnSceneLoaded;
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        /// <summary>
        /// Unsubscribing here mirrors OnEnable, so a disabled or destroyed component leaves no
        /// handler on the static SceneManager events.
        /// </summary>
        private void OnDisable()
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            SceneManager.sceneUnloaded -= OnSceneUnloaded;
        }


        private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            OnSceneLoadedEvent?.Invoke(scene.name);
        }

        private void OnSceneUnloaded(Scene scene)
        {
            OnSceneUnloadedEvent?.Invoke(scene.name);
        }
    }
}
