/*
 * Animates one float property on a material along an AnimationCurve, once per enable. Awake
 * resolves the property ID and writes the starting value. Each enable restarts the elapsed time.
 * Update samples the curve at the elapsed time until it reaches the curve's last key, then clamps
 * the time, writes the final value and disables itself.
 */
using UnityEngine;

namespace Framework.Tools.Materials
{
    public class MaterialFloatPropertyAnimator : MonoBehaviour
    {
        [Header("Material")]
        [SerializeField] private Material _targetMaterial;
        [SerializeField] private string _materialPropertyName;
        [SerializeField] private float _materialPropertyValue;
        [Header("Transition")]
        [SerializeField] private AnimationCurve _propertyAnimationCurve = AnimationCurve.Linear(0, 0, 1, 1);
        
        private int _materialPropertyID;

        private float _materialPropertyCurrentValue;
        private float _ellapsedTime = 0f;

        private void Awake()
        {
            _materialPropertyID = Shader.PropertyToID(_materialPropertyName);
            _materialPropertyCurrentValue = _materialPropertyValue;
            // Writes to the Material object itself, so every renderer using that material shows
            // the change.
            _targetMaterial.SetFloat(_materialPropertyID, _materialPropertyCurrentValue);
        }

        private void OnEnable()
        {
            _ellapsedTime = 0f;
        }

        private void Update()
        {
            _ellapsedTime += Time.deltaTime;
            // The last key's time is the end of the animation. Example: keys at 0 and 1.5 stop the
            // animation once the elapsed time reaches 1.5.
            if (_ellapsedTime >= _propertyAnimationCurve.keys[_propertyAnimationCurve.length - 1].time)
            {
                _ellapsedTime = AnimationCurveUtilities.ClampToAnimationCurveTime(_propertyAnimationCurve, _ellapsedTime);
                // Disabling stops later Updates, but the clamped final value below is still
                // written this frame.
                enabled = false;
            }

            _materialPropertyCurrentValue = _propertyAnimationCurve.Evaluate(_ellapsedTime);
            _targetMaterial.SetFloat(_materialPropertyID, _materialPropertyCurrentValue);
        }
    }
}
