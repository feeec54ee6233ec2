/*
 * Erases from render-texture canvases by dragging. Each drag step maps the tool's tip to screen
 * space and feeds it to every initialised painter, and drag end closes the stroke on each painter.
 * The dragging particle starts at drag begin and stops only when the tool's return tween ends, not
 * at release.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
/// <summary>
/// 橡皮檫工具
/// </summary>
public class EarserTool : BaseTool
{
    [Header("Earser Tool"), Space]
    public RenderTexturePainter[] painterCanvas;
    public ParticleSystem dragingParticle;

    protected override void Start()
    {
        base.Start();
    }

    protected override void OnDragToolBegin(UGUIDrag drag,PointerEventData eventData)
    {
        base.OnDragToolBegin(drag,eventData);
        if (dragingParticle)
        {
            dragingParticle.Play();
        }
        m_OnToolStart.Invoke();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

        // The tip is triggerPos when set, otherwise the dragged object itself; its world position
        // is converted to a screen point through Camera.main before being passed to Drawing.
        Transform _bindTran = (m_drag.triggerPos != null) ? m_drag.triggerPos : m_drag.dragTarget;

        foreach (var painter in painterCanvas)
        {
            // Painters not yet initialised are skipped on each step and at drag end.
            if (painter.isInited)
            {
                painter.Drawing(Camera.main.WorldToScreenPoint(_bindTran.position), null, false);
            }
        }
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

    protected override void OnDragToolTweenOver(UGUIDrag drag)
    {
        base.OnDragToolTweenOver(drag);
        if (dragingParticle)
        {
            dragingParticle.Stop();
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

}
