/*
 * Works like the group wash but adds a progress bar. _totalFoamCount is taken at Start and at each
 * drag begin. Every drag step removes foam from each FoamTool around the trigger point, then sends
 * the share cleared to the progress indicator through Messenger events keyed by this object's
 * name. onCleanComplete fires on the step that empties every surface, and drag end hides the
 * indicator and stops the shower particle.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
/// <summary>
/// 泡沫清除工具
/// </summary>
public class FoamCleanTool : BaseTool
{
    [Header("Foam Clean Tool"), Space]
    public ParticleSystem showerParticle;

    public FoamTool[] foamTools;

    public UnityEvent onCleanComplete;

    int _totalFoamCount;

    [Header("显示进度条")]
    public bool showProgress = true;

    /// <summary>
    /// The total is read here and again when each wash begins, so the progress rate is measured
    /// against the foam present at the start of the wash.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        RefreshTotalFoamCount();
    }

    /// <summary>
    /// Sums foamCount over every FoamTool; this total is the denominator of the progress rate.
    /// </summary>
    public void RefreshTotalFoamCount()
    {
        _totalFoamCount = 0;
        for (int i = 0; i < foamTools.Length; i++)
        {
            _totalFoamCount += foamTools[i].foamCount;
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        RefreshTotalFoamCount();
        if (showerParticle)
        {
            showerParticle.Play();
        }
        FoamTool.DisableCurrentFoamTool();
        m_OnToolStart.Invoke();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

        // Totals before and after removal are compared so completion is caught on the transition,
        // not on every step with zero foam left.
        int oldTotalFoamCount = 0;
        for (int i = 0; i < foamTools.Length; i++)
        {
            oldTotalFoamCount += foamTools[i].foamCount;
        }

        for (int i = 0; i < foamTools.Length; i++)
        {
            foamTools[i].RemoveFoam(m_drag.triggerPos.position, drag.triggerRadius);
        }

        int newTotalFoamCount = 0;
        for (int i = 0; i < foamTools.Length; i++)
        {
            newTotalFoamCount += foamTools[i].foamCount;
        }

        
        // The rate is measured from the total at drag begin: with 40 foams then and 10 left, (40 -
        // 10) / 40 = 0.75.
        float completeRate = (float)(_totalFoamCount - newTotalFoamCount) / (float)_totalFoamCount;
        if (showProgress)
        {
            // The indicator is shown again on every step, and both events are addressed by
            // base.name, the GameObject's name.
            Messenger.DispatchEvent<string>("event_show_progress_indicator", base.name);
            Messenger.DispatchEvent<string, float>("event_set_progress_indicator_progress", base.name, completeRate);
        }

        if (oldTotalFoamCount > 0 && newTotalFoamCount == 0)
        {
            onCleanComplete.Invoke();
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        if (showProgress)
        {
            Messenger.DispatchEvent("event_hide_progress_indicator");
        }
        if (showerParticle)
        {
            showerParticle.Stop();
        }
    }

    protected override void OnDragToolTweenOver(UGUIDrag drag)
    {
        base.OnDragToolTweenOver(drag);

    }

    /// <summary>
    /// Hands the reset to each FoamTool's ResetStatus, which animates its foam away unless that
    /// tool keeps its status.
    /// </summary>
    public void RemoveAllFoam()
    {
        for (int i = 0; i < foamTools.Length; i++)
        {
            foamTools[i].ResetStatus();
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
        // Disabling the object runs the drag-end handling, hiding the indicator and stopping the
        // shower.
        OnDragToolEnd(m_drag, null);
    }

}
