// Stand-in for the Unity engine's Animator: it keeps parameters and the current state per layer;
// Play and CrossFade set the state and normalizedTime grows with time over a placeholder clip
// length. There is no controller asset: no transitions, no state machine behaviours and no
// animation events (blank art).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    public class Animator : Behaviour
    {
        public const float CLIP_LENGTH = 1.0f;

        public float speed { get; set; } = 1f;
        public int layerCount { get { return 1; } }

        [NonSerialized] private Dictionary<int, object> m_params = new Dictionary<int, object>();
        [NonSerialized] private int m_state;
        [NonSerialized] private int m_shortState;
        [NonSerialized] private float m_time;

        public static int StringToHash(string name)
        {
            // FNV-1a: the same number for the same name on every run
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        private static int fullHash(string name) { return StringToHash(name.Contains(".") ? name : "Base Layer." + name); }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }

        public void Play(string stateName, int layer, float normalizedTime = float.NegativeInfinity)
        {
            enter(fullHash(stateName), StringToHash(stateName.Substring(stateName.LastIndexOf('.') + 1)), normalizedTime);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            enter(stateNameHash, stateNameHash, normalizedTime);
        }

        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            Play(stateName, layer, fixedTimeOffset / CLIP_LENGTH);
        }

        private void enter(int full, int shortHash, float normalizedTime)
        {
            bool same = full == m_state || shortHash == m_state;
            m_state = full;
            m_shortState = shortHash;
            if (!float.IsNegativeInfinity(normalizedTime)) m_time = normalizedTime;
            else if (!same) m_time = 0;
        }

        public void Update(float deltaTime) { m_time += deltaTime * speed / CLIP_LENGTH; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { fullPathHash = m_state, normalizedTime = m_time, length = CLIP_LENGTH };
        }

        public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; }
        public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
    }
}
