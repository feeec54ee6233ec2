/*
 * Washes foam off several FoamTool surfaces by dragging. Each drag step asks every FoamTool to
 * remove foam around the trigger point, then compares the total foam count before and after to
 * catch the moment all foam is gone. Starting a drag also clears the shared current tool when it
 * is a FoamTool.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
/// <summary>
/// 泡沫清除排刷
/// </summary>
public class FoamCleanGroupTool : BaseTool
{
    [Header("Foam Clean Group Tool"), Space]
    public ParticleSystem showerParticle;

    public FoamTool[] foamTools;

    public UnityEvent onCleanComplete;

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (showerParticle)
        {
            showerParticle.Play();
        }
        // The shared current tool is released if it is a FoamTool, which resets its animation and
        // restores its default sprite.
        FoamTool.DisableCurrentFoamTool();
        m_OnToolStart.Invoke();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

        //删除泡沫
        int oldTotalFoamCount = 0;
        for (int i = 0; i < foamTools.Length; i++)
        {
            oldTotalFoamCount += foamTools[i].foamCount;
        }

        for (int i = 0; i < foamTools.Length; i++)
        {
            // The centre comes from this tool's trigger point and the reach from the drag's
            // triggerRadius.
            foamTools[i].RemoveFoam(m_drag.triggerPos.position, drag.triggerRadius);
        }

        int newTotalFoamCount = 0;
        for (int i = 0; i < foamTools.Length; i++)
        {
            newTotalFoamCount += foamTools[i].foamCount;
        }

        // The event fires only on the step where the total drops from above zero to zero, for
        // example from 3 to 0, so further strokes over a clean surface do not repeat it.
        if (oldTotalFoamCount > 0 && newTotalFoamCount == 0)
        {
            onCleanComplete.Invoke();
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);

        m_OnToolEnd.Invoke();
    }

    protected override void OnDragToolTweenOver(UGUIDrag drag)
    {
        base.OnDragToolTweenOver(drag);
        if (showerParticle)
        {
            showerParticle.Stop();
        }
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public override void ResetStatus()
    {
    }

    public override void InitStatus()
    {
    }

    void OnDisable()
    {
        // Disabling the object runs the drag-end handling with no event data.
        OnDragToolEnd(m_drag, null);
    }

}
