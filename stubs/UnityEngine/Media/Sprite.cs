// Stand-in for UnityEngine's Sprite (a rectangle of a texture with a pivot; no mesh).
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        [SerializeField]
        private Texture2D m_Texture;

        [SerializeField]
        private Rect m_Rect;

        [SerializeField]
        private Vector2 m_Pivot;

        [SerializeField]
        private float m_PixelsPerUnit = 100f;

        /// <summary>Stand-in only: a blank sprite covering a blank 100×100 texture (placeholders for missing art).</summary>
        public Sprite() : this(new Texture2D(), new Rect(0f, 0f, Texture2D.PlaceholderSize, Texture2D.PlaceholderSize),
            new Vector2(0.5f, 0.5f), 100f)
        {
        }

        private Sprite(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            m_Texture = texture;
            m_Rect = rect;
            m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            m_PixelsPerUnit = pixelsPerUnit;
        }

        public Texture2D texture
        {
            get { return m_Texture; }
        }

        /// <summary>The sprite's rectangle in its texture, in pixels.</summary>
        public Rect rect
        {
            get { return m_Rect; }
        }

        /// <summary>Equal to rect: a sprite here is never a tightly packed atlas slice.</summary>
        public Rect textureRect
        {
            get { return m_Rect; }
        }

        /// <summary>Always false: nothing here is packed into an atlas.</summary>
        public bool packed
        {
            get { return false; }
        }

        /// <summary>The pivot in pixels from the rect's bottom-left corner.</summary>
        public Vector2 pivot
        {
            get { return m_Pivot; }
        }

        public float pixelsPerUnit
        {
            get { return m_PixelsPerUnit; }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude)
        {
            return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight);
        }

        /// <summary>pivot is normalised (0..1) over rect, as in Unity.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
        {
            return new Sprite(texture, rect, pivot, pixelsPerUnit);
        }
    }
}
