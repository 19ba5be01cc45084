// Stand-in for UnityEngine.AnimationCurve and Keyframe (Unity's maths, computed as Unity documents it).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        private float m_Time;
        private float m_Value;
        private float m_InTangent;
        private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = inTangent;
            m_OutTangent = outTangent;
        }

        public float time { get { return m_Time; } set { m_Time = value; } }
        public float value { get { return m_Value; } set { m_Value = value; } }
        public float inTangent { get { return m_InTangent; } set { m_InTangent = value; } }
        public float outTangent { get { return m_OutTangent; } set { m_OutTangent = value; } }
    }

    [Serializable]
    public class AnimationCurve
    {
        private Keyframe[] m_Keys;

        public AnimationCurve()
        {
            m_Keys = Array.Empty<Keyframe>();
        }

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Keys = Sorted(keys);
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Keys.Clone(); }
            set { m_Keys = Sorted(value); }
        }

        public int length { get { return m_Keys.Length; } }

        public Keyframe this[int index] { get { return m_Keys[index]; } }

        public float Evaluate(float time)
        {
            int count = m_Keys.Length;
            if (count == 0)
                return 0f;
            if (time <= m_Keys[0].time)
                return m_Keys[0].value;
            if (time >= m_Keys[count - 1].time)
                return m_Keys[count - 1].value;

            int i = 0;
            while (time >= m_Keys[i + 1].time)
                i++;
            Keyframe k0 = m_Keys[i];
            Keyframe k1 = m_Keys[i + 1];
            float m0 = k0.outTangent;
            float m1 = k1.inTangent;
            // An infinite tangent means a stepped (constant) segment.
            if (float.IsInfinity(m0) || float.IsInfinity(m1))
                return k0.value;

            float dt = k1.time - k0.time;
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            float slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, slope, slope),
                new Keyframe(timeEnd, valueEnd, slope, slope));
        }

        private int InsertIndex(float time)
        {
            int index = 0;
            while (index < m_Keys.Length && m_Keys[index].time < time)
                index++;
            if (index < m_Keys.Length && m_Keys[index].time == time)
                return -1;
            return index;
        }

        private int Insert(int index, Keyframe key)
        {
            Keyframe[] result = new Keyframe[m_Keys.Length + 1];
            Array.Copy(m_Keys, 0, result, 0, index);
            result[index] = key;
            Array.Copy(m_Keys, index, result, index + 1, m_Keys.Length - index);
            m_Keys = result;
            return index;
        }

        private static Keyframe[] Sorted(Keyframe[] keys)
        {
            Keyframe[] result = keys == null ? Array.Empty<Keyframe>() : (Keyframe[])keys.Clone();
            // Insertion sort keeps keys with equal times in their given order.
            for (int i = 1; i < result.Length; i++)
            {
                Keyframe key = result[i];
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
