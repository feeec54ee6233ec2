using UnityEngine;
using DG.Tweening;

/// <summary>
/// The second bar. Once an icon has been picked its "CloseBtn" child pops in, so the choice can be
/// confirmed; HideSecondBar hides the button again.
/// </summary>
public class SecondScrollView : MonoBehaviour
{
    public void CloseBtnAnimation()
    {
        Transform closeBtn = transform.Find("CloseBtn");
        // Only a hidden button pops in, so further picks leave it as it is.
        if (closeBtn == null || closeBtn.gameObject.activeSelf)
        {
            return;
        }
        closeBtn.gameObject.SetActive(true);
        closeBtn.localScale = Vector3.zero;
        closeBtn.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
    }
}
