using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// 涂鸦清除工具
/// The counterpart of ScribbleTool: all check points start dirty, and drawing at triggerPos on the
/// painter canvases (set to erase) cleans the points it passes over. OnCheckComplete fires once,
/// when the cleaned share of the check points reaches completeRate.
/// </summary>
public class ScribbleCleanTool : BaseTool
{
    [Header("Scribble Clean Tool"), Space]
    public ScribbleCheckData checkData;
    /// <summary>
    /// The check points are in this transform's local space.
    /// </summary>
    public Transform checkContainer;
    public RenderTexturePainter[] painterCanvas;
    public float completeRate = 0.95f;

    public UnityEvent OnCheckComplete = new UnityEvent();

    HashSet<int> m_cleanedPoints = new HashSet<int>();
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
                m_cleanedPoints.Add(i);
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
        float rate = (float)m_cleanedPoints.Count / checkData.checkPoints.Count;
        if (rate >= completeRate)
        {
            m_isComplete = true;
            OnCheckComplete.Invoke();
        }
    }

    /// <summary>
    /// 重置状态
    /// Unless keepStatus is set, every point is dirty again and completion can fire again.
    /// </summary>
    public override void ResetStatus()
    {
        StopSounds();
        ResetAnim();
        if (!keepStatus)
        {
            m_cleanedPoints.Clear();
            m_isComplete = false;
        }
    }

    public override void InitStatus()
    {
    }
}
