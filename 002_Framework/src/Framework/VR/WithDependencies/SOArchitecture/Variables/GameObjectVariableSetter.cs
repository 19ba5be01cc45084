/*
 * Writes _referencedGameobject into a shared GameObjectVariable asset so that other components can
 * read it from the asset. Both flags default to off, so nothing is written unless one of them is
 * set.
 */
using ScriptableObjectArchitecture;
using UnityEngine;

namespace Framework.VR.WithDependencies.SOArchitecture.Variables
{
    /// <summary>
    /// Sets a gameobject variable to a specific reference on start or when enabled
    /// </summary>
    public class GameObjectVariableSetter : MonoBehaviour
    {
        [SerializeField]
        private GameObjectVariable _gameobjectVariable = null;
        [SerializeField]
        private GameObject _referencedGameobject = null;
        [SerializeField]
        private bool _setOnStart = false;
        [SerializeField]
        private bool _setOnEnable = false;

        private void Start()
        {
            if (_setOnStart)
            {
                SetReference();
            }
        }

        private void OnEnable()
        {
            if (_setOnEnable)
            {
                SetReference();
            }
        }

        private void SetReference()
        {
            // _gameobjectVariable must be assigned. A null _referencedGameobject is written as it
            // is and clears the variable.
            _gameobjectVariable.Value = _referencedGameobject;
        }
    }
}
