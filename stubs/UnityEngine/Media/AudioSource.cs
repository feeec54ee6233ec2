// Stand-in for UnityEngine's AudioSource (play state timed on unscaled time; a played clip prints "[sound] <name>").
namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;

        [SerializeField]
        private bool m_Loop;

        [SerializeField]
        private float m_Volume = 1f;

        [SerializeField]
        private bool m_PlayOnAwake = true;

        // Playback of the clip, started at m_StartAt unscaled time.
        [SerializeField]
        private bool m_Playing;

        [SerializeField]
        private float m_StartAt;

        // Unscaled time when the last one-shot still sounding ends.
        [SerializeField]
        private float m_OneShotsEndAt = float.NegativeInfinity;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        /// <summary>Play the clip whenever the source becomes active and enabled.</summary>
        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        /// <summary>
        /// True while the clip plays (for its length, for ever when looping)
        /// or a one-shot still sounds; Stop ends both.
        /// </summary>
        public bool isPlaying
        {
            get { return ClipPlaying() || Time.unscaledTime < m_OneShotsEndAt; }
        }

        /// <summary>Starts the clip from the beginning.</summary>
        public void Play()
        {
            StartClip();
        }

        public void Stop()
        {
            m_Playing = false;
            m_OneShotsEndAt = float.NegativeInfinity;
        }

        /// <summary>Plays clip over whatever the source plays; isPlaying stays true for its length.</summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Headless.Log("[sound] " + clip.name);
            m_OneShotsEndAt = Mathf.Max(m_OneShotsEndAt, Time.unscaledTime + clip.length);
        }

        private void StartClip()
        {
            if (m_Clip == null)
            {
                m_Playing = false;
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_Playing = true;
            m_StartAt = Time.unscaledTime;
            Headless.Log("[sound] " + m_Clip.name);
        }

        private bool ClipPlaying()
        {
            if (!m_Playing || m_Clip == null)
                return false;
            return m_Loop || Time.unscaledTime - m_StartAt < m_Clip.length;
        }

        // Engine-called, as in Unity: a source plays on enable when playOnAwake is set, and stops on disable.
        private void OnEnable()
        {
            if (m_PlayOnAwake && m_Clip != null)
                Play();
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
