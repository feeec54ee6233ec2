// Stand-in for UnityEngine's ParticleSystem (play state over its duration on game time; no particles are simulated).
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        /// <summary>The main module; a view whose setters write through to the system, as in Unity.</summary>
        public struct MainModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal MainModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public float duration
            {
                get { return m_ParticleSystem.m_Duration; }
                set { m_ParticleSystem.m_Duration = value; }
            }

            public bool loop
            {
                get { return m_ParticleSystem.m_Loop; }
                set { m_ParticleSystem.m_Loop = value; }
            }

            /// <summary>Starts the system when its object becomes active; off unless a builder sets it.</summary>
            public bool playOnAwake
            {
                get { return m_ParticleSystem.m_PlayOnAwake; }
                set { m_ParticleSystem.m_PlayOnAwake = value; }
            }
        }

        // Unity's defaults for a new system: 5 s, looping.
        [SerializeField]
        private float m_Duration = 5f;

        [SerializeField]
        private bool m_Loop = true;

        [SerializeField]
        private bool m_PlayOnAwake;

        // The instance id of the system that was started (0: stopped). A copy made by Instantiate carries the
        // original's id, so it starts out stopped, as a fresh copy does in Unity.
        [SerializeField]
        private int m_PlayingId;

        // Game time of the (re)start.
        [SerializeField]
        private float m_StartedAt;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        /// <summary>True from Play until main.duration has passed (never ends when looping), or until Stop.</summary>
        public bool isPlaying
        {
            get
            {
                if (!Started)
                    return false;
                return m_Loop || Time.time - m_StartedAt < m_Duration;
            }
        }

        public void Play()
        {
            Play(true);
        }

        /// <summary>A playing system keeps playing; a stopped or finished one starts again.</summary>
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem system in Targets(withChildren))
                system.PlaySelf();
        }

        public void Stop()
        {
            Stop(true);
        }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem system in Targets(withChildren))
                system.m_PlayingId = 0;
        }

        /// <summary>Removes the particles already emitted; the play state is unchanged.</summary>
        public void Clear()
        {
            Clear(true);
        }

        public void Clear(bool withChildren)
        {
            // Headless there are no particles to remove.
        }

        // Engine-called, as in Unity.
        private void OnEnable()
        {
            if (m_PlayOnAwake)
                PlaySelf();
        }

        private void PlaySelf()
        {
            if (isPlaying)
                return;
            m_PlayingId = GetInstanceID();
            m_StartedAt = Time.time;
        }

        private bool Started
        {
            get { return m_PlayingId != 0 && m_PlayingId == GetInstanceID(); }
        }

        private ParticleSystem[] Targets(bool withChildren)
        {
            if (!withChildren)
                return new[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }
    }
}
