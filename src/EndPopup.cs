/*
 * Shows an end-of-level popup loaded from Resources and parented to the Canvas. Start fades the
 * background and plays the armature's "2work" animation. When that ends, StartText types out each
 * text with its sound, taking items from the front of the three lists and chaining through tween
 * completion. When any list runs out, the next button pops in and pulses, and a tap shrinks it and
 * raises OnFinished.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EndPopup : MonoBehaviour
{
    //文字突然弹出来 伴随文字的音效

    //完成回调
    public event System.Action OnFinished;

    public Bone2D.Armature mainArmature;
    //需要弹出的文字框
    public List<Text> textGroup;

    public List<string> textStringGroup;
    //声音
    public List<AudioClip> soundsGroup;
    //遮罩
    public Image bgImage;
    //显示
    public static EndPopup Show()
    {
        Transform t = Transform.Instantiate(Resources.Load<Transform>("EndPopup"));
        // Needs a scene object tagged "Canvas".
        GameObject c = GameObject.FindGameObjectWithTag("Canvas");
        t.SetParent(c.transform);
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        return t.GetComponent<EndPopup>();
    }

    public UITouchScale nextButton;

    void Awake()
    {
        nextButton.transform.localScale = Vector3.zero;
        nextButton.onTouchClick.AddListener(OnNextClick);
    }

    // Start is called before the first frame update
    void Start()
    {
        //播放动画
        bgImage.DOFade(0.5f, 0.2f);
        StartAnimation();
    }

    public void StartAnimation()
    {
        mainArmature.PlayAnimation("2work",()=> {
            StartText();
        });

    }

    void StartText()
    {
        // Stops at the shortest of the three lists, so extra entries in the longer ones are never
        // shown.
        if(textGroup.Count >0 && textStringGroup.Count > 0 && soundsGroup.Count > 0)
        {
            //转移显示
            string str = textStringGroup[0];
            Text text = textGroup[0];

            //同时播放声音
            AudioClip sound = soundsGroup[0];
            // Typing lasts 80% of the clip, e.g. a 2 s clip types over 1.6 s after a 0.3 s delay,
            // and the sound starts as the typing starts.
            text.DOText(str, sound.length * 0.8f).OnComplete(() =>
            {
                //再播放
                StartText();
            }).SetDelay(0.3f).OnStart(() => AudioManager.Instance.PlaySoundEffect(sound));

            // The closures already hold str, text and sound, so removing them here is harmless;
            // the lists are used up, and the next StartText call takes the next item.
            textGroup.RemoveAt(0);
            textStringGroup.RemoveAt(0);
            soundsGroup.RemoveAt(0);
        }
        else
        {
            //弹出反应按钮
            nextButton.transform.DOScale(Vector3.one * 1.2f, 0.2f).OnComplete(()=> {
               
                //刷新按键的特效
                nextButton.transform.DOScale(Vector3.one, 0.7f).SetLoops(-1, LoopType.Yoyo);
                Level1.LevelPageManager.Instance.PlayQuanpingsmallParticleAt(nextButton.transform);
            });
        }
    }

    //点击下一步
    void OnNextClick()
    {
        // Stops the endless pulse loop so it can't fight the shrink.
        DOTween.Kill(nextButton.transform);
        nextButton.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(() => { if (OnFinished != null) { OnFinished(); } });
    }

    // Update is called once per frame
    void Update()
    {

    }
}
