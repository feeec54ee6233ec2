using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Press-to-scale button: a press shrinks it, the release puts its scale back, and a tap (press
/// and release on it) raises onTouchClick. While the component is off it does nothing, so a press
/// made while it was off never clicks. Each press, release and tap is also sent upwards as
/// TouchDown / TouchUp / Click with this component, so a ControlPad above hears its buttons.
/// </summary>
public class UITouchScale : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    public UnityEvent onTouchClick = new UnityEvent();

    const float PressScale = 0.9f;

    bool m_pressed;
    bool m_clickArmed;
    Vector3 m_releaseScale;

    public void OnPointerDown(PointerEventData eventData)
    {
        m_clickArmed = false;
        if (!isActiveAndEnabled)
        {
            return;
        }
        m_pressed = true;
        m_clickArmed = true;
        m_releaseScale = transform.localScale;
        transform.localScale = m_releaseScale * PressScale;
        SendMessageUpwards("TouchDown", this, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// The scale comes back even if the component was switched off while pressed.
    /// </summary>
    public void OnPointerUp(PointerEventData eventData)
    {
        if (!m_pressed)
        {
            return;
        }
        m_pressed = false;
        transform.localScale = m_releaseScale;
        SendMessageUpwards("TouchUp", this, SendMessageOptions.DontRequireReceiver);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        bool armed = m_clickArmed;
        m_clickArmed = false;
        if (!armed || !isActiveAndEnabled)
        {
            return;
        }
        onTouchClick.Invoke();
        SendMessageUpwards("Click", this, SendMessageOptions.DontRequireReceiver);
    }
}
