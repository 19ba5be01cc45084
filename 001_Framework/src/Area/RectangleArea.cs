/*
 * Picks random positions inside a width-by-length rectangle centred on the object, with an
 * optional vertical thickness. Without a density texture, X and Z are drawn uniformly. With one,
 * each texel's chosen channel, passed through the density curve, becomes a weight. The weights are
 * summed once and cached in _totalDensityForTexture. A random value up to that total is then
 * drawn, and a scan finds the first texel whose running sum passes it. Start, OnValidate and both
 * setters reset the cache to -1, so it is recomputed on the next request.
 */
using Framework.Tools;
using UnityEngine;

namespace Framework.Area
{
    [AddComponentMenu("Framework/Area/RectangleArea")]
    public class RectangleArea : RandomizedArea
    {
        private enum Channel
        {
            r, g, b, a
        }
        
        [Header("Properties")]
        [SerializeField]
        private float _width = 5;
        [SerializeField]
        private float _length = 5;
        [SerializeField]
        private float _thickness;
        
        [Header("Spawn Density")]
        [SerializeField]
        private Texture2D _densityTexture;
        [SerializeField]
        private Channel _channel;
        [SerializeField]
        private AnimationCurve _densityModificationCurve;

        [SerializeField] private bool _debugDisplayAsImage;

        /// <summary>
        /// A negative value means the weight sum is stale, and GetRandomXY recomputes it before
        /// sampling.
        /// </summary>
        private float _totalDensityForTexture = -1.0f;

        // read-only data accessors
        public float Width => _width;
        public float Length => _length;
        public float Thickness => _thickness;
        
        #region MonoBehaviour
        private void Start()
        {
            // Don't trust value serialized if stuff changes in editor.
            _totalDensityForTexture = -1.0f;

            UpdateDebugDisplayAsImage();
        }

        private void UpdateDebugDisplayAsImage()
        {
        }

        private void OnValidate()
        {
            if (_thickness < 0)
                _thickness = 0;
            if (_width < 0.001f)
                _width = 0.001f;
            if (_length < 0.001f)
                _length = 0.001f;

            _totalDensityForTexture = -1.0f;

            UpdateDebugDisplayAsImage();
        }
        #endregion

        /// <summary>
        ///     Returns a random point within the area.<br/>
        ///     Implementation for Rectangle Area.
        /// </summary>
        /// <returns>A position in Area Coordinates.</returns>
        public override Vector3 GetRandomPointInArea()
        {
            var coordinates = GetRandomXY(_width, _length);

            // Shifts from the 0..width range to a centred one: with width 5, x 4 becomes 1.5.
            var x = coordinates.x - _width / 2;
            var z = coordinates.y - _length / 2;
            
            
            var y = 0f;
            if (_thickness > 0)
                y = Randomizer.Range(- _thickness / 2, _thickness / 2);

            var val = new Vector3(x, y, z);
            return transform.TransformPoint(val);
        }
        
        public void SetDensityTexture(Texture2D newDensityTexture)
        {
            _densityTexture = newDensityTexture;
            _totalDensityForTexture = -1.0f;
            
            UpdateDebugDisplayAsImage();
        }

        public void SetDensityModificationCurve(AnimationCurve newDensityModificationCurve)
        {
            _densityModificationCurve = newDensityModificationCurve;

            _totalDensityForTexture = -1.0f;

            UpdateDebugDisplayAsImage();
        }

        private Vector2 GetRandomXY(float width, float length)
        {
            if (_densityTexture == null)
            {
                var x = Randomizer.Range(0f, width);
                var z = Randomizer.Range(0f, length);
                
                return new Vector2(x, z);
            }

            var originalTexture = _densityTexture;
            // GetPixel needs a readable texture, so an unreadable one is swapped for the copy
            // returned by Tools.Texture.DuplicateAsWritabelReadable.
            if (!_densityTexture.isReadable)
            {
                Debug.Log($"[RectangleArea] the densityTexture <{_densityTexture.name}> should be marked readable.");
                _densityTexture = Tools.Texture.DuplicateAsWritabelReadable(_densityTexture);
            }

            if (_totalDensityForTexture < 0)
            {
                RecalculateTotalDensityForTexture();
            }
            
            // Now find a random texel where this is before.
            var randomizedDensityValue = Randomizer.Range(0f, _totalDensityForTexture);

            // Example: texel weights 1, 0, 3 give a total of 4. A draw of 2.5 is first passed when
            // the running sum reaches 4, which picks the third texel. The texel index is later
            // scaled to metres, so texel 32 of a 64-wide texture on a 5 m wide area gives x 2.5.
            var coords = GetPixelCoordinatesFromDensity(randomizedDensityValue);

            // Back to original Texture
            if (!Application.isPlaying)
            {
                // Outside play mode, the copy is destroyed and the original reference is restored.
                // In play mode, the copy stays assigned and is reused.
                if (_densityTexture != originalTexture)
                    DestroyImmediate(_densityTexture);
                _densityTexture = originalTexture;
            }
            
            // That's a coordinate in the texel space. Convert it to metrics relatively to the width and length of the area.
            return new Vector2(coords.x * width / _densityTexture.width, coords.y * length / _densityTexture.height);
        }

        private void RecalculateTotalDensityForTexture()
        {
            _totalDensityForTexture = 0.0f;
            // Visits texels row by row in the same order as GetPixelCoordinatesFromDensity, so
            // this total equals the sum that scan reaches at its last texel.
            for (var y = 0; y < _densityTexture.height; y++)
            {
                for (var x = 0; x < _densityTexture.width; x++)
                {
                    var color = _densityTexture.GetPixel(x, y);
                    // Reads the r, g, b or a field of the Color by reflection, matching the enum
                    // member name; the curve then remaps that value into the texel's weight.
                    var value = (float)color.GetType().GetField(_channel.ToString()).GetValue(color);
                    value = _densityModificationCurve.Evaluate(value);
                    _totalDensityForTexture += value;
                }
            }
        }

        private Vector2 GetPixelCoordinatesFromDensity(float randomizedDensityValue)
        {
            var densityIntegral = 0f;
            for (var y = 0; y < _densityTexture.height; y++)
            {
                for (var x = 0; x < _densityTexture.width; x++)
                {
                    var color = _densityTexture.GetPixel(x, y);
                    var value = (float)color.GetType().GetField(_channel.ToString()).GetValue(color);

                    densityIntegral += _densityModificationCurve.Evaluate(value);

                    // The accumulated density passed the random value: this is the texel.
                    if (densityIntegral > randomizedDensityValue)
                    {
                        return new Vector2(x, y);
                    }
                }
            }

            // Reached when no running sum exceeds the draw, such as with an all-zero weight
            // texture; texel (0, 0) is then used.
            return Vector2.zero;
        }
    }
}
