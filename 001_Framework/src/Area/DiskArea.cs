/*
 * Picks random positions on a flat disk, ring or pie slice around the object, optionally spread
 * vertically by a thickness. RandomizedArea.GetRandomLocation calls GetRandomPointInArea and then
 * applies orientation and ground sticking to the result. OnValidate clamps the inspector values so
 * the internal radius stays below the outer one.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Framework.Area
{
    [AddComponentMenu("Framework/Area/DiskArea")]
    public class DiskArea : RandomizedArea
    {
        [Header("Properties")]
        [FormerlySerializedAs("radius")]
        [SerializeField]
        private float _radius = 2;
        
        [FormerlySerializedAs("internalRadius")]
        [SerializeField]
        private float _internalRadius;
        
        [FormerlySerializedAs("thickness")]
        [SerializeField]
        private float _thickness;
        
        [FormerlySerializedAs("pieAngleRadian")]
        [SerializeField]
        [Range(0.001f, 6.2831855f)]
        private float _pieAngleRadian = 6.2831855f;

        // read-only data accessors
        public float Radius => _radius;
        public float InternalRadius => _internalRadius;
        public float Thickness => _thickness;
        public float PieAngle => _pieAngleRadian;
        
        #region MonoBehaviour
        private void OnValidate()
        {
            if (_thickness < 0)
                _thickness = 0;
            if (_radius < 0.001f)
                _radius = 0.001f;
            // Keeps the ring non-empty: with radius 2 and internal radius 3, the internal radius
            // becomes 1.999.
            if (_internalRadius >= _radius)
                _internalRadius = _radius - 0.001f;
            if (_internalRadius < 0)
                _internalRadius = 0;
        }
        #endregion

        /// <summary>
        ///     Returns a random point within the area.<br/>
        ///     Implementation for Disk Area.
        /// </summary>
        /// <returns>A position in Area Coordinates.</returns>
        public override Vector3 GetRandomPointInArea()
        {
            var dir = Randomizer.Random2dDirection(_pieAngleRadian);
            var range = Randomizer.Range(_internalRadius, _radius);

            // The 2D result is laid into the local XZ plane below, with y as the vertical offset,
            // and TransformPoint then moves it into world space.
            var p2 = dir * range;

            var y = 0f;
            // A thickness of 1 gives y between -0.5 and 0.5; zero keeps the point on the disk
            // plane.
            if (_thickness > 0)
                y = Randomizer.Range(- _thickness / 2, _thickness / 2);
            
            var val = new Vector3(p2.x, y, p2.y);
            return transform.TransformPoint(val);
        }
    }
}
