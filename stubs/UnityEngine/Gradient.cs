// Stand-in for UnityEngine.Gradient, GradientColorKey and GradientAlphaKey (blend mode linear, as Unity documents it).
using System;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;

        public GradientColorKey(Color col, float time)
        {
            color = col;
            this.time = time;
        }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;

        public GradientAlphaKey(float alpha, float time)
        {
            this.alpha = alpha;
            this.time = time;
        }
    }

    [Serializable]
    public class Gradient
    {
        private GradientColorKey[] _colorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        private GradientAlphaKey[] _alphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        /// <summary>
        /// Unity allows at most eight colour keys and eight alpha keys in a gradient; this stub
        /// keeps any number.
        /// </summary>
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            _colorKeys = colorKeys.OrderBy(k => k.time).ToArray();
            _alphaKeys = alphaKeys.OrderBy(k => k.time).ToArray();
        }

        /// <summary>
        /// Colour and alpha are each interpolated linearly between the keys around the time, and held
        /// at the first or last key outside them.
        /// </summary>
        public Color Evaluate(float time)
        {
            var color = Interpolate(_colorKeys.Select(k => (k.time, new Vector4(k.color.r, k.color.g, k.color.b, 1f))).ToArray(), time, Vector4.one);
            var alpha = Interpolate(_alphaKeys.Select(k => (k.time, new Vector4(k.alpha, 0f, 0f, 0f))).ToArray(), time, Vector4.one);
            return new Color(color.x, color.y, color.z, alpha.x);
        }

        private static Vector4 Interpolate((float time, Vector4 value)[] keys, float time, Vector4 none)
        {
            if (keys.Length == 0)
            {
                return none;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                if (time < keys[i].time)
                {
                    float t = (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * t;
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
