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

        // Playback of the clip: started (possibly scheduled ahead by PlayDelayed) at m_StartAt unscaled
        // time, or paused m_PausedTime seconds in.
        [SerializeField]
        private bool m_Playing;

        [SerializeField]
        private bool m_Paused;

        [SerializeField]
        private float m_StartAt;

        [SerializeField]
        private float m_PausedTime;

        // Unscaled time when the last one-shot still sounding ends.
        [SerializeField]
        private float m_OneShotsEndAt = float.NegativeInfinity;

        // A PlayDelayed clip not yet started: printed by Update once its start time has come.
        [SerializeField]
        private bool m_DelayPending;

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
        /// True while the clip plays (for its length, for ever when looping; from PlayDelayed on, as in Unity)
        /// or a one-shot still sounds; Stop ends both.
        /// </summary>
        public bool isPlaying
        {
            get { return ClipPlaying() || Time.unscaledTime < m_OneShotsEndAt; }
        }

        /// <summary>Seconds into the clip (0 when it does not play).</summary>
        public float time
        {
            get
            {
                if (!m_Playing || m_Clip == null)
                    return 0f;
                float t = m_Paused ? m_PausedTime : Mathf.Max(0f, Time.unscaledTime - m_StartAt);
                if (m_Loop)
                    return m_Clip.length > 0f ? t % m_Clip.length : 0f;
                return Mathf.Min(t, m_Clip.length);
            }
            set
            {
                if (!m_Playing)
                    return;
                if (m_Paused)
                    m_PausedTime = value;
                else
                    m_StartAt = Time.unscaledTime - value;
            }
        }

        /// <summary>Starts the clip from the beginning (a paused clip resumes).</summary>
        public void Play()
        {
            if (m_Playing && m_Paused)
            {
                UnPause();
                return;
            }
            StartClip(0f);
        }

        public void PlayDelayed(float delay)
        {
            StartClip(Mathf.Max(0f, delay));
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotsEndAt = float.NegativeInfinity;
            m_DelayPending = false;
        }

        public void Pause()
        {
            if (!ClipPlaying())
                return;
            m_PausedTime = Time.unscaledTime - m_StartAt;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Playing || !m_Paused)
                return;
            m_Paused = false;
            m_StartAt = Time.unscaledTime - m_PausedTime;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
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

        private void StartClip(float delay)
        {
            m_DelayPending = false;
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
            m_Paused = false;
            m_StartAt = Time.unscaledTime + delay;
            if (delay > 0f)
                m_DelayPending = true;
            else
                Headless.Log("[sound] " + m_Clip.name);
        }

        private bool ClipPlaying()
        {
            if (!m_Playing || m_Paused || m_Clip == null)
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

        // Engine-called each frame: a delayed clip sounds once its start time has come.
        private void Update()
        {
            if (m_DelayPending && m_Playing && m_Clip != null && Time.unscaledTime >= m_StartAt)
            {
                m_DelayPending = false;
                Headless.Log("[sound] " + m_Clip.name);
            }
        }
    }
}
