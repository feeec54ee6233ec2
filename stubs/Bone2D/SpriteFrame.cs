// Stand-in for Bone2D's SpriteFrame component (a display frame's renderer with a color).
using UnityEngine;

namespace Bone2D
{
    public class SpriteFrame : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        /// <summary>The frame's color; it goes to a SpriteRenderer on the same object, if any.</summary>
        public Color color
        {
            get
            {
                SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
                return spriteRenderer != null ? spriteRenderer.color : m_Color;
            }
            set
            {
                m_Color = value;
                SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    spriteRenderer.color = value;
                }
            }
        }
    }
}
