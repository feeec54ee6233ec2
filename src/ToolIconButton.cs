using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

/// <summary>
/// An icon in a choice bar or popup: a tap raises onClickEvent. A locked icon (paid content) shows
/// its lock mark and ignores taps until Unlock.
/// </summary>
public class ToolIconButton : MonoBehaviour, IPointerClickHandler
{
    public UnityEvent onClickEvent = new UnityEvent();

    public bool locked;
    public GameObject lockMark;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!isActiveAndEnabled || locked)
        {
            return;
        }
        onClickEvent.Invoke();
    }

    /// <summary>
    /// Lifts the lock. With animate the lock mark shrinks away, otherwise it is hidden at once.
    /// </summary>
    public void Unlock(bool animate)
    {
        locked = false;
        if (!lockMark || !lockMark.activeSelf)
        {
            return;
        }
        if (animate)
        {
            lockMark.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(() =>
            {
                lockMark.SetActive(false);
            });
        }
        else
        {
            lockMark.SetActive(false);
        }
    }
}
