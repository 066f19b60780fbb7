// Stand-in for Unity's AudioSource and AudioClip: nothing is heard; the source records what plays and for how long (unscaled time).
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        // A placeholder clip lasts one second unless a view says otherwise.
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        // Stand-in: the clip last given to Play or PlayOneShot.
        [NonSerialized] public AudioClip lastPlayed;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private float m_EndTime;

        // A non-looping clip plays for clip.length unscaled seconds, as sound ignores Time.timeScale.
        public bool isPlaying
        {
            get { return m_Playing && clip != null && (loop || Time.unscaledTime < m_EndTime); }
        }

        public void Play()
        {
            m_Playing = clip != null;
            if (!m_Playing)
                return;
            lastPlayed = clip;
            m_EndTime = Time.unscaledTime + clip.length;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
                lastPlayed = clip;
        }

        public void Stop()
        {
            m_Playing = false;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        // Unity stops a source whose component or object is disabled.
        private void OnDisable()
        {
            Stop();
        }
    }
}
