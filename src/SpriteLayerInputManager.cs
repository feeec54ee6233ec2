using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Touch input for the 2D scene layer, read from the mouse each frame. A press finds the Collider2D
/// under the pointer and the touch is reported by SendMessage (no receiver required) as OnDown (only
/// when a collider was pressed), OnMove (every later frame while held), OnUp (on release), then
/// OnClick (a quick release on the pressed object) or OnClickNone (a quick tap on nothing).
/// Everything goes to messageReceiver when it is set, otherwise to the pressed object, so a tap on
/// nothing reaches no one without a receiver. A press on UI starts no touch, and nothing but the
/// closing OnUp is sent while the pointer is over UI.
/// </summary>
public class SpriteLayerInputManager : MonoBehaviour
{
    public class TouchEvent
    {
        /// <summary>
        /// The object whose collider was under the press; null when nothing was pressed.
        /// </summary>
        public GameObject pressObject;

        /// <summary>
        /// The object whose collider is under the pointer now.
        /// </summary>
        public GameObject pointerOnObject;
    }

    public GameObject messageReceiver;

    /// <summary>
    /// A release later than this (seconds after the press) is not a click.
    /// </summary>
    const float ClickMaxDuration = 0.5f;

    TouchEvent m_touch;
    float m_pressTime;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && m_touch == null && !IsPointerOverUI())
        {
            Press();
        }
        else if (m_touch != null && Input.GetMouseButton(0) && !Input.GetMouseButtonUp(0))
        {
            if (!IsPointerOverUI())
            {
                m_touch.pointerOnObject = ObjectUnderPointer();
                Send("OnMove");
            }
        }
        if (m_touch != null && (Input.GetMouseButtonUp(0) || !Input.GetMouseButton(0)))
        {
            Release();
        }
    }

    void Press()
    {
        m_touch = new TouchEvent();
        m_touch.pressObject = ObjectUnderPointer();
        m_touch.pointerOnObject = m_touch.pressObject;
        m_pressTime = Time.unscaledTime;
        if (m_touch.pressObject != null)
        {
            Send("OnDown");
        }
    }

    void Release()
    {
        TouchEvent touch = m_touch;
        bool overUI = IsPointerOverUI();
        if (!overUI)
        {
            touch.pointerOnObject = ObjectUnderPointer();
        }
        Send("OnUp");
        m_touch = null;
        if (overUI || Time.unscaledTime - m_pressTime > ClickMaxDuration)
        {
            return;
        }
        if (touch.pressObject != null)
        {
            if (touch.pointerOnObject == touch.pressObject)
            {
                Send("OnClick", touch);
            }
        }
        else if (touch.pointerOnObject == null)
        {
            Send("OnClickNone", touch);
        }
    }

    void Send(string message)
    {
        Send(message, m_touch);
    }

    void Send(string message, TouchEvent touch)
    {
        GameObject receiver = messageReceiver != null ? messageReceiver : touch.pressObject;
        if (receiver != null)
        {
            receiver.SendMessage(message, touch, SendMessageOptions.DontRequireReceiver);
        }
    }

    static GameObject ObjectUnderPointer()
    {
        Vector3 world = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Collider2D hit = Physics2D.OverlapPoint(new Vector2(world.x, world.y));
        return hit != null ? hit.gameObject : null;
    }

    static bool IsPointerOverUI()
    {
        return EventSystem.current != null && EventSystem.current.IsPointerOverGameObject();
    }

    void OnDisable()
    {
        m_touch = null;
    }
}
