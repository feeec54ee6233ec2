using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The next-level summary on the finish page. Show plays it for a fixed duration; it ends in
/// exactly one of OnFinished (it ran out) or OnSkiped (the skip button was tapped).
/// </summary>
public class SummaryDisplayUI : MonoBehaviour
{
    /// <summary>
    /// Seconds the summary plays before it finishes by itself.
    /// </summary>
    public float duration = 5f;

    public event Action OnFinished;
    public event Action OnSkiped;

    bool m_Playing;

    public void Show()
    {
        m_Playing = true;
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(duration);
        if (m_Playing)
        {
            m_Playing = false;
            if (OnFinished != null)
            {
                OnFinished();
            }
        }
    }

    /// <summary>
    /// The skip button; ignored unless the summary is playing.
    /// </summary>
    public void OnSkipClick()
    {
        if (!m_Playing)
            return;
        m_Playing = false;
        StopAllCoroutines();
        AudioManager.Instance.PlaySoundEffect("UI/button_common", 1);
        if (OnSkiped != null)
        {
            OnSkiped();
        }
    }
}
