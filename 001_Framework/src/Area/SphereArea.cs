/*
 * Picks random positions in a sphere or a hollow shell around the object. A direction from
 * Randomizer.Random3dDirection is scaled by a distance drawn between the internal and outer
 * radius, then moved to world space by the transform. OnValidate clamps the radii so the shell
 * keeps a positive width.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Framework.Area
{
    [AddComponentMenu("Framework/Area/SphereArea")]
    public class SphereArea : RandomizedArea
    {
        [Header("Properties")]
        [FormerlySerializedAs("radius")]
        [SerializeField]
        private float _radius = 2;
        
        [FormerlySerializedAs("internalRadius")]
        [SerializeField]
        private float _internalRadius;

        // read-only data accessors
        public float Radius => _radius;
        public float InternalRadius => _internalRadius;
        
        private void OnValidate()
        {
            if (_radius < 0.001f)
                _radius = 0.001f;
            
            // With radius 2 and internal radius 2.5, the internal radius becomes 1.999.
            if (_internalRadius >= _radius)
                _internalRadius = _radius - 0.001f;
            
            // A negative internal radius typed in the inspector is reset to zero, giving a solid
            // sphere.
            if (_internalRadius < 0)
                _internalRadius = 0;
        }

        /// <summary>
        ///     Returns a random point within the area.<br/>
        ///     Implementation for Sphere Area.
        /// </summary>
        /// <returns>A position in Area Coordinates.</returns>
        public override Vector3 GetRandomPointInArea()
        {
            var dir = Randomizer.Random3dDirection();
            var range = Randomizer.Range(_internalRadius, _radius);

            var val = dir * range;
            return transform.TransformPoint(val);
        }
    }
}
