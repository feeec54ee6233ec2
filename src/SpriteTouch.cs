using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Tap target in the scene layer (an object with a Collider2D): a press raises onDown while
/// touchEnable is on.
/// </summary>
public class SpriteTouch : MonoBehaviour, IPointerDownHandler
{
    public bool touchEnable = true;
    public UnityEvent onDown = new UnityEvent();

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isActiveAndEnabled || !touchEnable)
        {
            return;
        }
        onDown.Invoke();
    }
}
