/*
 * Drives one or more shader colour properties from a named gradient. SetPropertyByName stores the
 * selection, resets the timer and applies the gradient's start colour. Update then advances the
 * timer each frame. When the chosen entry has a positive duration, it samples the gradient at
 * elapsed time divided by duration and wraps to the start once the duration is passed, so the
 * colour loops. Every colour change goes through SetColor, and PreparePropertyBlock writes that
 * one colour to every configured property ID.
 */
using System.Collections.Generic;
using Packages.framework.Runtime.Framework.Tools.Materials;
using UnityEngine;

namespace Framework.Tools.Materials
{
    public class CustomMaterialGradientSelector : CustomMaterialPropertySelector
    {
        [System.Serializable]
        public struct MaterialChoice
        {
            public Gradient Gradient;
            public string Name;
            public float GradientDuration;
        }

        [Header("Color Options")]
        [SerializeField] private string[] _colorPropertiesNames;

        [Header("Color Selection")]
        [SerializeField] private string _defaultChoice;
        [SerializeField] private List<MaterialChoice> _colorSelection;

        /// <summary>
        /// Empty until a name is chosen; Update does nothing while it is empty.
        /// </summary>
        private string _currentSelection = string.Empty;
        /// <summary>
        /// Seconds since the selection was made or the cycle last wrapped.
        /// </summary>
        private float _timeSinceLastChange = 0f;
        
        private int[] _colorPropertyIds;
        private Color _currentColor;

        protected override void PreparePropertyIDs()
        {
            _colorPropertyIds = new int[_colorPropertiesNames.Length];
            for (int i = 0; i < _colorPropertiesNames.Length; i++)
            {
                _colorPropertyIds[i] = Shader.PropertyToID(_colorPropertiesNames[i]);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetPropertyByName(_defaultChoice);
        }

        private void Update()
        {
            if (!string.IsNullOrEmpty(_currentSelection))
            {
                _timeSinceLastChange += Time.deltaTime;
                
                for (int i = 0; i < _colorSelection.Count; i++)
                {
                    if (_colorSelection[i].Name == _currentSelection)
                    {
                        // A duration of zero or less keeps a fixed colour and also avoids dividing
                        // by zero below.
                        if (_colorSelection[i].GradientDuration <= 0f) return;
                        // Example: with duration 2, an elapsed time of 2.1 resets to 0 and the
                        // sample is taken at 0. At exactly 2.0 nothing resets and the sample is
                        // taken at 1.
                        if (_timeSinceLastChange > _colorSelection[i].GradientDuration)
                        {
                            _timeSinceLastChange = 0f;
                        }

                        var percentage = _timeSinceLastChange / _colorSelection[i].GradientDuration;
                        SetColor(_colorSelection[i].Gradient.Evaluate(percentage));
                        
                        break;
                    }
                }
            }
        }

        public override void PreparePropertyBlock(MaterialPropertyBlock block)
        {
            // Before PreparePropertyIDs has run there are no IDs, so nothing is written.
            if (_colorPropertyIds == null) return;

            for (int i = 0; i < _colorPropertyIds.Length; i++)
            {
                block.SetColor(_colorPropertyIds[i], _currentColor);
            }
        }

        public void SetColor(Color color)
        {
            _currentColor = color;
            NotifyPropertyChange();
        }

        public override void SetPropertyByName(string choice)
        {
            _currentSelection = choice;
            _timeSinceLastChange = 0f;
            
            // An unknown name keeps the current colour, and Update finds no matching entry either,
            // so the colour stays fixed.
            var matchingChoice = _currentColor;
            
            for (int i = 0; i < _colorSelection.Count; i++)
            {
                if (_colorSelection[i].Name == choice)
                {
                    // Same colour that Update produces at elapsed time 0.
                    matchingChoice = _colorSelection[i].Gradient.Evaluate(0f);
                    break;
                }
            }
            
            SetColor(matchingChoice);
        }
    }
}
