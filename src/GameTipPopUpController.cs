/*
 * Runs a modal tip popup. Awake hides it, and Show pauses the game through Director.EVENT_PAUSE,
 * sets the text and animates the mask and panel in. Closing animates them out, resumes the game,
 * runs the callbacks and destroys the object. CreateAlert builds a popup from the GameTipAlertPop
 * resource under the object tagged Canvas, returning null when the resource is missing. The static
 * instance points at the latest awakened popup and is cleared when one is destroyed.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DG.Tweening.Plugins.Options;

public class GameTipPopUpController : MonoBehaviour {
    public static GameTipPopUpController instance;
    public Image mask;
    public RectTransform container;
    public Text word;

    public event Action OnCallBack;

    private void Awake()
    {
        instance = this;
        Color color = mask.color;
        color.a = 0;
        mask.color = color;

        container.localScale = Vector3.zero;
    }
    public void Show(string tip , Action callBack)
    {
        Messenger.DispatchEvent(Director.EVENT_PAUSE);
        Messenger.DispatchEvent("event_popup");
        word.text = tip;
        mask.DOFade(0.5f, 0.25f);
        AudioManager.Instance.PlaySoundEffect("UI/pop_up_open", 1);
        container.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.2f);
        // The callback is added rather than replacing the old one, so every callback passed to
        // Show on this popup runs once on close.
        OnCallBack += callBack;
    }
    public void OnClickClose()
    {
        if(enabled)
        {
            AudioManager.Instance.PlaySoundEffect("UI/button_common", 1); 
            Close();
        }
    }
    void Close()
    {
        // Clearing enabled makes OnClickClose ignore further clicks while the close animation
        // runs.
        enabled = false;
        mask.DOFade(0, 0.25f);

        AudioManager.Instance.PlaySoundEffect("UI/pop_up_close", 1);
        container.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(()=> {
            Messenger.DispatchEvent(Director.EVENT_RESUME);
            if(OnCallBack != null)
            {
                OnCallBack();
            }
            Destroy(gameObject);
        });
    }

    
    public static GameTipPopUpController CreateAlert()
    {
        RectTransform prefab = Resources.Load<RectTransform>("GameTipAlertPop");
        if (prefab)
        {
            RectTransform prefabInstance = RectTransform.Instantiate(prefab);
            prefabInstance.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
            prefabInstance.localScale = Vector3.one;
            prefabInstance.localPosition = Vector3.zero;
            return prefabInstance.GetComponent<GameTipPopUpController>();
        }
        return null;
    }
    private void OnDestroy()
    {
        instance = null;
    }
}
