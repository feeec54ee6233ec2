/*
 * Shows a set of color buttons and reports the choice by the chosen button's position under
 * btnsParent. Awake hooks every ToolIconButton found there to OnToolIconButtonClick, which stores
 * the index, raises OnColorClick, shows a block layer and closes the popup. OnClose then raises
 * OnColorConfirm with the stored index and removes that block layer, so a click is reported before
 * its confirm.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bone2D;

public class ChooseColorPopupConrtoller : BasePopUp
{
    [Space(1000)]
    public RectTransform btnsParent;

    private Slot bungeeSlot;
    private DisplaySpriteFrames closeBtn;
    public event Action<int> OnColorClick;
    public event Action<int> OnColorConfirm;

    /// <summary>
    /// Stays -1 until a button is clicked; OnClose sends no confirm while it is -1.
    /// </summary>
    private int nowClickIndex = -1;
    private void Awake()
    {
        ToolIconButton[] btns = btnsParent.GetComponentsInChildren<ToolIconButton>();
        foreach (var btn in btns)
        {
            btn.onClickEvent.AddListener(delegate ()
            {
                OnToolIconButtonClick(btn);
            });
        }
    }


    public void OnToolIconButtonClick(ToolIconButton btn)
    {
        if (!enabled)
            return;
        Debug.Log($"{btn.name}");
        // The index is the button's position among its siblings, so the third child reports 2.
        int idx = btn.transform.GetSiblingIndex();
        nowClickIndex = idx;
        OnColorClick?.Invoke(idx);
        BlockLayer.Show("BlockLayer2");
        Close();
    }


    protected override void OnUnlockContents()
    {
        foreach (RectTransform btn in btnsParent)
        {
            UnlockToolIcons(btn);
        }
    }



    protected override System.Collections.IEnumerator Start()
    {
        checkViewLoaded = GamePageManager.gamePageInstance.baseGameViewController;
        return base.Start();
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnShow()
    {
        base.OnShow();
    }

    protected override void OnClose()
    {
        base.OnClose();
        // The confirm event fires for any picked index; -1 (nothing picked) never confirms.
        if (nowClickIndex >= 0 && OnColorConfirm != null)
        {
            OnColorConfirm(nowClickIndex);
        }

        BlockLayer.Remove(0f);
    }


}
