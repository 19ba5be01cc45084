/*
 * Serializable per-clip data for the text switcher: the color, font size and text a clip applies,
 * exposed read-only for the mixer.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Framework.Timeline.TextSwitcher
{
        [Serializable]
        public class TextMeshProSwitcherBehaviour : PlayableBehaviour
        {
                [SerializeField] private Color _color = Color.white;
                /// <summary>
                /// The defaults are white and size 14.
                /// </summary>
                [SerializeField] private float _fontSize = 14;
                [SerializeField] private string _text;

                public Color Color => _color;
                public float FontSize => _fontSize;
                public string Text => _text;
        }
}
