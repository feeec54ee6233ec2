using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Base of the pop-ups loaded from Resources. Show puts the prefab on the "Canvas"-tagged object;
/// Start waits for checkViewLoaded to finish preloading, then runs OnStart, the open animation and
/// OnShow. Close disables the pop-up, plays the close animation, then runs OnClose and onCloseEvent
/// and destroys it.
/// </summary>
public class BasePopUp : MonoBehaviour
{
    /// <summary>
    /// Runs on close, after the closing animation and OnClose, just before the pop-up is destroyed.
    /// </summary>
    public UnityEvent onCloseEvent = new UnityEvent();

    /// <summary>
    /// The view whose preload the pop-up waits for before it starts; null (or destroyed) means no
    /// wait. Subclasses set it in Start before returning base.Start().
    /// </summary>
    protected BaseView checkViewLoaded;

    /// <summary>
    /// Where the open animation grows from; null opens in place.
    /// </summary>
    Transform m_StartPos;

    bool m_Closing;

    const float AnimationTime = 0.3f;

    /// <summary>
    /// Loads the prefab from Resources, puts it last under the "Canvas"-tagged object at unit scale
    /// and zero position, and returns its T component. Returns default(T) when there is no such
    /// prefab.
    /// </summary>
    public static T Show<T>(string prefabName, Transform startPos = null)
    {
        Transform prefab = Resources.Load<Transform>(prefabName);
        if (prefab == null)
        {
            Debug.LogError("BasePopUp.Show: no prefab " + prefabName);
            return default(T);
        }
        Transform popup = Instantiate(prefab);
        Transform canvas = GameObject.FindGameObjectWithTag("Canvas").transform;
        popup.SetParent(canvas);
        popup.SetAsLastSibling();
        // Reset after SetParent, which keeps the world transform.
        popup.localScale = Vector3.one;
        popup.localPosition = Vector3.zero;

        BasePopUp basePopUp = popup.GetComponent<BasePopUp>();
        if (basePopUp)
        {
            basePopUp.m_StartPos = startPos;
        }
        return popup.GetComponent<T>();
    }

    protected virtual IEnumerator Start()
    {
        Messenger.AddListener("event_unlock_content", OnUnlockContents);

        // The pop-up stays hidden at zero scale until the open animation.
        Vector3 endPosition = transform.localPosition;
        transform.localScale = Vector3.zero;

        while (checkViewLoaded && !checkViewLoaded.isPreloaded)
        {
            yield return null;
        }
        if (m_Closing)
        {
            yield break;
        }

        OnStart();

        AudioManager.Instance.PlaySoundEffect("UI/pop_up_open", 1);
        if (m_StartPos)
        {
            // Grows out of the start point while moving to the centre.
            transform.position = m_StartPos.position;
            transform.DOLocalMove(endPosition, AnimationTime).SetEase(Ease.OutQuart);
        }
        yield return transform.DOScale(Vector3.one, AnimationTime).SetEase(Ease.OutBack).WaitForCompletion();

        // A Close during the open animation kills it; OnShow is then skipped.
        if (!m_Closing)
        {
            OnShow();
        }
    }

    protected virtual void OnStart()
    {
    }

    protected virtual void OnShow()
    {
    }

    protected virtual void OnClose()
    {
    }

    /// <summary>
    /// Called on "event_unlock_content" while the pop-up exists.
    /// </summary>
    protected virtual void OnUnlockContents()
    {
    }

    /// <summary>
    /// Unlocks every ToolIconButton under icons, inactive ones included.
    /// </summary>
    protected void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            foreach (var icon in icons.GetComponentsInChildren<ToolIconButton>(true))
            {
                icon.Unlock(false);
            }
        }
    }

    /// <summary>
    /// Disables the pop-up at once (handlers check enabled), then shrinks it away; OnClose,
    /// onCloseEvent and the destroy follow the animation. A second call while closing does nothing.
    /// </summary>
    public void Close()
    {
        if (m_Closing)
        {
            return;
        }
        m_Closing = true;
        enabled = false;

        AudioManager.Instance.PlaySoundEffect("UI/pop_up_close", 1);
        transform.DOKill();
        transform.DOScale(Vector3.zero, AnimationTime).SetEase(Ease.InBack).OnComplete(() =>
        {
            OnClose();
            onCloseEvent.Invoke();
            Destroy(gameObject);
        });
    }

    protected virtual void OnDestroy()
    {
        Messenger.RemoveListener("event_unlock_content", OnUnlockContents);
    }
}
