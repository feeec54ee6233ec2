using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Sits on a tool. As a click tool it answers taps (OnClickToolClick) and its UGUIDrag refuses to
/// drag; with touch off it answers neither taps nor drags. Complete is set by the "OnComplete"
/// message the view controller sends once the tool is done.
/// </summary>
public class UIToolCompleteCheck : MonoBehaviour, IPointerClickHandler
{
    public bool clickTool;
    public UnityEvent OnClickToolClick = new UnityEvent();

    [SerializeField]
    bool m_touchEnable = true;
    public bool touchEnable
    {
        get
        {
            return m_touchEnable;
        }
        set
        {
            m_touchEnable = value;
        }
    }

    public bool Complete { get; private set; }

    public void SetTouchEnable(bool on)
    {
        touchEnable = on;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isActiveAndEnabled || !clickTool || !touchEnable)
        {
            return;
        }
        OnClickToolClick.Invoke();
    }

    void OnComplete()
    {
        Complete = true;
    }
}
