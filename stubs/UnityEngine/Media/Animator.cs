// Stand-in for UnityEngine's Animator (which state plays, since when, and at what speed; no clips are sampled).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField]
        private float m_Speed = 1f;

        [SerializeField]
        private string m_StateName;

        // State time (speed-weighted seconds) banked up to m_BankedAt (game time), so speed changes
        // only affect the time that follows them.
        [SerializeField]
        private float m_BankedStateTime;

        [SerializeField]
        private float m_BankedAt;

        public float speed
        {
            get { return m_Speed; }
            set
            {
                Bank();
                m_Speed = value;
            }
        }

        /// <summary>Stand-in only: the state last started with Play (null before any Play).</summary>
        internal string currentStateName
        {
            get { return m_StateName; }
        }

        /// <summary>Stand-in only: game-time seconds since the last Play, each weighted by the speed at the time.</summary>
        internal float currentStateTime
        {
            get { return m_BankedStateTime + (Time.time - m_BankedAt) * m_Speed; }
        }

        public void Play(string stateName)
        {
            Play(stateName, -1, float.NegativeInfinity);
        }

        /// <summary>
        /// Starts stateName. Without a normalizedTime (-infinity) a state that is already playing carries on,
        /// as in Unity; any other state starts from the beginning.
        /// </summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (float.IsNegativeInfinity(normalizedTime) && stateName == m_StateName)
                return;
            m_StateName = stateName;
            m_BankedStateTime = 0f;
            m_BankedAt = Time.time;
        }

        private void Bank()
        {
            m_BankedStateTime = currentStateTime;
            m_BankedAt = Time.time;
        }
    }
}
