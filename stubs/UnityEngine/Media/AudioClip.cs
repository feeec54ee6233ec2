// Stand-in for UnityEngine's AudioClip (a named length; no samples).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        // Seconds; a placeholder clip lasts 1 s.
        [SerializeField]
        internal float m_Length = 1f;

        /// <summary>Stand-in only: a 1 s placeholder clip (placeholders for missing sound).</summary>
        public AudioClip()
        {
        }

        public float length
        {
            get { return m_Length; }
        }
    }
}
