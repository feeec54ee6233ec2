// Stand-in for Bone2D's Armature component: slots, display switching and clip timing for PlayAnimation callbacks (headless).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bone2D
{
    /// <summary>
    /// Slots are the children of the child named "slots". A clip played by PlayAnimation runs on
    /// the armature's Animator and ends after its length (SetClipLength, else 1 s) of Time.deltaTime
    /// × animator.speed, so speed 0 holds it.
    /// </summary>
    public class Armature : MonoBehaviour
    {
        const float DefaultClipLength = 1f;

        /// <summary>Clip lengths a scene sets: m_ClipLengths[i] seconds for m_ClipNames[i].</summary>
        [SerializeField] List<string> m_ClipNames = new List<string>();
        [SerializeField] List<float> m_ClipLengths = new List<float>();
        public TextureFrames textureFrames = new TextureFrames();
        [SerializeField] Color m_Color = Color.white;

        Animator m_Animator;
        bool m_Timing;
        float m_ClipTime;
        float m_ClipLength;
        Action m_OnComplete;
        readonly Queue<string> m_Queue = new Queue<string>();

        /// <summary>The engine's Animator on this object, added if missing.</summary>
        public Animator animator
        {
            get
            {
                if (m_Animator == null)
                {
                    m_Animator = GetComponent<Animator>();
                    if (m_Animator == null)
                    {
                        m_Animator = gameObject.AddComponent<Animator>();
                    }
                }
                return m_Animator;
            }
        }

        /// <summary>Tints every slot (it multiplies each slot's own color).</summary>
        public Color color
        {
            get { return m_Color; }
            set
            {
                m_Color = value;
                foreach (Slot slot in slots)
                {
                    slot.ApplyColor();
                }
            }
        }

        public Slot[] slots
        {
            get
            {
                List<Slot> list = new List<Slot>();
                Transform root = transform.Find("slots");
                if (root != null)
                {
                    for (int i = 0; i < root.childCount; i++)
                    {
                        Slot slot = root.GetChild(i).GetComponent<Slot>();
                        if (slot != null)
                        {
                            list.Add(slot);
                        }
                    }
                }
                return list.ToArray();
            }
        }

        /// <summary>The state the armature's Animator plays (through PlayAnimation or animator.Play), null before any.</summary>
        public string currentAnimation
        {
            get
            {
                Animator current = GetComponent<Animator>();
                return current != null ? current.currentStateName : null;
            }
        }

        /// <summary>The slot with this name, or null.</summary>
        public Slot GetSlot(string slotName)
        {
            foreach (Slot slot in slots)
            {
                if (slot.name == slotName)
                {
                    return slot;
                }
            }
            return null;
        }

        /// <summary>For scene builders: how long the named clip lasts.</summary>
        public void SetClipLength(string clipName, float seconds)
        {
            int index = m_ClipNames.IndexOf(clipName);
            if (index < 0)
            {
                m_ClipNames.Add(clipName);
                m_ClipLengths.Add(seconds);
                return;
            }
            m_ClipLengths[index] = seconds;
        }

        /// <summary>Plays the clip, replacing the one playing (whose callback is dropped); onComplete runs when it ends.</summary>
        public void PlayAnimation(string animName, Action onComplete = null, float blend = 0f)
        {
            m_Queue.Clear();
            m_OnComplete = onComplete;
            Begin(animName);
        }

        /// <summary>Plays the clip with a cross-fade of blend seconds (no blending headless).</summary>
        public void PlayAnimation(string animName, float blend)
        {
            PlayAnimation(animName, null, blend);
        }

        /// <summary>Plays the clips one after another; onComplete runs when the last one ends.</summary>
        public void PlayAnimations(string[] animNames, Action onComplete, float blend = 0f)
        {
            m_Queue.Clear();
            if (animNames != null)
            {
                foreach (string animName in animNames)
                {
                    m_Queue.Enqueue(animName);
                }
            }
            m_OnComplete = onComplete;
            if (m_Queue.Count > 0)
            {
                Begin(m_Queue.Dequeue());
            }
            else
            {
                m_Timing = true;        // nothing to play: call back on the next frame
                m_ClipTime = 0f;
                m_ClipLength = 0f;
            }
        }

        /// <summary>Shows frame index of the named slot (-1: none); a missing slot is ignored.</summary>
        public void ChangeSlotDisplayIndex(string slotName, int index)
        {
            Slot slot = GetSlot(slotName);
            if (slot != null)
            {
                slot.displayIndex = index;
            }
        }

        /// <summary>Shows the display child named spriteName in the named slot; unknown names are ignored.</summary>
        public void ChangeSpriteMesh(string slotName, string spriteName)
        {
            Slot slot = GetSlot(slotName);
            if (slot == null)
            {
                return;
            }
            for (int i = 0; i < slot.transform.childCount; i++)
            {
                if (slot.transform.GetChild(i).name == spriteName)
                {
                    slot.displayIndex = i;
                    return;
                }
            }
        }

        void Begin(string animName)
        {
            m_ClipTime = 0f;
            m_ClipLength = LengthOf(animName);
            m_Timing = true;
            animator.Play(animName, -1, 0f);   // from the start, even if it is the state playing
        }

        float LengthOf(string animName)
        {
            int index = m_ClipNames.IndexOf(animName);
            return index >= 0 ? m_ClipLengths[index] : DefaultClipLength;
        }

        void Update()
        {
            if (!m_Timing)
            {
                return;
            }
            m_ClipTime += Time.deltaTime * animator.speed;
            if (m_ClipTime < m_ClipLength)
            {
                return;
            }
            if (m_Queue.Count > 0)
            {
                Begin(m_Queue.Dequeue());
                return;
            }
            m_Timing = false;
            Action callback = m_OnComplete;
            m_OnComplete = null;
            if (callback != null)
            {
                callback();
            }
        }
    }
}
