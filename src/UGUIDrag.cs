using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// Drag handle for a UI tool. While a drag runs, dragTarget follows the pointer, keeping the
/// offset at which it was grabbed, and with sendHoverEvent the colliders under triggerPos are
/// reported to this object by SendMessage every frame. Releasing sends the target back to where
/// the drag began. The tool on the same object (BaseTool) hears the drag through the
/// OnDragTool... actions.
/// </summary>
public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate bool DragValidCheck(PointerEventData eventData);

    /// <summary>
    /// Asked before a drag starts; every handler must answer true for the drag to begin.
    /// </summary>
    public event DragValidCheck DragValidCheckEvent;

    [Header("拖动目标,默认为自身")]
    public Transform dragTarget;

    [Header("碰撞检测点,默认为拖动目标")]
    public Transform triggerPos;
    public float triggerRadius = 0.1f;

    [Header("Hover Message")]
    public bool sendHoverEvent;
    public string onHoverMethodName = "OnToolHover";
    public string onHoverOutMethodName = "OnToolHoverOut";

    /// <summary>
    /// Raised when the drag begins, on every drag step and when the drag ends (the event data is
    /// null when the drag was ended by disabling this component). BaseTool hooks its virtuals here.
    /// </summary>
    public event Action<UGUIDrag, PointerEventData> OnDragToolBeginAction;
    public event Action<UGUIDrag, PointerEventData> OnDragToolAction;
    public event Action<UGUIDrag, PointerEventData> OnDragToolEndAction;

    /// <summary>
    /// The two tween-over notifications run in this order when BackPosition arrives. The Once
    /// list is cleared as it runs, so handlers added to it after BackPosition run for that tween
    /// only.
    /// </summary>
    public event Action<UGUIDrag> OnDragToolTweenOverAction;
    public event Action<UGUIDrag> OnTweenOverActionOnce;

    const float BackDuration = 0.3f;

    bool m_dragging;
    bool m_hovering;
    bool m_hasStartPosition;
    Vector3 m_startPosition;
    Vector3 m_grabOffset;
    bool m_backing;
    Tween m_backTween;

    /// <summary>
    /// Unset fields take their defaults here, so callers reading dragTarget or triggerPos get the
    /// transforms in use.
    /// </summary>
    void Awake()
    {
        if (dragTarget == null)
        {
            dragTarget = transform;
        }
        if (triggerPos == null)
        {
            triggerPos = dragTarget;
        }
    }

    Transform target
    {
        get { return dragTarget != null ? dragTarget : transform; }
    }

    Transform trigger
    {
        get { return triggerPos != null ? triggerPos : target; }
    }

    /// <summary>
    /// A drag is refused while this component is off, while the target is flying back, while a
    /// UIToolCompleteCheck here is a click tool or has touch off, or when a valid-check says no.
    /// </summary>
    bool CanBeginDrag(PointerEventData eventData)
    {
        if (!isActiveAndEnabled || m_dragging)
        {
            return false;
        }
        if (m_backing)
        {
            return false;
        }
        UIToolCompleteCheck check = GetComponent<UIToolCompleteCheck>();
        if (check && (check.clickTool || !check.touchEnable))
        {
            return false;
        }
        if (DragValidCheckEvent != null)
        {
            foreach (DragValidCheck valid in DragValidCheckEvent.GetInvocationList())
            {
                if (!valid(eventData))
                {
                    return false;
                }
            }
        }
        return true;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!CanBeginDrag(eventData))
        {
            return;
        }
        m_dragging = true;
        m_hovering = false;
        m_startPosition = target.position;
        m_hasStartPosition = true;
        Vector3 pointer = PointerToWorld(eventData.pressPosition);
        m_grabOffset = target.position - pointer;
        if (OnDragToolBeginAction != null)
        {
            OnDragToolBeginAction(this, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_dragging)
        {
            return;
        }
        Vector3 position = PointerToWorld(eventData.position) + m_grabOffset;
        position.z = target.position.z;
        target.position = position;
        if (OnDragToolAction != null)
        {
            OnDragToolAction(this, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!m_dragging)
        {
            return;
        }
        EndDrag(eventData);
        BackPosition();
    }

    /// <summary>
    /// Hover is checked once per frame while dragging, so a target held under the tool keeps
    /// receiving hover calls. The hover-out message is sent once, when the overlap ends.
    /// </summary>
    void Update()
    {
        if (!m_dragging || !sendHoverEvent)
        {
            return;
        }
        Collider2D[] hits = OverlapTargets();
        if (hits.Length > 0)
        {
            m_hovering = true;
            if (!string.IsNullOrEmpty(onHoverMethodName))
            {
                SendMessage(onHoverMethodName, hits, SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (m_hovering)
        {
            m_hovering = false;
            if (!string.IsNullOrEmpty(onHoverOutMethodName))
            {
                SendMessage(onHoverOutMethodName, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    /// <summary>
    /// Colliders that belong to the dragged object itself are left out.
    /// </summary>
    Collider2D[] OverlapTargets()
    {
        Collider2D[] all = Physics2D.OverlapCircleAll(trigger.position, triggerRadius);
        List<Collider2D> hits = new List<Collider2D>();
        foreach (Collider2D col in all)
        {
            if (col && !col.transform.IsChildOf(target) && !col.transform.IsChildOf(transform))
            {
                hits.Add(col);
            }
        }
        return hits.ToArray();
    }

    /// <summary>
    /// Turning the component off (BaseTool.SetDragEnable(false), or deactivation) ends a drag in
    /// progress at once, without sending the target back; a running BackPosition carries on.
    /// </summary>
    void OnDisable()
    {
        EndDrag(null);
    }

    void EndDrag(PointerEventData eventData)
    {
        if (!m_dragging)
        {
            return;
        }
        m_dragging = false;
        m_hovering = false;
        if (OnDragToolEndAction != null)
        {
            OnDragToolEndAction(this, eventData);
        }
    }

    /// <summary>
    /// Tweens dragTarget back to where the last drag began (ending a drag still in progress). With
    /// no drag yet, the target stays where it is and the tween-over handlers still run.
    /// </summary>
    public void BackPosition()
    {
        EndDrag(null);
        m_backTween.Kill();
        m_backing = true;
        Vector3 destination = m_hasStartPosition ? m_startPosition : target.position;
        m_backTween = target.DOMove(destination, BackDuration).OnComplete(OnBackTweenOver);
    }

    void OnBackTweenOver()
    {
        m_backTween = null;
        m_backing = false;
        if (OnDragToolTweenOverAction != null)
        {
            OnDragToolTweenOverAction(this);
        }
        Action<UGUIDrag> once = OnTweenOverActionOnce;
        OnTweenOverActionOnce = null;
        if (once != null)
        {
            once(this);
        }
    }

    /// <summary>
    /// Screen position to world through the main camera; z is left for the caller to set.
    /// </summary>
    static Vector3 PointerToWorld(Vector2 screenPosition)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0));
        world.z = 0;
        return world;
    }
}
