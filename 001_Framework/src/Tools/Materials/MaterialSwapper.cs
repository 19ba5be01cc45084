/*
 * Puts a material chosen by option name into one material slot of a renderer. SetOption records
 * the name and applies the first option whose name matches; an unknown name changes nothing.
 * ApplyOption copies the renderer's material array, replaces the entry at the configured index and
 * assigns the array back, on either the shared or the per-renderer materials.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Framework.Tools.Materials
{
    public class MaterialSwapper : MonoBehaviour
    {
        [System.Serializable]
        public struct MaterialOption
        {
            public string OptionName;
            public Material TargetMaterial;
        }

        [SerializeField] private Renderer _renderer;
        [SerializeField] private List<MaterialOption> _options;
        
        [Header("Choice")]
        [SerializeField] private string _defaultOption = string.Empty;

        [Header("Settings")]
        [SerializeField] private bool _applyOnEnable;
        [SerializeField] private int _materialIndex;
        /// <summary>
        /// True edits sharedMaterials; false goes through materials, which gives this renderer its
        /// own material instances.
        /// </summary>
        [SerializeField] private bool _changeSharedMaterial;
        
        private string _currentOption = string.Empty;

        private void OnEnable()
        {
            if (_applyOnEnable)
            {
                SetOption(_defaultOption);
            }
        }

        public void SetOption(string option)
        {
            // Stored even when no option matches.
            _currentOption = option;

            for (int i = 0; i < _options.Count; i++)
            {
                if (_options[i].OptionName == _currentOption)
                {
                    ApplyOption(_options[i]);
                    return;
                }
            }
        }

        private void ApplyOption(MaterialOption option)
        {
            if (_renderer == null) return;

            if (_changeSharedMaterial)
            {
                // The getter returns a copy, so the array must be assigned back for the change to
                // apply; _materialIndex must be within the slot count.
                var shared = _renderer.sharedMaterials;
                shared[_materialIndex] = option.TargetMaterial;
                _renderer.sharedMaterials = shared;
            }
            else
            {
                var materials = _renderer.materials;
                materials[_materialIndex] = option.TargetMaterial;
                _renderer.materials = materials;
            }
        }
    }
}
