/*
 * Picks a texture for one shader property by name from an inspector list. SetPropertyByName finds
 * the first choice with that name and hands its texture to SetTexture, which stores it and calls
 * NotifyPropertyChange. PreparePropertyBlock writes the stored texture under the property ID
 * resolved from the configured name. The default choice is applied again both on enable and on
 * inspector validation.
 */
using System.Collections.Generic;
using Packages.framework.Runtime.Framework.Tools.Materials;
using UnityEngine;

namespace Framework.Tools.Materials
{
    public class CustomMaterialTextureSelector : CustomMaterialPropertySelector
    {
        [System.Serializable]
        public struct MaterialChoice
        {
            public Texture2D Texture;
            public string Name;
        }
        
        [Header("Texture Options")]
        [SerializeField] private string _texturePropertyName = "_MainTex";

        [Header("Texture Selection")]
        [SerializeField] private string _defaultChoice;
        [SerializeField] private List<MaterialChoice> _textureSelection;

        /// <summary>
        /// Resolved from _texturePropertyName in PreparePropertyIDs and 0 before that.
        /// </summary>
        private int _texturePropertyId;
        private Texture2D _currentTexture;

        protected override void PreparePropertyIDs()
        {
            _texturePropertyId = Shader.PropertyToID(_texturePropertyName);
        }

        protected override void OnEnable()
        {
            // The default is chosen before base.OnEnable, so an apply on enable uses that texture;
            // the IDs are prepared first, as choosing it applies it when self-applying.
            PreparePropertyIDs();
            SetPropertyByName(_defaultChoice);
            base.OnEnable();
        }

        protected override void OnValidate()
        {
            // The default is chosen before base.OnValidate, so any editor apply done there sees
            // the default texture.
            SetPropertyByName(_defaultChoice);
            base.OnValidate();
        }

        public override void PreparePropertyBlock(MaterialPropertyBlock block)
        {
            block.SetTexture(_texturePropertyId, _currentTexture);
        }

        public void SetTexture(Texture2D texture)
        {
            _currentTexture = texture;
            NotifyPropertyChange();
        }

        public override void SetPropertyByName(string name)
        {
            // An unknown name keeps the current texture, which is null before any match, and still
            // sends a notification.
            var choice = _currentTexture;
            for (int i = 0; i < _textureSelection.Count; i++)
            {
                if (_textureSelection[i].Name == name)
                {
                    // The first entry with a matching name wins; later entries with the same name
                    // are never used.
                    choice = _textureSelection[i].Texture;
                    break;
                }
            }
            
            SetTexture(choice);
        }
    }
}
