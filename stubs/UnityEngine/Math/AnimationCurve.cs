// Stand-in for Unity's AnimationCurve: sorted keys, evaluated by Hermite interpolation, clamped outside the keys.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Curve;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve() : this(new Keyframe[0])
        {
        }

        public Keyframe[] keys
        {
            get { return (Keyframe[])m_Curve.Clone(); }
            set
            {
                m_Curve = (Keyframe[])(value ?? new Keyframe[0]).Clone();
                Array.Sort(m_Curve, (k1, k2) => k1.time.CompareTo(k2.time));
            }
        }

        public int length { get { return m_Curve.Length; } }

        public Keyframe this[int index] { get { return m_Curve[index]; } }

        public int AddKey(float time, float value)
        {
            // The new key gets zero tangents in this stub, while Unity computes smooth tangents
            // for a key added by time and value.
            return AddKey(new Keyframe(time, value));
        }

        public int AddKey(Keyframe key)
        {
            int index = 0;
            while (index < m_Curve.Length && m_Curve[index].time < key.time)
            {
                index++;
            }
            if (index < m_Curve.Length && m_Curve[index].time == key.time)
            {
                return -1;
            }
            Keyframe[] grown = new Keyframe[m_Curve.Length + 1];
            Array.Copy(m_Curve, 0, grown, 0, index);
            grown[index] = key;
            Array.Copy(m_Curve, index, grown, index + 1, m_Curve.Length - index);
            m_Curve = grown;
            return index;
        }

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Curve;
            if (k == null || k.Length == 0)
            {
                return 0f;
            }
            // Outside the keys the first or last value is always held, because this stub has no
            // preWrapMode or postWrapMode, which Unity applies here.
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            if (time >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            int i = 0;
            while (time >= k[i + 1].time)
            {
                i++;
            }
            Keyframe a = k[i];
            Keyframe b = k[i + 1];
            if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent))
            {
                return a.value;
            }
            float dt = b.time - a.time;
            float t = (time - a.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            return (2f * t3 - 3f * t2 + 1f) * a.value + (t3 - 2f * t2 + t) * a.outTangent * dt
                + (-2f * t3 + 3f * t2) * b.value + (t3 - t2) * b.inTangent * dt;
        }
    }
}
