/*
 * Wraps one System.Random with helpers for ranges, directions and rotations; every helper draws
 * from that generator, so two instances with the same seed and the same call order yield the same
 * values.
 */
using System;
using UnityEngine;

namespace Framework.Tools
{

    public class Randomizer
    {
        #region Fields

        private readonly System.Random _random;

        #endregion Fields

        #region Constructors

        public Randomizer() : this((int)DateTime.Now.Ticks)
        {
        }

        public Randomizer(int seed)
        {
            _random = new System.Random(seed);
        }

        #endregion Constructors

        #region Methods

        public Vector2 Random2dDirection(float maxAngle = Mathf.PI * 2)
        {
            float angle = Range(0f, maxAngle);
            // Angle 0 gives (0, 1) and angles turn from +y toward +x; maxAngle = PI / 2 keeps
            // results in that quadrant.
            return new Vector2(Mathf.Sin(angle), Mathf.Cos(angle));
        }

        public Vector3 Random3dDirection()
        {
            float x = Range(-1f, 1f);
            float y = Range(-1f, 1f);
            float z = Range(-1f, 1f);

            var dir = new Vector3(x, y, z);
            dir.Normalize();
            return dir;
        }

        public int Range(int minInclusive, int maxExclusive)
        {
            return _random.Next(minInclusive, maxExclusive);
        }

        public float Range(float minInclusive, float maxInclusive)
        {
            // NextDouble lies in [0, 1), so results run from min up to, but short of, max, apart
            // from float rounding.
            return minInclusive + (float)_random.NextDouble() * (maxInclusive - minInclusive);
        }

        public Quaternion Rotation()
        {
            var x = Range(0f, 360f);
            var y = Range(0f, 360f);
            var z = Range(0f, 360f);

            return Quaternion.Euler(x, y, z);
        }
        #endregion Methods
    }
}
