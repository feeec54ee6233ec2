using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// The map's UI: the top buttons drop in with ShowUI, and the level buttons under chooseBtnParent
/// appear with ShowChooseBtns, after the map intro.
/// </summary>
public class MapUIController : MonoBehaviour
{
    /// <summary>
    /// The top buttons, dropped in from above the screen by ShowUI.
    /// </summary>
    public RectTransform[] topBtns;

    /// <summary>
    /// Parent of the level buttons (ToolIconButtons); a button's sibling index is its level.
    /// </summary>
    public Transform chooseBtnParent;

    /// <summary>
    /// How far above its place a top button waits before it drops in.
    /// </summary>
    const float TopBtnHideOffsetY = 200f;

    List<float> m_TopBtnStayPosY = new List<float>();

    /// <summary>
    /// Hides the top buttons above their places and the level buttons at zero scale.
    /// </summary>
    public void Init()
    {
        m_TopBtnStayPosY.Clear();
        foreach (RectTransform btn in topBtns)
        {
            Vector2 pos = btn.anchoredPosition;
            m_TopBtnStayPosY.Add(pos.y);
            btn.anchoredPosition = new Vector2(pos.x, pos.y + TopBtnHideOffsetY);
        }

        foreach (ToolIconButton btn in chooseBtnParent.GetComponentsInChildren<ToolIconButton>(true))
        {
            btn.transform.localScale = Vector3.zero;
        }
    }

    /// <summary>
    /// Drops the top buttons back to their places one after another, 0.1 s apart.
    /// </summary>
    public IEnumerator ShowUI()
    {
        for (int i = 0; i < topBtns.Length; i++)
        {
            AudioManager.Instance.PlaySoundEffect("UI/RopeSwing");
            topBtns[i].DOAnchorPosY(m_TopBtnStayPosY[i], 0.2f).SetEase(Ease.OutBack);
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Scales the level buttons in, 0.1 s apart.
    /// </summary>
    public void ShowChooseBtns()
    {
        AudioManager.Instance.PlaySoundEffect("UI/tray_in");
        ToolIconButton[] btns = chooseBtnParent.GetComponentsInChildren<ToolIconButton>(true);
        for (int i = 0; i < btns.Length; i++)
        {
            btns[i].transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).SetDelay(i * 0.1f);
        }
    }
}
