using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Base of the drag tools. It shares its GameObject with a UGUIDrag and hears that drag through
/// the four virtuals below. While a drag runs it hides the hand hint, shows the dragging tips and
/// plays the drag sound; the tool also takes its "used" sprite and becomes currentTool until
/// another tool with a used sprite takes over or it is reset.
/// onToolStart / onToolEnd are not raised here: each subclass raises them in its own begin/end
/// overrides.
/// </summary>
public abstract class BaseTool : MonoBehaviour, IPointerClickHandler
{
    public enum LockType
    {
        None,
        Video,
    }

    [Header("Base Tool")]
    public LockType lockType = LockType.None;
    public string id;

    /// <summary>
    /// The tool that shows its used sprite now; null when none does.
    /// </summary>
    public static BaseTool currentTool { get; set; }

    [SerializeField]
    protected Image tool_default_Image;
    [SerializeField]
    protected Sprite tool_used_sprite;
    protected Sprite m_tool_default_sprite;

    [Header("拖动音效")]
    [SerializeField]
    protected string dragingToolSoundPath;
    [SerializeField]
    protected AudioClip dragingToolSound;
    protected string m_dragingToolSoundId;
    bool m_dragSoundPlaying;

    [Header("重置时保持状态")]
    public bool keepStatus;

    /// <summary>
    /// Hidden when a drag begins (the hand hint pointing at this tool).
    /// </summary>
    [HideInInspector]
    public GameObject dragHideTip;

    /// <summary>
    /// Shown while dragging. The list is the live set: targets removed from a tool take their tip
    /// out of it.
    /// </summary>
    public Transform[] draggingTips;
    protected List<Transform> m_draggingTips;

    [SerializeField]
    protected UnityEvent m_OnToolStart = new UnityEvent();
    public UnityEvent onToolStart
    {
        get
        {
            return m_OnToolStart;
        }
    }
    [SerializeField]
    protected UnityEvent m_OnToolEnd = new UnityEvent();
    public UnityEvent onToolEnd
    {
        get
        {
            return m_OnToolEnd;
        }
    }

    protected UGUIDrag m_drag;
    public UGUIDrag drager
    {
        get
        {
            if (m_drag == null)
            {
                m_drag = GetComponent<UGUIDrag>();
            }
            return m_drag;
        }
    }

    /// <summary>
    /// Hooks the drag on this GameObject to the virtuals, and keeps the default sprite for
    /// restoring.
    /// </summary>
    protected virtual void Start()
    {
        m_drag = GetComponent<UGUIDrag>();
        if (m_drag)
        {
            m_drag.OnDragToolBeginAction += HandleDragBegin;
            m_drag.OnDragToolAction += HandleDrag;
            m_drag.OnDragToolEndAction += HandleDragEnd;
            m_drag.OnDragToolTweenOverAction += HandleDragTweenOver;
            m_drag.DragValidCheckEvent += IsUnlocked;
        }
        if (tool_default_Image)
        {
            m_tool_default_sprite = tool_default_Image.sprite;
        }
        if (m_draggingTips == null)
        {
            m_draggingTips = draggingTips != null ? new List<Transform>(draggingTips) : new List<Transform>();
        }
    }

    // The handlers check for a destroyed tool, since the drag may outlive it.
    void HandleDragBegin(UGUIDrag drag, PointerEventData eventData)
    {
        if (this != null)
        {
            OnDragToolBegin(drag, eventData);
        }
    }

    void HandleDrag(UGUIDrag drag, PointerEventData eventData)
    {
        if (this != null)
        {
            OnDragTool(drag, eventData);
        }
    }

    void HandleDragEnd(UGUIDrag drag, PointerEventData eventData)
    {
        if (this != null)
        {
            OnDragToolEnd(drag, eventData);
        }
    }

    void HandleDragTweenOver(UGUIDrag drag)
    {
        if (this != null)
        {
            OnDragToolTweenOver(drag);
        }
    }

    /// <summary>
    /// A video-locked tool cannot be dragged until Unlock.
    /// </summary>
    bool IsUnlocked(PointerEventData eventData)
    {
        return this == null || lockType != LockType.Video;
    }

    /// <summary>
    /// A tap on a video-locked tool opens the shop, whose reward video unlocks it.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (lockType == LockType.Video)
        {
            BasePopUp.Show<IapPopUp>("IapPopUp").SetVideoUnlockCallback(id, Unlock);
        }
    }

    protected virtual void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        if (dragHideTip)
        {
            dragHideTip.SetActive(false);
        }
        if (tool_default_Image && tool_used_sprite)
        {
            if (currentTool != null && currentTool != this)
            {
                currentTool.ResetAnim();
            }
            currentTool = this;
            tool_default_Image.sprite = tool_used_sprite;
        }
        SetDraggingTipsActive(true);
        PlayDragSound();
    }

    protected virtual void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
    }

    /// <summary>
    /// Also called with null event data (from OnDisable, or when the drag was switched off).
    /// </summary>
    protected virtual void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        SetDraggingTipsActive(false);
        if (m_dragSoundPlaying)
        {
            StopSounds();
        }
    }

    protected virtual void OnDragToolTweenOver(UGUIDrag drag)
    {
    }

    void SetDraggingTipsActive(bool active)
    {
        if (m_draggingTips == null)
        {
            return;
        }
        foreach (Transform tip in m_draggingTips)
        {
            if (tip)
            {
                tip.gameObject.SetActive(active);
            }
        }
    }

    /// <summary>
    /// The drag sound loops as music, under its path, or for a clip under the clip's name (the
    /// id kept in m_dragingToolSoundId), so StopMusicByPath can stop it.
    /// </summary>
    void PlayDragSound()
    {
        if (!string.IsNullOrEmpty(dragingToolSoundPath))
        {
            AudioManager.Instance.PlayMusic(dragingToolSoundPath);
            m_dragSoundPlaying = true;
        }
        else if (dragingToolSound)
        {
            m_dragingToolSoundId = dragingToolSound.name;
            AudioManager.Instance.PlayMusic(m_dragingToolSoundId);
            m_dragSoundPlaying = true;
        }
    }

    public void StopSounds()
    {
        if (!string.IsNullOrEmpty(dragingToolSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(dragingToolSoundPath);
        }
        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByPath(m_dragingToolSoundId);
        }
        m_dragSoundPlaying = false;
    }

    /// <summary>
    /// Off ends a drag in progress at once (the tool gets OnDragToolEnd and no more hovers) and
    /// refuses new drags; a BackPosition already running still arrives.
    /// </summary>
    public void SetDragEnable(bool on)
    {
        if (drager)
        {
            drager.enabled = on;
        }
    }

    /// <summary>
    /// Puts the tool's idle look back: the default sprite in place of the used one.
    /// </summary>
    public void ResetAnim()
    {
        if (tool_default_Image && m_tool_default_sprite)
        {
            tool_default_Image.sprite = m_tool_default_sprite;
        }
    }

    /// <summary>
    /// Lifts the video lock.
    /// </summary>
    public void Unlock()
    {
        lockType = LockType.None;
    }

    public abstract void ResetStatus();
    public abstract void InitStatus();
}
