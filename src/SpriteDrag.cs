using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drags a scene-layer object (one with a Collider2D) with the pointer, keeping the offset at which
/// it was grabbed. OnPrevBeginDragAction is raised at the start of every drag, before the object
/// moves. Nothing happens while the component is off.
/// </summary>
public class SpriteDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public event Action<SpriteDrag> OnPrevBeginDragAction;

    bool m_dragging;
    Vector3 m_grabOffset;

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!isActiveAndEnabled)
        {
            return;
        }
        if (OnPrevBeginDragAction != null)
        {
            OnPrevBeginDragAction(this);
        }
        m_dragging = true;
        m_grabOffset = transform.position - PointerToWorld(eventData.position);
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!m_dragging || !isActiveAndEnabled)
        {
            return;
        }
        Vector3 position = PointerToWorld(eventData.position) + m_grabOffset;
        position.z = transform.position.z;
        transform.position = position;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        m_dragging = false;
    }

    void OnDisable()
    {
        m_dragging = false;
    }

    static Vector3 PointerToWorld(Vector2 screenPosition)
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 0));
        world.z = 0;
        return world;
    }
}
