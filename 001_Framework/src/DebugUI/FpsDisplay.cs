/*
 * Rewrites the TMP_Text on the same object every frame with frame time and rate, taken from a
 * smoothed unscaled frame delta.
 */
using UnityEngine;

using TMPro;

namespace Framework.DebugUI
{
    [RequireComponent(typeof(TMP_Text))]
    public class FpsDisplay : MonoBehaviour
    {
        private TMP_Text _text;
 
        private float _deltaTime;
 
        private void Awake()
        {
            _text = GetComponent<TMP_Text>();
        }
 
        private void Update()
        {
            // Exponential average with weight 0.1: steady 20 ms frames settle near 0.02 s, shown
            // as "20.0 ms (50 fps)". It starts from 0, so the first readings show a higher fps
            // until it settles.
            _deltaTime += (Time.unscaledDeltaTime - _deltaTime) * 0.1f;
 
            float msec = _deltaTime * 1000.0f;
            float fps = 1.0f / _deltaTime;

            _text.SetText($"{msec:0.0} ms ({fps:0.} fps)");
        }
    }
}
