// Stand-in for UnityEngine's Texture2D (a sized blank texture; no pixels).
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        // The side, in pixels, of a placeholder texture (1 world unit at 100 pixels per unit).
        internal const int PlaceholderSize = 100;

        /// <summary>Stand-in only: a blank 100×100 texture (placeholders for missing art).</summary>
        public Texture2D() : this(PlaceholderSize, PlaceholderSize)
        {
        }

        public Texture2D(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }
}
