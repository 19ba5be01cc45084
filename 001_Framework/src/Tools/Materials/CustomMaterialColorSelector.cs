/*
 * Picks a colour for one shader property by name from an inspector list and writes it into a
 * material property block. SetPropertyByName finds the named choice and passes its colour to
 * SetColor, which stores it and calls NotifyPropertyChange. PreparePropertyBlock then writes the
 * stored colour under the property ID that PreparePropertyIDs resolves from the configured
 * property name.
 */
using System.Collections.Generic;
using Packages.framework.Runtime.Framework.Tools.Materials;
using UnityEngine;

namespace Framework.Tools.Materials
{
    public class CustomMaterialColorSelector : CustomMaterialPropertySelector
    {
        [System.Serializable]
        public struct MaterialChoice
        {
            public Color Color;
            public string Name;
        }
        
        [Header("Color Options")]
        [SerializeField] private string _colorPropertyName = "_BaseColor";

        [Header("Color Selection")]
        [SerializeField] private string _defaultChoice;
        [SerializeField] private List<MaterialChoice> _colorSelection;

        /// <summary>
        /// Stays 0 until PreparePropertyIDs runs.
        /// </summary>
        private int _colorPropertyId;
        private Color _currentColor;

        protected override void PreparePropertyIDs()
        {
            _colorPropertyId = Shader.PropertyToID(_colorPropertyName);
        }

        protected override void OnEnable()
        {
            // The default is chosen before base.OnEnable, so an apply on enable already uses that
            // colour; the IDs are prepared first, as choosing it applies it when self-applying.
            PreparePropertyIDs();
            SetPropertyByName(_defaultChoice);
            base.OnEnable();
        }

        public override void PreparePropertyBlock(MaterialPropertyBlock block)
        {
            block.SetColor(_colorPropertyId, _currentColor);
        }

        public void SetColor(Color color)
        {
            _currentColor = color;
            NotifyPropertyChange();
        }

        public override void SetPropertyByName(string name)
        {
            // Falls back to the current colour: with choices {Red, Blue}, the name "Green" keeps
            // the colour as it is but still sends a change notification.
            var choice = _currentColor;
            
            for (int i = 0; i < _colorSelection.Count; i++)
            {
                if (_colorSelection[i].Name == name)
                {
                    choice = _colorSelection[i].Color;
                    // The first entry with a matching name wins.
                    break;
                }
            }
            
            SetColor(choice);
        }
    }
}
