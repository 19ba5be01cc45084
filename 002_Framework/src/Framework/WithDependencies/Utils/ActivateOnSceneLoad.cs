/*
 * Shows or hides a target object, based on name prefixes, whenever a string game event reports a
 * loaded scene name. The listener is added in OnEnable and removed in OnDisable, so the component
 * reacts only while enabled.
 */
using ScriptableObjectArchitecture;
using System.Collections.Generic;
using UnityEngine;

namespace Framework.WithDependencies.Utils
{
    public class ActivateOnSceneLoad : MonoBehaviour
    {
        [SerializeField]
        private StringGameEvent _sceneLoaded = null;
        [SerializeField]
        private GameObject _activationTarget = null;
        [SerializeField]
        private List<string> _activationScenePrefixes = new List<string>();
        [SerializeField]
        private List<string> _deactivationScenePrefixes = new List<string>();
        [SerializeField]
        private bool _activateByDefault;

        private void OnEnable()
        {
            _sceneLoaded.AddListener(OnSceneLoaded);
        }

        private void OnDisable()
        {
            _sceneLoaded.RemoveListener(OnSceneLoaded);
        }

        private void OnSceneLoaded(string sceneName)
        {
            bool shouldActivate = _activateByDefault;

            for (int i = 0; i < _activationScenePrefixes.Count; i++)
            {
                string activatorPrefix = _activationScenePrefixes[i];

                // StartsWith here is case- and culture-sensitive, and an empty prefix matches
                // every scene name.
                if (sceneName.StartsWith(activatorPrefix))
                {
                    shouldActivate = true;
                    break;
                }
            }

            // Deactivation prefixes are checked last and win. With activation prefix Level and
            // deactivation prefix Level_Menu, the scene Level_Menu2 leaves the target inactive.
            for (int i = 0; i < _deactivationScenePrefixes.Count; i++)
            {
                string deactivationPrefix = _deactivationScenePrefixes[i];

                if (sceneName.StartsWith(deactivationPrefix))
                {
                    shouldActivate = false;
                    break;
                }
            }

            // If the target is this component's own object, deactivating it runs OnDisable, which
            // removes the listener so later scene loads are not handled.
            _activationTarget.SetActive(shouldActivate);
        }
    }
}
