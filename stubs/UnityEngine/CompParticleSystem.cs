// Stand-in for Unity's ParticleSystem: no particles; it keeps its settings and whether it is playing (scaled time).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Unity's defaults for a new system.
        private float m_Duration = 5f;
        private bool m_Loop = true;
        private float m_StartLifetime = 5f;
        private bool m_EmissionEnabled = true;

        [NonSerialized] private bool m_Running;
        [NonSerialized] private bool m_Paused;
        [NonSerialized] private float m_Elapsed;
        [NonSerialized] private float m_RunStart;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }

        private float Elapsed { get { return m_Elapsed + (m_Running ? Time.time - m_RunStart : 0f); } }

        // A non-looping system stops after duration + startLifetime, when its last particle dies.
        public bool isPlaying { get { return m_Running && (m_Loop || Elapsed < m_Duration + m_StartLifetime); } }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                if (ps.isPlaying)
                    continue;
                if (!ps.m_Paused)
                    ps.m_Elapsed = 0f;
                ps.m_Running = true;
                ps.m_Paused = false;
                ps.m_RunStart = Time.time;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                ps.m_Running = false;
                ps.m_Paused = false;
                ps.m_Elapsed = 0f;
            }
        }

        // Fast-forwards by t seconds and leaves the system paused, as Unity does.
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem ps in Family(withChildren))
            {
                ps.m_Elapsed = (restart ? 0f : ps.Elapsed) + t;
                ps.m_Running = false;
                ps.m_Paused = true;
            }
        }

        private IEnumerable<ParticleSystem> Family(bool withChildren)
        {
            yield return this;
            if (!withChildren)
                yield break;
            foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>())
            {
                if (!ReferenceEquals(ps, this))
                    yield return ps;
            }
        }

        /// <summary>
        /// Keeps only a constant; Unity's MinMaxCurve also has curve and
        /// random-between-two-constants modes, which this stub cannot hold.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant;

            public MinMaxCurve(float constant)
            {
                this.constant = constant;
            }

            public static implicit operator MinMaxCurve(float constant)
            {
                return new MinMaxCurve(constant);
            }
        }

        // Writes through to its system, as Unity's module structs do.
        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system)
            {
                m_System = system;
            }

            public float duration { get { return m_System.m_Duration; } set { m_System.m_Duration = value; } }
            public bool loop { get { return m_System.m_Loop; } set { m_System.m_Loop = value; } }
            public MinMaxCurve startLifetime
            {
                get { return new MinMaxCurve(m_System.m_StartLifetime); }
                set { m_System.m_StartLifetime = value.constant; }
            }
        }

        public struct EmissionModule
        {
            private readonly ParticleSystem m_System;

            internal EmissionModule(ParticleSystem system)
            {
                m_System = system;
            }

            public bool enabled { get { return m_System.m_EmissionEnabled; } set { m_System.m_EmissionEnabled = value; } }
        }
    }
}
