// Stand-in for the Unity engine's Animator: it keeps parameters and the current state per layer;
// Play and CrossFade set the state and normalizedTime grows with time over a placeholder clip
// length. There is no controller asset: no transitions and no animation events (blank art).
// State machine behaviours the host puts on a state (Engine.AddStateBehaviour) are told when
// Play enters or leaves that state.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public int fullPathHash { get; internal set; }
        public int shortNameHash { get; internal set; }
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
        internal Dictionary<int, List<StateMachineBehaviour>> m_behaviours = new Dictionary<int, List<StateMachineBehaviour>>();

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
            int before = m_state;
            bool same = full == m_state || shortHash == m_state;
            if (!same) tell(before, false);
            m_state = full;
            m_shortState = shortHash;
            if (!float.IsNegativeInfinity(normalizedTime)) m_time = normalizedTime;
            else if (!same) m_time = 0;
            if (!same) tell(m_state, true);
        }

        private void tell(int state, bool enter)
        {
            List<StateMachineBehaviour> list;
            if (!m_behaviours.TryGetValue(state, out list)) return;
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in list)
            {
                if (enter) b.OnStateEnter(this, info, 0);
                else b.OnStateExit(this, info, 0);
            }
        }

        public void Update(float deltaTime) { m_time += deltaTime * speed / CLIP_LENGTH; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { fullPathHash = m_state, shortNameHash = m_shortState, normalizedTime = m_time, length = CLIP_LENGTH };
        }

        public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; }
        public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
        public bool GetBool(string name) { object v; return m_params.TryGetValue(StringToHash(name), out v) && (bool)v; }
        public float GetFloat(string name) { object v; return m_params.TryGetValue(StringToHash(name), out v) ? (float)v : 0f; }
        public int GetInteger(string name) { object v; return m_params.TryGetValue(StringToHash(name), out v) ? (int)v : 0; }
    }
}
