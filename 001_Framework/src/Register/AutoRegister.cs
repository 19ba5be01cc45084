/*
 * Keeps its GameObject listed in a Register while enabled, using the assigned Register or else the
 * first one found in the scene.
 */
using UnityEngine;

namespace Framework.Register
{
    [AddComponentMenu("Framework/Register/AutoRegister")]
    public class AutoRegister : MonoBehaviour
    {
        [SerializeField]
        private Register _register;

        private void Awake()
        {
            if (null == _register)
            {
                _register = FindObjectOfType<Register>();
            }
            if (null == _register)
            {
                // Without a Register, the component turns itself off.
                enabled = false;
            }
        }

        private void OnEnable()
        {
            if (null != _register)
            {
                _register.Add(gameObject);
            }
        }

        private void OnDisable()
        {
            if (null != _register)
            {
                _register.Remove(gameObject);
            }
        }
    }
}
