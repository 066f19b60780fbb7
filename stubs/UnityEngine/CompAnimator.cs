// Stand-in for Unity's Animator: no controller asset; views add named states with a length and events, and time advances them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    // Stand-in for an animation event: at `time` seconds into the state, SendMessage(functionName[, argument]).
    [Serializable]
    public struct AnimatorEvent
    {
        public float time;
        public string functionName;
        public string argument;

        public AnimatorEvent(float time, string functionName, string argument = null)
        {
            this.time = time;
            this.functionName = functionName;
            this.argument = argument;
        }
    }

    // Stand-in for an animator state and its clip.
    [Serializable]
    public class AnimatorState
    {
        public string name;
        public float length;
        public bool loop;
        public AnimatorEvent[] events;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        // Stand-in: the states a view added; the first one is the default state.
        public List<AnimatorState> states = new List<AnimatorState>();

        [NonSerialized] private string m_StateName;
        [NonSerialized] private AnimatorState m_State;
        [NonSerialized] private float m_Time;
        [NonSerialized] private int m_Fired;
        [NonSerialized] private int m_Plays;
        [NonSerialized] private bool m_Running;
        [NonSerialized] private bool m_PlayedWhileStopped;
        [NonSerialized] private Dictionary<string, object> m_Parameters = new Dictionary<string, object>();

        // Stand-in builder: adds a state; events fire once per pass, in time order.
        public void AddState(string name, float length, bool loop = false, params AnimatorEvent[] events)
        {
            AnimatorEvent[] sorted = (AnimatorEvent[])events.Clone();
            Array.Sort(sorted, (a, b) => a.time.CompareTo(b.time));
            states.Add(new AnimatorState { name = name, length = length, loop = loop, events = sorted });
            if (m_Running && m_StateName == null)
                Play(name);
        }

        public void Play(string stateName)
        {
            m_StateName = stateName;
            m_State = states.Find(s => s.name == stateName);
            m_Time = 0f;
            m_Fired = 0;
            m_Plays++;
            if (!m_Running)
                m_PlayedWhileStopped = true;
        }

        public void SetBool(string name, bool value)
        {
            m_Parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object value;
            return m_Parameters.TryGetValue(name, out value) && value is bool && (bool)value;
        }

        // Becoming enabled or active starts the default state, unless Play came first.
        private void OnEnable()
        {
            m_Running = true;
            if (!m_PlayedWhileStopped && states.Count > 0)
                Play(states[0].name);
            m_PlayedWhileStopped = false;
        }

        private void OnDisable()
        {
            m_Running = false;
            m_PlayedWhileStopped = false;
        }

        private void Update()
        {
            if (m_State == null)
                return;
            m_Time += Time.deltaTime * speed;
            int plays = m_Plays;
            AnimatorState state = m_State;
            while (true)
            {
                bool wraps = state.loop && state.length > 0f && m_Time >= state.length;
                if (!state.loop && m_Time > state.length)
                    m_Time = state.length;
                float until = wraps ? state.length : m_Time;
                while (m_Fired < state.events.Length && state.events[m_Fired].time <= until)
                {
                    AnimatorEvent e = state.events[m_Fired++];
                    if (e.argument != null)
                        gameObject.SendMessage(e.functionName, e.argument);
                    else
                        gameObject.SendMessage(e.functionName);
                    if (plays != m_Plays || !m_Running)
                        return;
                }
                if (!wraps)
                    return;
                m_Time -= state.length;
                m_Fired = 0;
            }
        }
    }
}
