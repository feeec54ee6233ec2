/*
 * Drives a popup where the player picks one of the tool buttons under btnsParent. Awake collects
 * the buttons, hides them at zero scale, records each one's layout position by name and moves it
 * to the world origin. OnStart runs BtnsAnimation, which flies the buttons back to their recorded
 * spots and pops them in while a block layer stops input. A click highlights the button, stores
 * its 1-based sibling position as the current interaction and offers a next-step button that
 * creates a Level4 loading and closes the popup. Closing raises OnSlimeInteractionConfirm only if
 * a button was picked.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class ChooseSlimeInteractionPopupConrtoller : BasePopUp
{
    [Space]
   
    public RectTransform btnsParent;
    /// <summary>
    /// Filled in Awake; the click handler uses each button's sibling order, not its place in this
    /// array.
    /// </summary>
    private ToolIconButton[] btns;

    public ParticleSystem smallParticle;

    ToolIconButton lastCloseBtn;

    /// <summary>
    /// Stays -1 until a button is clicked, so OnClose can tell "nothing picked" (not above 0) from
    /// a real choice.
    /// </summary>
    int nowClickIndex = -1;

    //按钮的初始位置
    Dictionary<string, Vector3> cachedBtnPosition = new Dictionary<string, Vector3>();

    //每个按钮对应的声音
    string[] soundsName = new string[] { "poking", "jiggle", "squish", "press", "strech", "sticky", "slice" };

    public event Action<int> OnSlimeInteractionClick;
    public event Action<int> OnSlimeInteractionConfirm;

    #region MonaBehaviour

    private void Awake()
    {
        btns = btnsParent.GetComponentsInChildren<ToolIconButton>();
        foreach (var btn in btns)
        {
            // A C# foreach variable is fresh on each pass, so every listener gets its own button.
            btn.onClickEvent.AddListener(() => OnToolIconButtonClick(btn));
            btn.transform.localScale = Vector3.zero;
            //记录按钮的位置
            cachedBtnPosition[btn.name] = btn.transform.localPosition;

            // Set after the local position is cached, so BtnsAnimation moves each button from the
            // origin back to its layout spot.
            btn.transform.position = Vector3.zero;
        }
    }

    IEnumerator BtnsAnimation()
    {
        //拦截点击层
        BlockLayer.Show("BlockLayer2");
        // Spins the buttons' parent two full turns over 2 seconds, relative to its current
        // rotation.
        btns[0].transform.parent.DOLocalRotate(new Vector3(0, 0, 720), 2).SetRelative();

        for (int i = 0; i < btns.Length; i++)
        {
            var t = btns[i].transform;
            // The button named btn_4 skips the move and the 0.3 s wait, so it only scales in where
            // Awake left it.
            if (t.name != "btn_4")
            {
                t.DOLocalMove(cachedBtnPosition[t.name], 0.4f).SetEase(Ease.OutBack);
                AudioManager.Instance.PlaySoundEffect("UI/tray_in");
                yield return new WaitForSeconds(0.3f);
            }
            // Once grown, each button bobs 10 units up and down forever as a relative yoyo loop.
            t.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                //添加上下浮动效果
                t.DOLocalMoveY(10, 1).SetRelative().SetLoops(-1, LoopType.Yoyo);
            });
        }

        yield return new WaitForSeconds(0.3f);

        BlockLayer.Remove();
    }

    #endregion

    #region Event
    /// <summary>
    /// Static, so the intro voice alternates across every popup shown: the first plays Vo/11, the
    /// next Vo/12, and so on.
    /// </summary>
    static bool SwitchSound = false;

    public void OnToolIconButtonClick(ToolIconButton btn)
    {
        //显示被点击的图片 关闭上一次的框
        if (lastCloseBtn)
        {
            lastCloseBtn.GetComponent<DisplaySpriteFrames>().displayIndex = 0;
        }
        btn.GetComponent<DisplaySpriteFrames>().displayIndex = 1;
        lastCloseBtn = btn;
        //点击了图片的第几张
        int index = btn.transform.GetSiblingIndex() + 1;

        //播放其对应的声音
        AudioManager.Instance.PlaySoundEffect("Vo/" + soundsName[index - 1]);


        nowClickIndex = index;
        RoleManager.Instance.currentInteraction = (RoleManager.SlimeInteraction)nowClickIndex;

        smallParticle.transform.position = btn.transform.position;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
        smallParticle.Play();

        // Runs on every click; the callback reads nowClickIndex when it fires, so it uses the
        // latest choice.
        GamePageManager.gamePageInstance.baseGameUIController.ShowNextStepBtn(() =>
        {
            //新建一个Loading切场景
            Loading l = Loading.Create("Level4");

            //弹广告
            if (nowClickIndex < 3)
            {
                l.OnLoadStart += (obj) =>
                {
                    if (!PluginManager.Instance.IsAdRemovedByIAP)
                    {
                        PluginManager.Instance.adsPlugin.ShowAd(2722);
                    }
                };
            }

            Close();
        });
    }

    #endregion

    protected override void OnUnlockContents()
    {
        foreach (RectTransform rt in btnsParent)
        {
            UnlockToolIcons(rt);
        }
    }

    protected override IEnumerator Start()
    {
        // Assigned before delegating; the base coroutine's enumerator is returned for Unity to
        // run.
        checkViewLoaded = GamePageManager.gamePageInstance.baseGameViewController;

        return base.Start();
    }

    #region BasePopup

    protected override void OnStart()
    {
        base.OnStart();

        StartCoroutine(BtnsAnimation());

        //播放声音
        if (SwitchSound)
        {
            AudioManager.Instance.PlaySoundEffect("Vo/12");
        }
        else
        {
            AudioManager.Instance.PlaySoundEffect("Vo/11");
        }

        SwitchSound = !SwitchSound;
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnClose()
    {
        base.OnClose();

        // Confirms only after a pick, passing the same 1-based index given to RoleManager.
        if (nowClickIndex > 0)
        {
            //调选择完了的事件
            OnSlimeInteractionConfirm?.Invoke(nowClickIndex);
        }
    }

    #endregion
}
