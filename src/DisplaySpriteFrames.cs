using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one of several sprite frames on the Image or SpriteRenderer of its own object. An index
/// outside the frames (for example -1) hides the graphic.
/// </summary>
public class DisplaySpriteFrames : MonoBehaviour
{
    public List<Sprite> frames = new List<Sprite>();

    [SerializeField]
    int m_displayIndex;

    public int displayIndex
    {
        get
        {
            return m_displayIndex;
        }
        set
        {
            m_displayIndex = value;
            bool show = value >= 0 && value < frames.Count;
            Sprite sprite = show ? frames[value] : null;
            Image image = GetComponent<Image>();
            if (image)
            {
                image.sprite = sprite;
                image.enabled = show;
            }
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer)
            {
                spriteRenderer.sprite = sprite;
                spriteRenderer.enabled = show;
            }
        }
    }
}
