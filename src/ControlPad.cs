/*
 * Tracks touches on a pad and forwards them to caller-assigned callbacks. TouchDown adds a touch
 * to currentTouch and TouchUp removes it. While any touch is held, Update passes the earliest one
 * to OnTouchDownHold every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ControlPad:MonoBehaviour
{
    public System.Action<UITouchScale> OnTouchDown;
    public System.Action<UITouchScale> OnTouchUp;
    public System.Action<UITouchScale> OnClick;
    public System.Action<UITouchScale> OnTouchDownHold;
    public RectTransform circleRect;
    protected UITouchScale circleTouch;

    public UGUIDrag circleDrag;

    public float radius;

    protected List<UITouchScale> currentTouch = new List<UITouchScale>();

    private void Awake()
    {
        // circleRect is always taken from circleDrag here, replacing any inspector value; the
        // validity check below logs the drag's anchored position and accepts every drag.
        circleRect = circleDrag.GetComponent<RectTransform>();
        circleDrag.DragValidCheckEvent += (eventData) =>
        {
            Debug.Log(circleRect.anchoredPosition.ToString());
            return true;
        };
    }

    void TouchDown(UITouchScale touch)
    {
        if (OnTouchDown != null)
        {
            OnTouchDown(touch);
        }
        currentTouch.Add(touch);
    }

    void TouchUp(UITouchScale touch)
    {
        if (OnTouchUp != null)
        {
            OnTouchUp(touch);
        }
        currentTouch.Remove(touch);
    }

    void Click(UITouchScale touch)
    {
        if (OnClick != null)
        {
            OnClick(touch);
        }
    }

    void Update()
    {
        if (currentTouch.Count > 0)
        {
            // Only currentTouch[0], the earliest touch still held, is reported.
            if (OnTouchDownHold != null)
                OnTouchDownHold(currentTouch[0]);
        }
    }
}
