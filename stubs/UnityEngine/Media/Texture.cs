// Stand-in for UnityEngine's Texture (size and sampling settings; no pixels).
namespace UnityEngine
{
    public class Texture : Object
    {
        /// <summary>
        /// Set by Texture2D's constructors; unlike Unity, no pixel data backs this size.
        /// </summary>
        [SerializeField]
        internal int m_Width;

        [SerializeField]
        internal int m_Height;

        [SerializeField]
        private TextureWrapMode m_WrapMode = TextureWrapMode.Repeat;

        [SerializeField]
        private FilterMode m_FilterMode = FilterMode.Bilinear;

        public virtual int width
        {
            get { return m_Width; }
        }

        public virtual int height
        {
            get { return m_Height; }
        }

        public TextureWrapMode wrapMode
        {
            get { return m_WrapMode; }
            set { m_WrapMode = value; }
        }

        public FilterMode filterMode
        {
            get { return m_FilterMode; }
            set { m_FilterMode = value; }
        }
    }
}
