// Stand-in for UnityEngine's SpriteRenderer (sprite and tint; nothing is drawn).
namespace UnityEngine
{
    /// <summary>
    /// Only sprite, color and the default material exist here; Unity's SpriteRenderer has many more
    /// members.
    /// </summary>
    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        internal override Material DefaultMaterial()
        {
            Material material = new Material(Shader.Find("Sprites/Default"));
            material.name = "Sprites-Default";
            return material;
        }
    }
}
