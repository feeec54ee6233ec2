using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// What ScribbleTool and ScribbleCleanTool share: drawing at triggerPos on the painter canvases
/// marks the check points it passes over as done (covered, or cleaned), as FoamTool does with foam.
/// OnCheckComplete fires once, when the done share of the check points reaches completeRate.
/// </summary>
public abstract class ScribbleCheckTool : BaseTool
{
    [Header("Scribble Tool"), Space]
    public ScribbleCheckData checkData;
    /// <summary>
    /// The check points are in this transform's local space.
    /// </summary>
    public Transform checkContainer;
    public RenderTexturePainter[] painterCanvas;
    public float completeRate = 0.95f;

    public UnityEvent OnCheckComplete = new UnityEvent();

    HashSet<int> m_coveredPoints = new HashSet<int>();
    bool m_isComplete;

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        m_OnToolStart.Invoke();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        Transform bindTran = (drag.triggerPos != null) ? drag.triggerPos : drag.dragTarget;
        if (bindTran == null)
        {
            bindTran = drag.transform;
        }

        foreach (var painter in painterCanvas)
        {
            if (painter.isInited)
            {
                painter.Drawing(Camera.main.WorldToScreenPoint(bindTran.position), null, false);
            }
        }

        Vector2 pos = checkContainer.InverseTransformPoint(bindTran.position);
        float radius = checkData.gridSize.x * 0.01f;
        for (int i = 0; i < checkData.checkPoints.Count; i++)
        {
            if (Vector2.Distance(pos, checkData.checkPoints[i]) < radius)
            {
                m_coveredPoints.Add(i);
            }
        }
        CheckComplete();
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        foreach (var painter in painterCanvas)
        {
            if (painter.isInited)
            {
                painter.EndDraw();
            }
        }
        m_OnToolEnd.Invoke();
    }

    void CheckComplete()
    {
        if (m_isComplete || checkData.checkPoints.Count == 0)
        {
            return;
        }
        float rate = (float)m_coveredPoints.Count / checkData.checkPoints.Count;
        if (rate >= completeRate)
        {
            m_isComplete = true;
            OnCheckComplete.Invoke();
        }
    }

    /// <summary>
    /// 重置状态
    /// Unless keepStatus is set, the done points are forgotten and completion can fire again.
    /// </summary>
    public override void ResetStatus()
    {
        StopSounds();
        ResetAnim();
        if (!keepStatus)
        {
            m_coveredPoints.Clear();
            m_isComplete = false;
        }
    }

    public override void InitStatus()
    {
    }
}
