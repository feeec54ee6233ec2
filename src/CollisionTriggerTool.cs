/*
 * Turns a drag tool into a collector of target colliders. Targets come from a container's
 * children, the inspector array or AddCollider, and they stay disabled except between drag begin
 * and drag end. While dragging, hover callbacks from the drag component reach OnToolHover, which
 * picks the first hovered target as currentCollider and raises the hover event. Callers then take
 * that target out with RemoveCurrentCollider or TempRemoveCurrentCollider. Each removal lowers
 * targetColliderCount and runs the completion callback when the count reaches zero.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//收集杂物工具，
//撞击到某个collider时触发,非物理关联，非物竞天择
public class CollisionTriggerTool : BaseTool
{
    [Header("Collision Trigger Tool")]
    public bool sendHoverEvtOnce;
    public Collider2D[] colliders;
    /// <summary>
    /// Working list of targets still to collect; removals edit this list, and hover matching checks
    /// against it rather than the colliders array.
    /// </summary>
    List<Collider2D> m_colliders;
    public Transform collidersContainer;
    public ParticleSystem dragingParticle;
    public ParticleSystem hoverParticle;
    /// <summary>
    /// Hover events raised since the last drag begin; used only to gate sendHoverEvtOnce.
    /// </summary>
    protected int m_sendCount;
    Collider2D m_currentCollider;
    public Collider2D currentCollider
    {
        get
        {
            return m_currentCollider;
        }
    }

    //临时存储要删除的collider，不销毁
    List<Collider2D> m_TempRemoveColliders = new List<Collider2D>();
    List<Transform> m_TempRemoveDragTips = new List<Transform>();

    [HideInInspector]
    public int targetColliderCount;
    [HideInInspector]
    public int totalColliderCount;

    [SerializeField]
    protected UnityEvent m_onHoverCollisions = new UnityEvent();
    public UnityEvent onHoverCollisionsEvt
    {
        get
        {
            return m_onHoverCollisions;
        }
    }
    [SerializeField]
    protected UnityEvent m_onHoverOutCollisions = new UnityEvent();
    public UnityEvent onHoverOutCollisionsEvt
    {
        get
        {
            return m_onHoverOutCollisions;
        }
    }
    
    protected override void Start()
    {
        base.Start();
        // The drag component is told to report hovers under method names that match OnToolHover
        // and OnToolHoverOut below, so renaming either method breaks that link.
        if (m_drag)
        {
            m_drag.sendHoverEvent = true;
            m_drag.onHoverMethodName = "OnToolHover";
            m_drag.onHoverOutMethodName = "OnToolHoverOut";
        }
        // A container, when set, replaces the inspector array with the Collider2D components found
        // under it.
        if (collidersContainer != null)
        {
            colliders = collidersContainer.GetComponentsInChildren<Collider2D>();
        }
        if (colliders != null)
        {
            // Targets start disabled so they register nothing until a drag begins.
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i])
                    colliders[i].enabled = false;
            }
        }
        if (colliders != null)
        {
            totalColliderCount = targetColliderCount = colliders.Length;
            m_colliders = colliders.ToList();
        }
        else if (m_colliders != null)
        {
            colliders = m_colliders.ToArray();
        }
    }

    protected virtual void OnToolHover(Collider2D[] hoverObjs)
    {
        // With sendHoverEvtOnce, a second hover in the same drag returns here before any matching.
        if (sendHoverEvtOnce && m_sendCount > 0)
        {
            return;
        }
        if (m_colliders != null && m_colliders.Count > 0)
        {
            bool willSend = false;
            // Every hovered object is compared with every target, and the first match in hoverObjs
            // order becomes currentCollider; for hovers [A, B] that are both targets, A is chosen
            // and B only confirms the send.
            for (int i = 0; i < hoverObjs.Length; i++)
            {
                foreach (Collider2D col in m_colliders)
                {
                    if (hoverObjs[i] == col)
                    {
                        if (!willSend)
                        {
                            m_currentCollider = hoverObjs[i];
                        }
                        
                        willSend = true;
                    }
                }
            }
            if (willSend)
            {
                if (hoverParticle)
                {
                    if (!hoverParticle.isPlaying)
                        hoverParticle.Play();
                }
                // The count rises once per call, not once per matched collider.
                m_sendCount++;
                m_onHoverCollisions.Invoke();
            }
        }
    }

    /// <summary>
    /// Raises the hover-out event and stops the hover particle whether or not a target was hovered.
    /// </summary>
    protected virtual void OnToolHoverOut()
    {
        m_onHoverOutCollisions.Invoke();
        if (hoverParticle)
        {
            hoverParticle.Stop();
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        // Enabling targets here pairs with disabling them in OnDragToolEnd, so hits register only
        // while the tool is held.
        if (m_colliders != null && m_colliders.Count > 0)
        {
            if (m_colliders != null)
            {
                foreach (Collider2D col in m_colliders)
                {
                    if (col)
                        col.enabled = true;
                }
            }
        }
        if (dragingParticle)
        {
            dragingParticle.Play();
        }

        //flag reset 
        m_sendCount = 0;
        m_OnToolStart.Invoke();
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        // Targets are disabled again so idle overlap with the tool raises nothing.
        if (m_colliders != null && m_colliders.Count > 0)
        {
            if (m_colliders != null)
            {
                foreach (Collider2D col in m_colliders)
                {
                    if (col)
                        col.enabled = false;
                }
            }
        }
        if (dragingParticle)
        {
            dragingParticle.Stop();
        }
        if (hoverParticle)
        {
            if (hoverParticle.isPlaying)

                hoverParticle.Stop();

        }
        m_OnToolEnd.Invoke();
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public override void ResetStatus()
    {
        // With keepStatus the targets keep their enabled state; otherwise all are disabled as at
        // start.
        if (!keepStatus)
        {
            foreach (Collider2D col in m_colliders)
            {
                if (col)
                    col.enabled = false;
            }
        }
        //flag reset 
        m_sendCount = 0;

    }

    void OnDisable()
    {
    }



    public override void InitStatus()
    {
    }

    /// <summary>
    /// Appends a target, rebuilds the colliders array and raises both counts; an indicator
    /// transform, if given, joins the dragging tips list.
    /// </summary>
    public void AddCollider(Collider2D col, GameObject indicator = null)
    {
        if (m_colliders == null)
        {
            m_colliders = new List<Collider2D>();
        }
        m_colliders.Add(col);
        colliders = m_colliders.ToArray();

        totalColliderCount++;
        targetColliderCount++;

        if (m_draggingTips == null)
        {
            m_draggingTips = new List<Transform>();
        }
        if (indicator != null)
        {
            m_draggingTips.Add(indicator.transform);

            draggingTips = m_draggingTips.ToArray();
        }

    }

    public void RemoveCurrentCollider(System.Action completeCallBack = null, bool destory = true)
    {
        // currentCollider is cleared after removal, so a later call does nothing until a new hover
        // selects a target.
        if (m_currentCollider != null)
        {
            RemoveTargetCollider(m_currentCollider, completeCallBack, destory);
            m_currentCollider = null;
        }
    }

    public void RemoveTargetCollider(Collider2D col, System.Action completeCallBack, bool destory = true)
    {
        // Each call lowers targetColliderCount by one, and the callback fires only on the call
        // that brings it to zero.
        m_colliders.Remove(col);
        targetColliderCount--;

        // A child named "Arrow" on the target is treated as its dragging tip and dropped from the
        // tips list.
        var tip = col.transform.Find("Arrow");
        if (tip != null)
        {
            m_draggingTips.Remove(tip);
        }
        // With destory false the object stays in the scene but is no longer matched by hovers.
        if (destory)
        {
            GameObject.Destroy(col.gameObject);
        }
        if (completeCallBack != null && targetColliderCount == 0)
        {
            completeCallBack();
        }
    }

    public void TempRemoveCurrentCollider(System.Action completeCallBack = null)
    {
        if (m_currentCollider != null)
        {
            TempRemoveTargetCollider(m_currentCollider, completeCallBack);
            m_currentCollider = null;
        }
    }

    /// <summary>
    /// Works like RemoveTargetCollider but never destroys: the collider and its tip are kept in the
    /// temp lists so ResetTempRemoveTarget can put them back.
    /// </summary>
    public void TempRemoveTargetCollider(Collider2D col, System.Action completeCallBack)
    {
        m_TempRemoveColliders.Add(col);
        m_colliders.Remove(col);
        targetColliderCount--;

        var tip = col.transform.Find("Arrow");
        if (tip != null)
        {
            m_draggingTips.Remove(tip);
            m_TempRemoveDragTips.Add(tip);
        }

        if (completeCallBack != null && targetColliderCount == 0)
        {
            completeCallBack();
        }
    }

    /// <summary>
    /// Restores every temporarily removed target. The count goes back to the targets left, so
    /// permanent removals stay counted out.
    /// </summary>
    public void ResetTempRemoveTarget()
    {
        m_colliders.AddRange(m_TempRemoveColliders);
        m_TempRemoveColliders.Clear();

        m_draggingTips.AddRange(m_TempRemoveDragTips);
        m_TempRemoveDragTips.Clear();

        // Example: with 3 targets, one temp removal and one permanent removal leave a count of 1;
        // after the reset the list holds 2, so the count becomes 2.
        targetColliderCount = m_colliders.Count;
    }

    /// <summary>
    /// Drops every target and tip from the tool's lists and zeroes both counts; the collider
    /// objects themselves are neither destroyed nor disabled.
    /// </summary>
    public void ClearAllTargets()
    {
        colliders = null;
        totalColliderCount = targetColliderCount = 0;
        if (m_colliders != null)
        { 
            m_colliders.Clear();
        }
        if (m_draggingTips != null)
        {
            m_draggingTips.Clear();
        }
    }

}
