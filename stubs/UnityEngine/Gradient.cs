// Stand-in for UnityEngine.Gradient, GradientColorKey and GradientAlphaKey (Unity's maths, computed as Unity documents it).
using System;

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
        private GradientColorKey[] m_ColorKeys;
        private GradientAlphaKey[] m_AlphaKeys;

        public Gradient()
        {
            m_ColorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
            m_AlphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        }

        public GradientColorKey[] colorKeys
        {
            get { return (GradientColorKey[])m_ColorKeys.Clone(); }
            set { m_ColorKeys = SortedColorKeys(value); }
        }

        public GradientAlphaKey[] alphaKeys
        {
            get { return (GradientAlphaKey[])m_AlphaKeys.Clone(); }
            set { m_AlphaKeys = SortedAlphaKeys(value); }
        }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            m_ColorKeys = SortedColorKeys(colorKeys);
            m_AlphaKeys = SortedAlphaKeys(alphaKeys);
        }

        public Color Evaluate(float time)
        {
            Color color = Color.white;
            int count = m_ColorKeys.Length;
            if (count > 0)
            {
                if (time <= m_ColorKeys[0].time)
                {
                    color = m_ColorKeys[0].color;
                }
                else if (time >= m_ColorKeys[count - 1].time)
                {
                    color = m_ColorKeys[count - 1].color;
                }
                else
                {
                    for (int i = 0; i < count - 1; i++)
                    {
                        GradientColorKey k1 = m_ColorKeys[i + 1];
                        if (time < k1.time)
                        {
                            GradientColorKey k0 = m_ColorKeys[i];
                            color = Color.Lerp(k0.color, k1.color, (time - k0.time) / (k1.time - k0.time));
                            break;
                        }
                    }
                }
            }

            float alpha = 1f;
            count = m_AlphaKeys.Length;
            if (count > 0)
            {
                if (time <= m_AlphaKeys[0].time)
                {
                    alpha = m_AlphaKeys[0].alpha;
                }
                else if (time >= m_AlphaKeys[count - 1].time)
                {
                    alpha = m_AlphaKeys[count - 1].alpha;
                }
                else
                {
                    for (int i = 0; i < count - 1; i++)
                    {
                        GradientAlphaKey k1 = m_AlphaKeys[i + 1];
                        if (time < k1.time)
                        {
                            GradientAlphaKey k0 = m_AlphaKeys[i];
                            alpha = Mathf.Lerp(k0.alpha, k1.alpha, (time - k0.time) / (k1.time - k0.time));
                            break;
                        }
                    }
                }
            }

            color.a = alpha;
            return color;
        }

        private static GradientColorKey[] SortedColorKeys(GradientColorKey[] keys)
        {
            GradientColorKey[] result = keys == null ? Array.Empty<GradientColorKey>() : (GradientColorKey[])keys.Clone();
            // Insertion sort keeps keys with equal times in their given order.
            for (int i = 1; i < result.Length; i++)
            {
                GradientColorKey key = result[i];
                int j = i - 1;
                while (j >= 0 && result[j].time > key.time)
                {
                    result[j + 1] = result[j];
                    j--;
                }
                result[j + 1] = key;
            }
            return result;
        }

        private static GradientAlphaKey[] SortedAlphaKeys(GradientAlphaKey[] keys)
        {
            GradientAlphaKey[] result = keys == null ? Array.Empty<GradientAlphaKey>() : (GradientAlphaKey[])keys.Clone();
            for (int i = 1; i < result.Length; i++)
            {
                GradientAlphaKey key = result[i];
                int j = i - 1;
                while (j >= 0 && result[j].time > key.time)
                {
                    result[j + 1] = result[j];
                    j--;
                }
                result[j + 1] = key;
            }
            return result;
        }
    }
}
