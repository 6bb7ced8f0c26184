// Stand-in for the Unity engine's Animator: it keeps parameters and the current state per layer;
// Play and CrossFade set the state and normalizedTime grows with time over a placeholder clip
// length. The controller assets are missing (blank art); where the host gives an object a
// placeholder RuntimeAnimatorController, the Animator runs it: transitions on parameter
// conditions, the clip's events sent to the object's components by name, the state's
// StateMachineBehaviours entered and exited, and the state that follows at the clip's end.
using System;
using System.Collections.Generic;
using System.Linq;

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
        [NonSerialized] private RuntimeAnimatorController.State m_current;
        [NonSerialized] private float m_eventTime;
        private RuntimeAnimatorController m_controller;

        public RuntimeAnimatorController runtimeAnimatorController { get { return m_controller; } set { m_controller = value; } }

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
            RuntimeAnimatorController.State next = null;
            if (m_controller != null) m_controller.m_states.TryGetValue(shortHash, out next);
            if (!same && m_current != null) foreach (StateMachineBehaviour b in m_current.m_behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            m_state = full;
            m_shortState = shortHash;
            m_current = next;
            if (!float.IsNegativeInfinity(normalizedTime)) m_time = normalizedTime;
            else if (!same) m_time = 0;
            m_eventTime = m_time - 1e-4f;
            if (!same && next != null) foreach (StateMachineBehaviour b in next.m_behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        public void Update(float deltaTime)
        {
            RuntimeAnimatorController.State state = m_current;
            float length = state != null ? state.m_length : CLIP_LENGTH;
            float from = m_eventTime;
            m_time += deltaTime * speed / length;
            m_eventTime = m_time;
            if (state == null) return;
            foreach (RuntimeAnimatorController.Event e in state.m_events)
            {
                // a looping clip raises its events again on each turn
                float t = state.m_next == null ? Mathf.Floor(m_time) + e.m_time : e.m_time;
                if (t > m_time) t -= 1;
                if (t > from && t <= m_time)
                {
                    foreach (MonoBehaviour c in GetComponents<MonoBehaviour>()) Engine.sendEvent(c, e.m_method, e.m_param);
                    if (m_current != state) return;
                }
            }
            foreach (RuntimeAnimatorController.Transition tr in state.m_transitions.Concat(m_controller.m_any))
            {
                if (tr.m_to != m_shortState && (tr.m_exitTime <= 0 || m_time >= tr.m_exitTime) && tr.m_conditions.All(holds))
                {
                    Play(tr.m_name, 0, 0);
                    return;
                }
            }
            if (state.m_next != null && m_time >= 1) Play(state.m_next, 0, 0);
        }

        // a condition as the host writes it: "name" (bool true), "!name", "name>value", "name<value"
        private bool holds(string condition)
        {
            string[] part = condition.Split('>', '<');
            object v;
            m_params.TryGetValue(StringToHash(part[0].TrimStart('!')), out v);
            if (part.Length == 1) return (v is bool && (bool)v) != condition.StartsWith("!");
            float f = v is float ? (float)v : v is int ? (int)v : 0;
            float limit = float.Parse(part[1], System.Globalization.CultureInfo.InvariantCulture);
            return condition.Contains(">") ? f > limit : f < limit;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo { fullPathHash = m_state, normalizedTime = m_time, length = CLIP_LENGTH };
        }

        public void SetBool(string name, bool value) { m_params[StringToHash(name)] = value; }
        public void SetFloat(string name, float value) { m_params[StringToHash(name)] = value; }
        public void SetInteger(string name, int value) { m_params[StringToHash(name)] = value; }
    }
}

namespace UnityEngine
{
    // A placeholder controller, given by the host as data: per state its clip length, the
    // transitions its parameters select, the events its clip raises at a normalized time, its
    // StateMachineBehaviours and the state it goes to at the clip's end (none: the clip loops).
    public class RuntimeAnimatorController : Object
    {
        public class Transition
        {
            public string m_name;
            public int m_to;
            public float m_exitTime;
            public string[] m_conditions;
        }

        public class Event
        {
            public float m_time;
            public string m_method;
            public object m_param;
        }

        public class State
        {
            public float m_length = Animator.CLIP_LENGTH;
            public string m_next;
            public List<Transition> m_transitions = new List<Transition>();
            public List<Event> m_events = new List<Event>();
            public List<StateMachineBehaviour> m_behaviours = new List<StateMachineBehaviour>();
        }

        internal Dictionary<int, State> m_states = new Dictionary<int, State>();
        internal List<Transition> m_any = new List<Transition>();

        public State state(string name)
        {
            int hash = Animator.StringToHash(name);
            if (!m_states.ContainsKey(hash)) m_states[hash] = new State();
            return m_states[hash];
        }

        // a state with its clip's length and the state after its end (null: it loops)
        public RuntimeAnimatorController clip(string name, float length, string next)
        {
            State s = state(name);
            s.m_length = length;
            s.m_next = next;
            return this;
        }

        // a transition from a state ("*": any state) when all conditions hold; "@t" waits for normalized time t
        public RuntimeAnimatorController to(string from, string to, params string[] conditions)
        {
            Transition t = new Transition { m_name = to, m_to = Animator.StringToHash(to) };
            t.m_exitTime = conditions.Where(c => c.StartsWith("@")).Select(c => float.Parse(c.Substring(1), System.Globalization.CultureInfo.InvariantCulture)).FirstOrDefault();
            t.m_conditions = conditions.Where(c => !c.StartsWith("@")).ToArray();
            (from == "*" ? m_any : state(from).m_transitions).Add(t);
            return this;
        }

        public RuntimeAnimatorController on(string name, float time, string method, object param = null)
        {
            state(name).m_events.Add(new Event { m_time = time, m_method = method, m_param = param });
            return this;
        }
    }
}
