// Stand-in for Bone2D's Slot component: its children are display frames, one shown at a time, tinted by its color.
using System.Collections.Generic;
using UnityEngine;

namespace Bone2D
{
    /// <summary>
    /// The frames are the slot's children as it wakes (objects parented to it later, such as a
    /// copy flying off, are not frames). displayIndex shows frame number displayIndex and hides
    /// the others (-1, or a number past the last frame, shows none). color (× the armature's
    /// color) goes to each frame's SpriteFrame or SpriteRenderer. Both are serialized, so
    /// Instantiate copies them, and applied in Awake.
    /// </summary>
    public class Slot : MonoBehaviour
    {
        [SerializeField] int m_DisplayIndex;
        [SerializeField] Color m_Color = Color.white;
        List<Transform> m_Frames;

        public int displayIndex
        {
            get { return m_DisplayIndex; }
            set
            {
                m_DisplayIndex = value;
                ApplyDisplay();
            }
        }

        /// <summary>The shown frame, or null when none is shown.</summary>
        public GameObject currentDisplay
        {
            get
            {
                List<Transform> frames = Frames();
                if (m_DisplayIndex < 0 || m_DisplayIndex >= frames.Count || frames[m_DisplayIndex] == null)
                {
                    return null;
                }
                return frames[m_DisplayIndex].gameObject;
            }
        }

        public Color color
        {
            get { return m_Color; }
            set
            {
                m_Color = value;
                ApplyColor();
            }
        }

        /// <summary>The armature this slot belongs to (the nearest one above it).</summary>
        public Armature armature
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Armature owner = t.GetComponent<Armature>();
                    if (owner != null)
                    {
                        return owner;
                    }
                }
                return null;
            }
        }

        void Awake()
        {
            m_Frames = null;    // a builder may have added frames since an earlier use
            ApplyDisplay();
            ApplyColor();
        }

        void Start()
        {
            // Frames added by code after Awake (outside a scene builder) are taken in here.
            ApplyDisplay();
            ApplyColor();
        }

        List<Transform> Frames()
        {
            if (m_Frames == null || m_Frames.Count == 0)
            {
                m_Frames = new List<Transform>();
                for (int i = 0; i < transform.childCount; i++)
                {
                    m_Frames.Add(transform.GetChild(i));
                }
            }
            return m_Frames;
        }

        void ApplyDisplay()
        {
            List<Transform> frames = Frames();
            for (int i = 0; i < frames.Count; i++)
            {
                if (frames[i] == null)
                {
                    continue;
                }
                GameObject frame = frames[i].gameObject;
                bool show = i == m_DisplayIndex;
                if (frame.activeSelf != show)
                {
                    frame.SetActive(show);
                }
            }
        }

        internal void ApplyColor()
        {
            Color tint = m_Color;
            Armature owner = armature;
            if (owner != null)
            {
                Color a = owner.color;
                tint = new Color(tint.r * a.r, tint.g * a.g, tint.b * a.b, tint.a * a.a);
            }
            foreach (Transform frame in Frames())
            {
                if (frame == null)
                {
                    continue;
                }
                SpriteFrame spriteFrame = frame.GetComponent<SpriteFrame>();
                if (spriteFrame != null)
                {
                    spriteFrame.color = tint;
                    continue;
                }
                SpriteRenderer spriteRenderer = frame.GetComponent<SpriteRenderer>();
                if (spriteRenderer != null)
                {
                    spriteRenderer.color = tint;
                }
            }
        }
    }
}
