// Stand-in for UnityEngine's Sprite (a rectangle of a texture; no mesh).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        [SerializeField]
        private Texture2D m_Texture;

        [SerializeField]
        private Rect m_Rect;

        /// <summary>Stand-in only: a blank sprite covering a blank 100×100 texture (placeholders for missing art).</summary>
        public Sprite() : this(new Texture2D(), new Rect(0f, 0f, Texture2D.PlaceholderSize, Texture2D.PlaceholderSize))
        {
        }

        private Sprite(Texture2D texture, Rect rect)
        {
            m_Texture = texture;
            m_Rect = rect;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        /// <summary>The sprite's rectangle in its texture, in pixels: a sprite here is never a tightly packed atlas slice.</summary>
        public Rect textureRect
        {
            get { return m_Rect; }
        }

        /// <summary>Always false: nothing here is packed into an atlas.</summary>
        public bool packed
        {
            get { return false; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return new Sprite(texture, rect);
        }
    }
}
