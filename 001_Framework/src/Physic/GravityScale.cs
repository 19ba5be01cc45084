using UnityEngine;

namespace Framework.Physic
{
    /// <summary>
    /// Replaces built-in gravity with Physics.gravity times a scale. Example: scale 0.5 with
    /// gravity -9.81 gives -4.905 m/s².
    /// </summary>
    public class GravityScale : MonoBehaviour
    {
        [SerializeField]
        private float _gravityScale = 1f;
        private float _originalGravityScale;
        [SerializeField]
        private Rigidbody _rigidbody;

        private void Awake()
        {
            if (null == _rigidbody)
            {
                _rigidbody = GetComponent<Rigidbody>();
            }
            // Built-in gravity is turned off so it isn't applied twice alongside the force below.
            _rigidbody.useGravity = false;
            // The inspector value is stored so ResetGravityScale can return to it after runtime
            // changes.
            _originalGravityScale = _gravityScale;
        }

        private void FixedUpdate()
        {
            var gravity = Physics.gravity * _gravityScale;
            // Acceleration mode makes the result independent of the body's mass.
            _rigidbody.AddForce(gravity, ForceMode.Acceleration);
        }

        public void ChangeGravityScale(float newGravityScale)
        {
            _gravityScale = newGravityScale;
        }

        public void ResetGravityScale()
        {
            _gravityScale = _originalGravityScale;
        }
    }
}
