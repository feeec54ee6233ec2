/*
 * Shows a full-screen loading overlay built from a Resources prefab and removes it on a timer.
 * Show instantiates the prefab under the object tagged "Canvas" and stores the two callbacks.
 * Start then fades the mask in, calls OnShow, fills the display image over stayTime, shrinks the
 * image, calls OnHide, fades the mask out and destroys itself.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class LoadingMask : MonoBehaviour
{
    public event System.Action OnShow;
    public event System.Action OnHide;

    public Image maskImage;
    public Image displayImage;

    /// <summary>
    /// With the default of 2 s, OnShow fires at about 0.2 s, OnHide at about 2.7 s, and the object
    /// is gone near 2.8 s.
    /// </summary>
    public float stayTime = 2.0f;

    public static LoadingMask Show(System.Action onshow,System.Action onhide)
    {
        var _transform = Instantiate(Resources.Load<Transform>("LoadingMask"));
        GameObject canvasObj = GameObject.FindGameObjectWithTag("Canvas");
        _transform.SetParent(canvasObj.transform);
        _transform.localScale = Vector3.one;
        _transform.localPosition = Vector3.zero;
        LoadingMask mask = _transform.GetComponent<LoadingMask>();
        mask.OnShow = onshow;
        mask.OnHide = onhide;
        return mask;
    }

    void Start()
    {
        Show();
    }

    void Show()
    {
        maskImage.DOFade(1, 0.2f).OnComplete(() =>
        {
            if (OnShow != null)
            {
                OnShow();
            }
            StartCoroutine(Wait());
        });
    }

    IEnumerator Wait()
    {
        DOTween.To(() =>
        {
            return displayImage.fillAmount;
        }, (fill) =>
        {
            displayImage.fillAmount = fill;
        }, 1, stayTime);
        yield return new WaitForSeconds(stayTime);
        Hide();
    }

    void Hide()
    {
        displayImage.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() =>
        {
            if (OnHide != null)
            {
                OnHide();
            }
            maskImage.DOFade(0, 0.1f).OnComplete(()=> {
                Destroy(gameObject);
            });
        });
    }

    void Update()
    {

    }
}
