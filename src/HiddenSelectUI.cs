/*
 * Drives a hidden-object search panel. Start pairs the children of hiddContent with the targets of
 * targetHiddContent, so entry i of one list matches entry i of the other. The targets come from a
 * HiddenContent component's array when one is present, or else from the children. Clicking a
 * remaining target animates and destroys it, updates the counter and removes both paired entries;
 * when none remain, OnAllFinished fires and the panel slides away. The hint button pulses a random
 * remaining target and then stays disabled for promptInterval seconds, which Update counts down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class HiddenSelectUI : MonoBehaviour {
    public Image btnPrompt;
    /// <summary>
    /// Seconds elapsed since the hint button was disabled; it is reset to zero when the button is
    /// re-enabled.
    /// </summary>
    float _promptTimeDelta = 0;
    public float promptInterval = 5;
    public Transform hiddContent;
    List<Transform> hiddContentList;
    public Transform targetHiddContent;
    List<Transform> targetHiddContentList;
    public Particle2DSystem hintParticle;
    public Text countText;
    public Text totalText;
    int _totalCount = 0;
    public event Action OnAllFinished;
	// Use this for initialization
	void Start () {
        btnPrompt.GetComponent<UITouchScale>().onTouchClick.AddListener(OnPromptClick);

        hiddContentList = new List<Transform>();
        for (int i = 0; i < hiddContent.childCount; i++)
        {
            hiddContentList.Add(hiddContent.GetChild(i));
        }

        targetHiddContentList = new List<Transform>();
        HiddenContent hc = targetHiddContent.GetComponent<HiddenContent>();
        if(hc != null)
        {
            for (int i = 0; i < hc.hiddenContent.Length; i++)
            {
                targetHiddContentList.Add(hc.hiddenContent[i]);
            }
        }
        else
        {
            for (int i = 0; i < targetHiddContent.childCount; i++)
            {
                targetHiddContentList.Add(targetHiddContent.GetChild(i));
            }
        }

        _totalCount = targetHiddContentList.Count;
        totalText.text = _totalCount.ToString();
    }

    public void OnPromptClick()
    {
        btnPrompt.raycastTarget = false;
        btnPrompt.color = Color.gray;
        AudioManager.Instance.PlaySoundEffect("Sounds/LV4/hint");
        OnPrompt();
    }
    void OnPrompt()
    {
        if (hiddContentList.Count == 0)
            return;
        // ClickDone removes the same index from both lists on every find, so their counts stay
        // equal and the random index is valid for targetHiddContentList.
        int rndIndex = UnityEngine.Random.Range(0, hiddContentList.Count);
        Transform target = targetHiddContentList[rndIndex];
        PromptAnimation(target);
    }
    void PromptAnimation(Transform target , bool disable = false)
    {
        float strength = 0.2f;
        Vector3 localScale = Vector3.one;
        float duration = 0.5f; 
        Sequence sequence = DOTween.Sequence();
        // With strength 0.2 the target grows to 1.2 in 0.25 s and returns to 1 in the next 0.25 s.
        // When disable is set, it then shrinks to zero in 0.25 s and is destroyed.
        sequence.Append(target.DOScale(localScale * (1 + strength), duration / 2.0f));
        sequence.Append(target.DOScale(new Vector3(localScale.x, localScale.y, 1), duration / 2.0f));
        if(disable)
        {
            sequence.Append(target.DOScale(Vector3.zero, duration / 2.0f));
            sequence.OnComplete(() =>
            {
                Destroy(target.gameObject);
            });
        }
        sequence.Play();

        hintParticle.transform.position = target.position;
        hintParticle.Play();
    }
    private void Update()
    {
        if(btnPrompt.raycastTarget == false)
        {
            _promptTimeDelta += Time.deltaTime;
            // With the default interval of 5, the button becomes clickable again on the first
            // frame after more than 5 seconds have passed.
            if(_promptTimeDelta > promptInterval)
            {
                btnPrompt.raycastTarget = true;
                _promptTimeDelta = 0;
                btnPrompt.color = Color.white;
            }
        }
    }
    void ClickDone(int index)
    {
        Transform hiddConton = hiddContentList[index];
        hiddConton.GetChild(0).DOScale(Vector3.one, 0.5f);
        Transform targetHiddConton = targetHiddContentList[index];

        // Every target needs a DisplaySpriteFrames component; its displayIndex is advanced by one
        // when the target is found.
        targetHiddConton.GetComponent<DisplaySpriteFrames>().displayIndex += 1;
        targetHiddConton.DOLocalMoveZ(-2, 0.1f).SetRelative();
        targetHiddConton.DORotate(new Vector3(0, 0, 360), 0.5f).SetRelative();
        PromptAnimation(targetHiddConton , true);
        hiddContentList.Remove(hiddConton);
        targetHiddContentList.Remove(targetHiddConton);

        // The found count is the total minus the remaining targets. For example, with 5 targets
        // and 3 left after this removal, the counter shows 2.
        countText.text = (_totalCount - targetHiddContentList.Count).ToString();
        totalText.text = _totalCount.ToString();

        Level2.LevelPageManager.Instance.HideFingerTip();
        if (targetHiddContentList.Count == 0)
        {
            // Raised only when something has subscribed to OnAllFinished.
            if (OnAllFinished != null) OnAllFinished();
            Dismiss(1);
        }
    }
    void OnClick(SpriteLayerInputManager.TouchEvent evt)
    {
        // Clicks on objects that are not remaining targets are ignored, including targets already
        // found.
        if(!targetHiddContentList.Contains(evt.pointerOnObject.transform))
        {
            return;
        }
        print("OnClick " + evt.pointerOnObject.name);
        int index = 0;
        if (targetHiddContent.GetComponent<HiddenContent>() == null)
        {
            // Without a HiddenContent component, the index comes from
            // DisplayGameObjects.GetIndexInParent before anything changes. The collider is then
            // destroyed and the object detached from targetHiddContent, so the remaining children
            // stay in step with the list that ClickDone shrinks.
            index = DisplayGameObjects.GetIndexInParent(evt.pointerOnObject);
            Destroy(evt.pointerOnObject.GetComponent<Collider2D>());
            evt.pointerOnObject.transform.parent = null;
        }
        else
            index = targetHiddContentList.IndexOf(evt.pointerOnObject.transform);
        ClickDone(index);

        AudioManager.Instance.PlaySoundEffect("Sounds/LV4/correct");
        Level2.LevelPageManager.Instance.PlayRandomSound();
    }
    void OnClickNone(SpriteLayerInputManager.TouchEvent evt)
    {
        print("OnClickNone ");
        AudioManager.Instance.PlaySoundEffect("Sounds/LV4/wrong");
    }
    void OnDown(SpriteLayerInputManager.TouchEvent evt)
    {
    }
    void OnUp(SpriteLayerInputManager.TouchEvent evt)
    {
    }
    void Dismiss(float delay)
    {
        AudioManager.Instance.PlaySoundEffect("UI/button_common", 1);
        RectTransform rectTransform = GetComponent<RectTransform>();
        // After the delay, the panel moves 450 units down from its current anchored position with
        // an InBack ease, then destroys itself.
        rectTransform.DOAnchorPosY(-450, 0.4f).SetRelative().SetDelay(delay).SetEase(Ease.InBack).OnComplete(()=> {
            Destroy(gameObject);
        });
    }
}
