/*
 * Runs the in-game UI of a level: Awake finds the buttons, side bars and icon groups by name, then
 * a coroutine waits for the game page to exist and finish preloading before it wires every drag
 * tool and every secondary icon to the game page's view controller. Those links use SendMessage
 * with method names built from object names, so the names of the scene objects and of the
 * controller's methods must match. The first and second bars slide along anchored X: they rest at
 * 103 and hide at -130. Opening the second bar moves one icon group into its scroll content, and
 * closing it resets that group's toggles. Hand tips, the next, previous and share buttons and the
 * static slide helpers give level scripts small animated cues.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class BaseGameUIController : MonoBehaviour
{
    public RectTransform btnHome;
    public RectTransform btnStore;
    public RectTransform btnMoregame;
    public RectTransform btnShare;
    public RectTransform btnPrev;
    public RectTransform btnNext;
    public RectTransform firstBar;
    public RectTransform secondBar;
    public RectTransform m_SecondContent;

    public RectTransform handTip;
    public RectTransform handClickTip;
    
    /// <summary>
    /// Awake fills this and the next two bottom-anchor fields from the Bottom_Anchor hierarchy, so
    /// they stay hidden in the Inspector.
    /// </summary>
    [HideInInspector]
    public RectTransform bottomFirstBar;//同firstBar
    [HideInInspector]
    public RectTransform bottomSecondBar;//同secondBar
    [HideInInspector]
    public RectTransform m_BottomSecondContent;//同m_SecondContent
    
    /// <summary>
    /// Holds the looping hand-tip sequence, so the next show or hide can kill it before anything
    /// else changes the hand.
    /// </summary>
    Sequence m_HandTipQue;

    [Header("【自动查找Canvas下所有UGUIDrag】")]
    public UGUIDrag[] tools;

    [Header("【自动查找LayoutGroup")]
    public List<HorizontalOrVerticalLayoutGroup> SecondIcons = new List<HorizontalOrVerticalLayoutGroup>();

    /// <summary>
    /// Opening a second bar returns earlier icon groups here, whichever anchor they came from.
    /// </summary>
    Transform secondIconParent;
    Transform secondIconParentBottom;

    /// <summary>
    /// The anchored X where a bar rests when shown. barHidePosX is the X it slides to when hidden,
    /// outside the visible area.
    /// </summary>
    float firstBarStayPosX = 103;
    float secondBarStayPosX = 103;
    float barHidePosX = -130;
    protected virtual void Awake()
    {
        // Prev and Next start at zero scale and inactive, so their show methods can grow them from
        // nothing with DOScale.
        btnPrev = SetupReference("PrevBtn", false);
        btnShare = SetupReference("ShareBtn");
        btnNext = SetupReference("NextBtn", false);
        btnStore = SetupReference("StoreBtn");
        btnMoregame = SetupReference("MoreBtnInGame");
        btnHome = SetupReference("HomeBtn");
        // Home and Store are wired once here. Both lines assume the buttons were found and carry a
        // UITouchScale.
        btnHome.GetComponent<UITouchScale>().onTouchClick.AddListener(OnHomeClick);
        btnStore.GetComponent<UITouchScale>().onTouchClick.AddListener(OnStoreClick);
        handTip = transform.Find("HandUITip").GetComponent<RectTransform>();
        handClickTip = transform.Find("HandClickTip").GetComponent<RectTransform>();

        // Each bar and content lookup is optional. A missing path leaves the field as it is, and
        // only the later show and hide calls need it.
        var first = transform.Find("Left_Anchor/FirstBar");

        if (first)
        {
            firstBar = first.GetComponent<RectTransform>();
        }

        var second = transform.Find("Left_Anchor/SecondBar");
        if (second)
        {
            secondBar = second.GetComponent<RectTransform>();
        }

        if (secondBar)
        {
            var content = secondBar.Find("ScrollBar/Viewport/Content");
            if (content)
            {
                m_SecondContent = content.GetComponent<RectTransform>();
            }
        }
        secondIconParent = transform.Find("Left_Anchor/SecondIcons");
        if (secondIconParent != null)
        {
            // Groups under inactive children are skipped, because GetComponentsInChildren is
            // called without includeInactive.
            SecondIcons.AddRange(secondIconParent.GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>());
        }

        var bottomFirst = transform.Find("Bottom_Anchor/FirstBar");

        if (bottomFirst)
        {
        bottomFirstBar = bottomFirst.GetComponent<RectTransform>();
        }

       var bottomSecond = transform.Find("Bottom_Anchor/SecondBar");
        if (bottomSecond)
        {
            bottomSecondBar = bottomSecond.GetComponent<RectTransform>();
        }

        if (bottomSecondBar)
        {
            var content = bottomSecondBar.Find("ScrollBar/Viewport/Content");
            if (content)
            {
                m_BottomSecondContent = content.GetComponent<RectTransform>();
            }
        }
        secondIconParentBottom = transform.Find("Bottom_Anchor/SecondIcons");
        if (secondIconParentBottom != null)
        {
            SecondIcons.AddRange(secondIconParentBottom.GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>());
        }
        // true includes inactive tools, so tools that are hidden when the level starts are still
        // wired.
        tools = transform.GetComponentsInChildren<UGUIDrag>(true);
        // Wiring has to wait for GamePageManager, so it runs in a coroutine and not here in Awake.
        StartCoroutine(SetupToolsAndSecondIcons());
    }

    #region 初始化

    /// <summary>
    /// GameObject.Find searches the whole scene and only returns active objects. When active is
    /// false, the button is also collapsed to zero scale and deactivated. Returns null when no
    /// object has that name.
    /// </summary>
    RectTransform SetupReference(string tName, bool active = true)
    {
        GameObject tGO = GameObject.Find(tName);
        if (tGO)
        {
            RectTransform tRT = tGO.GetComponent<RectTransform>();
            if (!active)
            {
                tRT.localScale = Vector3.zero;
                tRT.gameObject.SetActive(false);
            }
            return tRT;
        }

        return null;
    }

    void Start()
    {
    }

    /// <summary>
    /// Home goes back to the map behind the loading screen.
    /// </summary>
    void OnHomeClick()
    {
        // The second argument and the loading delay are passed straight to AudioManager and
        // Loading.
        AudioManager.Instance.PlaySoundEffect("UI/button_common", 1);
        Loading.Create("MapPage", 0.5f);
    }

    /// <summary>
    /// Store opens the shop, unless it is already open.
    /// </summary>
    void OnStoreClick()
    {
        // A non-null instance means the shop popup is already showing, so a second tap does
        // nothing and plays no sound.
        if (IapPopUp.Instance)
            return;
        AudioManager.Instance.PlaySoundEffect("UI/button_common", 1);
        BasePopUp.Show<IapPopUp>("IapPopUp");
    }

    /// <summary>
    /// The order matters. Tools are wired as soon as the game page exists, because they only need
    /// its controller. Dynamic icons need preLoaded, because their config and the cached sprites
    /// come from preloading. Secondary icons are wired last, so the dynamically built groups are in
    /// SecondIcons too.
    /// </summary>
    IEnumerator SetupToolsAndSecondIcons()
    {
        while (GamePageManager.gamePageInstance == null)
        {
            yield return null;
        }
        SetupAllTools();
        while (!GamePageManager.gamePageInstance.preLoaded)
        {
            yield return null;
        }
        // Null entries in the config are skipped. Every other entry builds a group under the
        // left-anchor parent and joins SecondIcons.
        if (GamePageManager.gamePageInstance.dyCreateSecondIconConfig != null)
        {
            foreach (DyIcons.DyIconsConfig iconConfig in GamePageManager.gamePageInstance.dyCreateSecondIconConfig)
            {
                if (iconConfig == null)
                {
                    continue;
                }

                iconConfig.cachedSprites = BasePageManager.cachedSprite;
                var icons = DyIcons.CreateIcons(iconConfig, secondIconParent);
                SecondIcons.Add(icons.GetComponent<HorizontalOrVerticalLayoutGroup>());
            }
        }
        // Holds the final wiring step until this frame has finished rendering.
        yield return new WaitForEndOfFrame();
        SetupSecondIcons();
    }
    void SetupAllTools()
    {
        SetUpAllDragTools();
    }

    protected void SetUpAllDragTools()
    {
        // Only video-locked tools use this, as an id prefix. For example, level 3 and a tool named
        // BrushTool give Level3_tool_BrushTool.
        string levelName = "Level" + GamePageManager.gamePageInstance.currentLevelIndex;
        string IDString = string.Empty;

        string log = "#region 工具组\n";
        IDString += log;

        foreach (var drag in tools)
        {
            // Tools are registered under their GameObject name, so the controller can look them up
            // by name.
            GamePageManager.gamePageInstance.baseGameViewController.allToolsDic.Add(drag.name, drag);

            var dragTool = drag.GetComponent<BaseTool>();
            var cTool = drag.GetComponent<CollisionTriggerTool>();
            var checkTool = drag.GetComponent<UIToolCompleteCheck>();
            var fTool = drag.GetComponent<FoamTool>();
            var fcTool = drag.GetComponent<FoamCleanTool>();
            var sTool = drag.GetComponent<ScribbleTool>();
            var scTool = drag.GetComponent<ScribbleCleanTool>();

            // Drops the last four characters of the object name. For example, SpongeTool gives
            // Sponge, and then OnToolSpongeStart and OnSpongeComplete. The name must have at least
            // four characters, or Substring throws.
            string id = drag.name.Substring(0, drag.name.Length - 4);
            // These strings are declared inside the loop, so each lambda captures the name of its
            // own tool.
            string hoverMethodName = string.Empty;
            string clickMethodName = string.Empty;

            if (checkTool)
            {
                GamePageManager.gamePageInstance.baseGameViewController.checkTools.Add(checkTool);
                if (checkTool.clickTool)
                {
                    clickMethodName = "OnTool" + id + "Click";
                }

                if (!string.IsNullOrEmpty(clickMethodName))
                {
                    // This SendMessage has no DontRequireReceiver option, so Unity reports an
                    // error if the controller has no matching OnTool…Click method. Hover and the
                    // Complete messages below work the same way.
                    checkTool.OnClickToolClick.AddListener(() => GamePageManager.gamePageInstance.baseGameViewController.SendMessage(clickMethodName, checkTool));
                }
            }
            if (dragTool)
            {
                // Start and End each send two optional messages: one for this tool, then the
                // generic OnToolsStart or OnToolsEnd. The argument is this tool's
                // CollisionTriggerTool, which is null when the tool has none.
                var toolStartMethodName = "OnTool" + id + "Start";
                dragTool.onToolStart.AddListener(() => {
                    GamePageManager.gamePageInstance.baseGameViewController.SendMessage(toolStartMethodName, cTool, SendMessageOptions.DontRequireReceiver);
                    GamePageManager.gamePageInstance.baseGameViewController.SendMessage("OnToolsStart", cTool, SendMessageOptions.DontRequireReceiver);
                });

                var toolEndMethonName = "OnTool" + id + "End";

                dragTool.onToolEnd.AddListener(() =>
                {
                    GamePageManager.gamePageInstance.baseGameViewController.SendMessage(toolEndMethonName, cTool, SendMessageOptions.DontRequireReceiver);
                    GamePageManager.gamePageInstance.baseGameViewController.SendMessage("OnToolsEnd", cTool, SendMessageOptions.DontRequireReceiver);
                });

                // Every drag tool gets the same shared hand-tip object.
                dragTool.dragHideTip = GamePageManager.gamePageInstance.baseGameUIController.handTip.gameObject;
            }
            if (cTool)
            {
                hoverMethodName = "OnTool" + id + "Hover";

                cTool.onHoverCollisionsEvt.AddListener(() => GamePageManager.gamePageInstance.baseGameViewController.SendMessage(hoverMethodName, cTool));

                var hoverOutMethodName = "OnTool" + id + "HoverOut";
                cTool.onHoverOutCollisionsEvt.AddListener(() => GamePageManager.gamePageInstance.baseGameViewController.SendMessage(hoverOutMethodName, cTool, SendMessageOptions.DontRequireReceiver));

                if (cTool.lockType == BaseTool.LockType.Video)
                {
                    // Video-locked tools get an id that is unique to the level, built from
                    // levelName and the tool name.
                    cTool.id = levelName + "_tool_" + cTool.name;
                }
            }
            if (fTool)
            {
                // The four tool kinds below send the same On{id}Complete message and differ only
                // in the event they listen to. Each one passes its own component as the argument.
                var methodName = "On" + id + "Complete";
                fTool.onAddComplete.AddListener(() => GamePageManager.gamePageInstance.baseGameViewController.SendMessage(methodName, fTool));
            }
            if (fcTool)
            {
                var methodName = "On" + id + "Complete";
                fcTool.onCleanComplete.AddListener(() => GamePageManager.gamePageInstance.baseGameViewController.SendMessage(methodName, fcTool));
            }
            if (sTool)
            {
                var methodName = "On" + id + "Complete";
                sTool.OnCheckComplete.AddListener(() => GamePageManager.gamePageInstance.baseGameViewController.SendMessage(methodName, sTool));
            }
            if (scTool)
            {
                var methodName = "On" + id + "Complete";
                scTool.OnCheckComplete.AddListener(() => GamePageManager.gamePageInstance.baseGameViewController.SendMessage(methodName, scTool));
            }

        }
    }

    /// <summary>
    /// The groups are hidden until ShowSecondBar moves one into the bar. RemoveAllListeners clears
    /// anything left from an earlier call before the two listeners are added.
    /// </summary>
    void SetupSecondIcons()
    {
        if (SecondIcons.Count > 0)
        {
            foreach (var icon in SecondIcons)
            {
                icon.gameObject.SetActive(false);
                // Drops the last five characters. For example, HairIcons gives OnChangeHair. Every
                // child of a group must carry a ToolIconButton.
                string changeMethodName = "OnChange" + icon.name.Substring(0, icon.name.Length - 5);
                foreach (Transform t in icon.transform)
                {
                    ToolIconButton btn = t.GetComponent<ToolIconButton>();
                    btn.onClickEvent.RemoveAllListeners();
                    btn.onClickEvent.AddListener(() =>
                    {
                        // The controller gets the clicked button's GameObject. The second listener
                        // then runs the SecondScrollView close animation on the second bar.
                        GamePageManager.gamePageInstance.baseGameViewController.SendMessage(changeMethodName, btn.gameObject);
                    });
                    btn.onClickEvent.AddListener(() =>
                    {
                        secondBar.GetComponent<SecondScrollView>().CloseBtnAnimation();
                    });
                }
            }
        }
    }
    #endregion

    #region 解锁道具与装饰物
    /// <summary>
    /// Unlocks every icon in every collected group, including inactive ones, by calling
    /// Unlock(false) on each ToolIconButton.
    /// </summary>
    public virtual void UnlockToolsAndDecoras()
    {
        foreach (var icon in SecondIcons)
        {
            UnlockToolIcons(icon.GetComponent<RectTransform>());
        }
    }

    void UnlockToolIcons(Transform icons)
    {
        if (icons)
        {
            foreach (var icon in icons.GetComponentsInChildren<ToolIconButton>(true))
            {
                icon.Unlock(false);
            }
        }
    }
    #endregion

    /// <summary>
    /// 隐藏手势动画
    /// </summary>
    public void HideHandTip()
    {
        // Stops the looping sequence and any tween keyed to the hand's GameObject, then hides the
        // hand.
        m_HandTipQue.Kill(false);
        DOTween.Kill(handTip.gameObject);
        handTip.gameObject.SetActive(false);
    }
    /// <summary>
    /// 展示手势动画
    /// </summary>
    /// <param name="startPos"></param>
    /// <param name="endPos"></param>
    /// <param name="during"></param>
    public void ShowHandTip(Vector3 startPos, Vector3 endPos, float during)
    {
        // Any earlier sequence is killed first, so two loops never move the hand at once.
        m_HandTipQue.Kill(false);

        DOTween.Kill(handTip.gameObject);
        handTip.gameObject.SetActive(true);
        // Alpha starts at 0, so the hand fades in at startPos and doesn't pop in at its old spot.
        handTip.GetComponentInChildren<Image>().color = new Color(1, 1, 1, 0);
        handTip.position = startPos;
        // UGUI draws later siblings on top, so the hand renders above the other children of its
        // parent.
        handTip.transform.SetAsLastSibling();
        m_HandTipQue = DOTween.Sequence();
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(1f, 0.2f));
        m_HandTipQue.Append(handTip.DOMove(endPos, during).SetEase(Ease.OutSine));
        m_HandTipQue.Append(handTip.GetComponentInChildren<Image>().DOFade(0f, 0.2f));
        m_HandTipQue.AppendInterval(0.2f);
        // One loop is a 0.2 s fade-in, then the move over during with OutSine, a 0.2 s fade-out
        // and a 0.2 s pause. With during = 3, each loop takes 3.6 s. It restarts until HideHandTip
        // or another ShowHandTip kills it.
        m_HandTipQue.SetLoops(-1, LoopType.Restart);
        m_HandTipQue.Play();
    }

    public void HideHandClickTip()
    {
        handClickTip.gameObject.SetActive(false);
    }
    public void ShowHandClickTip(Vector3 pos)
    {
        // Placed on top, then moved and shown. It doesn't animate and stays until
        // HideHandClickTip.
        handClickTip.transform.SetAsLastSibling();
        handClickTip.transform.position = pos;
        handClickTip.gameObject.SetActive(true);
    }

    #region UI动画
    /// <summary>
    /// 展示上下按钮,付清的按钮等
    /// 如果页面需要延迟出现需要重写该方法
    /// </summary>
    public virtual IEnumerator ShowUI(float delay = 0f)
    {
        // The three sound calls and the staggered button tweens all start after the delay.
        yield return new WaitForSeconds(delay);
        //绳子甩的动画
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.2f);
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1f, 0.4f);

        // Store, Home and More slide to anchored Y -70 with delays of 0, 0.1 and 0.2 s. Share is
        // optional and moves with Store.
        btnStore.DOAnchorPosY(-70, 0.2f).SetEase(Ease.OutBack);
        btnHome.DOAnchorPosY(-70, 0.2f).SetEase(Ease.OutBack).SetDelay(0.1f);
        btnMoregame.DOAnchorPosY(-70, 0.2f).SetEase(Ease.OutBack).SetDelay(0.2f);
        if (btnShare)
        {
            btnShare.DOAnchorPosY(-70, 0.2f).SetEase(Ease.OutBack);
        }
    }

    /// <summary>
    /// 隐藏第一个导航栏
    /// </summary>
    public void HideFirstBar()
    {
        // DOKill stops any show tween still running, so a hide and a show never fight over the
        // bar. The bar is only deactivated after the 0.4 s slide ends.
        firstBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/tray_out");
        firstBar.DOAnchorPosX(barHidePosX, 0.4f).OnComplete(() =>
        {
            firstBar.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// 显示第一个导航栏
    /// </summary>
    public void ShowFirstBar(System.Action callBack = null)
    {
        // Activated before the tween so it is visible while it slides. It arrives at 1.3 s, after
        // the 0.9 s delay and the 0.4 s move, and then the callback runs.
        firstBar.gameObject.SetActive(true);
        firstBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.9f);
        firstBar.DOAnchorPosX(firstBarStayPosX, 0.4f).SetDelay(0.9f).OnComplete(() =>
        {
            callBack?.Invoke();
        });
    }

    /// <summary>
    /// Opens every group whose name matches. If none match, nothing happens.
    /// </summary>
    public void ShowSecondBar(string barName)
    {
        foreach (var icon in SecondIcons)
        {
            if (icon.name == barName)
            {
                ShowSecondBar(icon.GetComponent<RectTransform>());
            }
        }
    }
    public void ShowSecondBar(int index)
    {
        // index must be within SecondIcons, or List indexing throws.
        ShowSecondBar(SecondIcons[index].GetComponent<RectTransform>());
    }
    /// <summary>
    /// 打开第二个导航栏
    /// </summary>
    public void ShowSecondBar(RectTransform bar)
    {
        // Timeline: input is blocked, the first bar leaves from 0.4 to 0.8 s, and the second bar
        // enters from 1.0 to 1.4 s, when the block is removed. The group then drops into place
        // from 1.4 to 2.15 s.
        BlockLayer.Show("BlockLayer2");
        // The group that was showing goes back to its parent, so the content only ever holds the
        // new group.
        ClearSecondBarContent();
        firstBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/tray_out", 1, 0.4f);
        firstBar.DOAnchorPosX(barHidePosX, 0.4f).SetDelay(0.4f).SetEase(Ease.InBack).OnComplete(() =>
        {
            firstBar.gameObject.SetActive(false);
        });
        secondBar.gameObject.SetActive(true);

        bar.gameObject.SetActive(true);
        bar.SetParent(m_SecondContent);
        bar.localScale = Vector3.one;
        // The group starts half its height above its final spot. For a height of 600 it starts at
        // y 300, and the tween at the end brings it to y 0.
        bar.anchoredPosition = new Vector2(0, bar.sizeDelta.y * 0.5f);
        // The content is sized to the group's height and its position reset to zero, so the new
        // group does not inherit the last group's scroll offset.
        m_SecondContent.sizeDelta = new Vector2(m_SecondContent.sizeDelta.x, bar.sizeDelta.y);
        m_SecondContent.anchoredPosition = Vector2.zero;
        secondBar.DOKill();
        AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 1f);
        secondBar.DOAnchorPosX(secondBarStayPosX, 0.4f).SetDelay(1f).OnComplete(() =>
        {
            BlockLayer.Remove();
        });
        bar.DOKill();
        bar.DOAnchorPosY(0, 0.75f).SetDelay(1.4f).SetEase(Ease.InOutSine);
    }

    /// <summary>
    /// 隐藏第二个导航栏
    /// </summary>
    public void HideSecondBar(bool showFirstBar = true)
    {
        // An empty content means no second bar is open, so nothing is blocked, animated or sent.
        if (m_SecondContent.childCount == 0)
        {
            return;
        }
        else
        {
            BlockLayer.Show("BlockLayer2");
            secondBar.DOKill();
            AudioManager.Instance.PlaySoundEffect("UI/tray_out", 1, 0.4f);
            // The second bar leaves from 0.4 to 0.8 s. Its toggles are only reset after that,
            // while the bar is hidden.
            secondBar.DOAnchorPosX(barHidePosX, 0.4f).SetDelay(0.4f).OnComplete(() =>
            {
                foreach (Transform toggleBars in m_SecondContent)
                {
                    ToggleGroup toggleGroup = toggleBars.GetComponent<ToggleGroup>();
                    // A ToggleGroup that doesn't allow switch-off turns the last toggle back on.
                    // Switch-off is allowed only while every toggle is cleared, then turned off
                    // again.
                    toggleGroup.allowSwitchOff = true;
                    foreach (Transform toggle in toggleBars)
                    {
                        //重置所有二级图标
                        toggle.GetComponent<Toggle>().isOn = false;
                    }
                    toggleGroup.allowSwitchOff = false;
                }
                secondBar.gameObject.SetActive(false);

                //隐藏二级导航栏上关闭按钮
                Transform obj = secondBar.Find("CloseBtn");
                obj.gameObject.SetActive(false);
            });

            // The block lasts until the first bar is back at 1.3 s. Without the first bar it is
            // removed at once, while the slide still runs.
            if (showFirstBar)
            {
                firstBar.gameObject.SetActive(true);
                firstBar.DOKill();
                AudioManager.Instance.PlaySoundEffect("UI/RopeSwing", 1, 0.9f);
                firstBar.DOAnchorPosX(firstBarStayPosX, 0.4f).SetDelay(0.9f).OnComplete(() =>
                {
                    BlockLayer.Remove();
                });
            }
            else
            {
                BlockLayer.Remove();
            }

            // This runs right away, not after the slide. For example, a group named HairIcons
            // sends OnHairConfirmed, and a controller without that method is ignored.
            Transform t = m_SecondContent.GetChild(0);
            string confirmedName = "On" + t.name.Substring(0, t.name.Length - 5) + "Confirmed";
            GamePageManager.gamePageInstance.baseGameViewController.SendMessage(confirmedName, SendMessageOptions.DontRequireReceiver);
        }
    }

    void ClearSecondBarContent()
    {
        if (m_SecondContent.childCount > 0)
        {
            foreach (Transform t in m_SecondContent)
            {
                // Moved off-screen and deactivated, so the group stays hidden until it is opened
                // again.
                RectTransform r = t as RectTransform;
                r.SetParent(secondIconParent);
                r.anchoredPosition = new Vector2(2000, 2000);
                r.gameObject.SetActive(false);
            }
        }
    }
    #endregion

    #region 弹出窗口工具
    /// <summary>
    /// A generic wrapper so level code can open a popup at a given start transform through this
    /// controller.
    /// </summary>
    public T ShowSecondPopup<T>(string prefabName, Transform startPos)
    {
        return BasePopUp.Show<T>(prefabName, startPos);
    }
    #endregion

    #region 功能按钮下一步,上一步,分享按钮

    /// <summary>
    /// 显示下一步按钮
    /// </summary>
    /// <param name="clickCallBack"></param>
    public void ShowNextStepBtn(System.Action clickCallBack)
    {
        Debug.Log("ShowNextStepBtn");
        if(btnNext != null)
        {
            // If the button is already visible, the call returns at once and keeps the earlier
            // callback.
            if(btnNext.gameObject.activeSelf)
            {
                return;
            }

            GamePageManager.gamePageInstance.PlayQuanpingsmallParticleAt(btnNext.transform.position, false);

            btnNext.gameObject.SetActive(true);
            UITouchScale nextTouch = btnNext.GetComponent<UITouchScale>();
            // Touch stays off during the 0.5 s scale-up, so a tap only counts once the button is
            // fully grown.
            nextTouch.enabled = false; 
            btnNext.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                nextTouch.enabled = true;
            });

            // Old click listeners are cleared first, so only this call's callback can fire.
            nextTouch.onTouchClick.RemoveAllListeners();
            nextTouch.onTouchClick.AddListener(() =>
            {
                // On a click the button hides, goes back to zero scale for its next grow-in, runs
                // the callback and drops its listeners, so one show handles one click.
                nextTouch.enabled = false;
                btnNext.gameObject.SetActive(false);
                btnNext.transform.localScale = Vector3.zero;
                clickCallBack?.Invoke();
                nextTouch.onTouchClick.RemoveAllListeners();
            });
        }
    }

    /// <summary>
    /// 显示上一步按钮
    /// </summary>
    /// <param name="clickCallBack"></param>
    public void ShowPrevStepBtn(System.Action clickCallBack)
    {
      
        if (btnPrev != null)
        {

            if (btnPrev.gameObject.activeSelf)
            {
                return;
            }

            // This works like ShowNextStepBtn without the particle effect.
            btnPrev.gameObject.SetActive(true);
            UITouchScale prevTouch = btnPrev.GetComponent<UITouchScale>();
            prevTouch.enabled = false;
            btnPrev.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                prevTouch.enabled = true;
            });
            prevTouch.onTouchClick.RemoveAllListeners();
            prevTouch.onTouchClick.AddListener(() =>
            {
                prevTouch.enabled = false;
                btnPrev.gameObject.SetActive(false);
                btnPrev.transform.localScale = Vector3.zero;
                clickCallBack?.Invoke();
                prevTouch.onTouchClick.RemoveAllListeners();
            });
        }
    }
   
    /// <summary>
    /// 显示分享按钮
    /// </summary>
    public void ShowShareBtn()
    {
        if (btnShare != null)
        {
            // There is no visibility check here, so every call replays the grow-in and its click
            // listeners stay as they are.
            UITouchScale shareTouch = btnShare.GetComponent<UITouchScale>();
            shareTouch.enabled = false;
            btnShare.gameObject.SetActive(true);
            btnShare.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                shareTouch.enabled = true;
            });
        }
    }

    /// <summary>
    /// 显示上一步按钮
    /// </summary>
    public void ShowPrevBtn()
    {
        // Shows Prev without touching its click listeners, so the listener from an earlier
        // ShowPrevStepBtn call stays.
        if (btnPrev != null && !btnPrev.gameObject.activeSelf)
        {
            UITouchScale prevTouch = btnPrev.GetComponent<UITouchScale>();
            prevTouch.enabled = false;
            btnPrev.gameObject.SetActive(true);
            btnPrev.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                prevTouch.enabled = true;
            });
        }
    }
    #endregion
    
    
    /// <summary>
    /// Pushes an object 7.68 world units outward in X: left if it sits left of 0, otherwise right.
    /// For example, x = -2 gives -9.68 and x = 3 gives 10.68. forceRight always pushes right.
    /// </summary>
    public static void SetupTransform<T>(T t,bool forceRight = false) where T:Component
    {
        float x = 7.68f;
        if (t.transform.position.x < 0 && forceRight == false)
        {
            x = -x;
        }
        t.transform.position += new Vector3(x, 0, 0);
    }
    public static void ShowTransform<T>(T t, System.Action callback = null, bool sound = true) where T : Component
    {
        if (sound)
        {
           AudioManager.Instance.PlaySoundEffect("UI/tray_in"); 
        }
      
        t.gameObject.SetActive(true);
        float x = 7.68f;
        // Moves 7.68 units back toward the middle, which undoes SetupTransform. For example, 10.68
        // is above 3.84, so it moves left to 3.0, and -9.68 moves right to -2.0.
        if (t.transform.position.x > x / 2)
        {
            x = -x;
        }
        t.transform.DOMoveX(x, 0.7f).SetEase(Ease.OutBack).SetRelative().OnComplete(()=> 
        {
            callback?.Invoke();
        });
    }

    public static void HideTransform<T>(T t, System.Action callback = null,bool sound = true, bool forceLeft = false) where T : Component
    {
        if (sound)
        {
            AudioManager.Instance.PlaySoundEffect("UI/tray_out"); 
        }
        float x = 7.68f;
        // Slides 7.68 units outward, the same way SetupTransform pushes, over 0.7 s. forceLeft
        // always sends it left. For example, x = 3 ends at 10.68.
        if (t.transform.position.x < 0||forceLeft)
        {
            x = -x;
        }
        t.transform.DOMoveX(x, 0.7f).SetEase(Ease.InBack).SetRelative().OnComplete(() =>
        {
            callback?.Invoke();
        }); ;
    }

    /// <summary>
    /// 手势动画显示
    /// </summary>
    public void ShowCollisionTriggerToolHandTip<T>(T t) where T: Component
    {
        // Returns without showing anything if there is no CollisionTriggerTool or no colliders.
        // Otherwise the hand moves from the tool to its first collider over 3 s, so each loop
        // takes 3.6 s.
        var cTool = t.GetComponent<CollisionTriggerTool>();
        if (cTool == null)
        {
            return;
        }
        if (cTool.colliders == null)
        {
            return;
        }
        if (cTool.colliders.Length == 0)
        {
            return;
        }
        ShowHandTip(cTool.transform.position, cTool.colliders[0].transform.position, 3);
    }
}
