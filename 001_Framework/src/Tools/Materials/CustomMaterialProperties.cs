using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Framework.Tools.Materials
{
    // This class either represents a custom material property
    // or it can represent multiple choices (see subclass) of the same property
    // NOTE : When trying to write an extension, remember that this object is responsible for:
    // - Preparing the property IDs
    // - Preparing property block to add overrides upon
    // - Trigger events when something has changed
    // Each material property has a property ID, the matching material (from the rendere) to update, and a numerical index for the sub material(not commonly used).
    public abstract class CustomMaterialProperties : MonoBehaviour
    {
        [Header("Renderer")]
        [SerializeField] private MeshRenderer _renderer;
        [SerializeField] private int _materialIndex;

        [Header("Options")]
        [SerializeField] private bool _selfApply = true;
        [SerializeField] private bool _applyDefaultValuesOnEnable;
        [SerializeField] private bool _applyInEditor;

        public UnityEvent MaterialPropertyChanged;

        protected MaterialPropertyBlock _propertyBlock;

        #region Abstract
        protected abstract void PreparePropertyIDs();
        public abstract void PreparePropertyBlock(MaterialPropertyBlock block);
        #endregion

        /// <summary>
        /// IDs are prepared on every enable before any apply. Defaults are applied only when both
        /// flags are set.
        /// </summary>
        protected virtual void OnEnable()
        {
            PreparePropertyIDs();
            
            if (_applyDefaultValuesOnEnable && _selfApply)
            {
                ApplyProperties();
            }
        }

        /// <summary>
        /// Unity calls this in the editor when inspector values change. It does nothing unless
        /// _applyInEditor is on.
        /// </summary>
        protected virtual void OnValidate()
        {
            if (!_applyInEditor) return;
            
            if (_applyDefaultValuesOnEnable && _selfApply)
            {
                PreparePropertyIDs();
                ApplyProperties();
            }
        }

        /// <summary>
        /// Reads the renderer's existing block first, so overrides other components placed on this
        /// material slot are kept.
        /// </summary>
        private void ApplyProperties()
        {
            // The block is created lazily because OnValidate can run before OnEnable.
            if (_propertyBlock == null)
            {
                _propertyBlock = new MaterialPropertyBlock();
            }

            // Without a renderer nothing is applied, but listeners are still notified.
            if (_renderer == null)
            {
                return;
            }
            
            _renderer.GetPropertyBlock(_propertyBlock, _materialIndex);
            PreparePropertyBlock(_propertyBlock);
            _renderer.SetPropertyBlock(_propertyBlock, _materialIndex);
        }

        protected virtual void NotifyPropertyChange()
        {
            // With _selfApply off, this object only raises the event and leaves another component
            // to call PreparePropertyBlock.
            if (_selfApply)
            {
                ApplyProperties();
            }
            
            MaterialPropertyChanged?.Invoke();
        }
    }
}
