/*
 * Runs a jigsaw popup. On show, the assembled pieces fly apart to matching bottom points, and a
 * hand hint loops. As the player drags each piece onto its slot, OnPartHover animates the piece
 * into place and counts it. When every bottom point is filled, Complete fades to the finished
 * image, fires the events and closes. On close, the popup notifies the game view controller
 * through GamePageManager.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class JigsawSecondPopController : BasePopUp
{
    [Space]
    public Transform topPartsPoints;       // 顶层拼图点
    public Transform topParts;            // 顶层拼图
    public Transform bottomPartsPoints;    // 底层拼图点
    public Image part1;
    public Image part2;
    public Image part3;
    public Image part4;
    public Image part5;
    public Image maskLight;
    public Image[] maskLights;
    /// <summary>
    /// Every piece moved in Init, kept so Sort can restack them by name.
    /// </summary>
    List<Transform> m_Childs = new List<Transform>();
    /// <summary>
    /// Pieces placed so far; completion happens when it equals the number of bottom points.
    /// </summary>
    int m_Count = 0;
    public RectTransform handTip;
    public Text currentText;
    public Text totalText;
    public Image doneImage;
    public ParticleSystem doneParticle;

    public event System.Action OnFinished;
    public string crackSoundName = "UI/puzzle";
    public string placeSoundName = string.Empty;
    public bool finishShowDoneImage = true;

    //完成之后调用
    public UnityEvent jigsawFinishedEvent = new UnityEvent();

    protected override void OnStart()
    {
        base.OnStart();
        // The bottom points set the total, so every piece needs exactly one bottom point.
        totalText.text = bottomPartsPoints.childCount.ToString();

        //拼图时禁用拖拽
        foreach (Transform tr in topParts.transform)
        {
            tr.GetComponent<UGUIDrag>().enabled = false;
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        StartCoroutine(Init());
    }

    IEnumerator Init()
    {
        yield return new WaitForSeconds(0.3f);
        AudioManager.Instance.PlaySoundEffect(crackSoundName);
        // Each piece flies to the bottom point with the same name, taking its position, scale and
        // rotation over 2 seconds. Dragging stays off until the flight ends.
        for (int i = 0; i < topParts.childCount; i++)
        {
            Transform t = topParts.GetChild(i);
            Transform p = bottomPartsPoints.Find(t.name);

            t.DOLocalMove(p.localPosition, 2).SetEase(Ease.InOutQuart);
            t.DOScale(p.localScale, 2);
            t.DOLocalRotate(p.localEulerAngles, 2, RotateMode.FastBeyond360);
            t.GetComponent<UGUIDrag>().enabled = false;
			
			m_Childs.Add(t);
        }

        yield return new WaitForSeconds(2);

        for (int i = 0; i < topParts.childCount; i++)
        {
            Transform t = topParts.GetChild(i);
            t.GetComponent<UGUIDrag>().enabled = true;
        }

        yield return new WaitForSeconds(0.3f);
        //幼教拼图一开始不显示手指
        if (handTip)
        {
            // The hint loops from the first bottom point to the first top point, showing the drag
            // direction. It appears only when handTip is assigned.
            handTip.transform.position = bottomPartsPoints.GetChild(0).position;
            handTip.gameObject.SetActive(true);
            handTip.DOMove(topPartsPoints.GetChild(0).transform.position, 2).SetLoops(-1);
        }
    }

    // 碰撞事件，方块移动事件
    public void OnPartHover(CollisionTriggerTool tool)
    {
        Transform part = tool.transform;
        Transform p = tool.currentCollider.transform;
        part.DOMove(p.position, 0.5f);
        part.DOScale(Vector3.one * 1.2f, 0.4f).SetDelay(0.5f);

        AudioManager.Instance.PlaySoundEffect("UI/Click");

        part.DOScale(Vector3.one, 1.5f).SetDelay(1f).SetEase(Ease.InBack);
        part.DOLocalRotate(p.localEulerAngles + new Vector3(0, 0, 720f), 1.5f, RotateMode.FastBeyond360)
            .SetEase(Ease.InOutQuart).SetDelay(1).OnComplete(() =>
        {
            part.SetParent(topParts);
            Sort();
            if (placeSoundName != string.Empty)
            {
                AudioManager.Instance.PlaySoundEffect(placeSoundName);
            }

            doneParticle.transform.position = part.transform.position;
            doneParticle.Play();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
            m_Count++;
            currentText.text = m_Count.ToString();

            // The last placement blocks input until Complete closes the popup.
            if (m_Count == bottomPartsPoints.childCount)
            {
                BlockLayer.Show("BlockLayer2");
                StartCoroutine(Complete());
            }
        });
        // The collider, drag component and trigger tool are destroyed right away, so a placed
        // piece cannot be dragged or matched again.
        HideLight();
        Destroy(tool.currentCollider);
        Destroy(tool.drager);
        Destroy(tool);
    }

    /// <summary>
    /// Sorts by name with string.Compare, so pieces 3, 1, 2 end up as sibling indexes 0, 1 and 2.
    /// Only pieces already under topParts are restacked.
    /// </summary>
    void Sort() // 顶层排序
    {
        //根据名称排序
		m_Childs.Sort((Transform x, Transform y) =>
        {
            return string.Compare(x.name, y.name);
        });

        // 根据序号设置层级
		for (int i = 0; i < m_Childs.Count; i++)
        {
			if (m_Childs[i].parent == topParts)
				m_Childs[i].SetSiblingIndex(i);
        }
    }

    IEnumerator Complete()
    {
        //演示方块移动之后表面变透明
        if (finishShowDoneImage)
        {
            foreach (Transform t in topParts.transform)
            {
                // Pieces fade out over 0.3 s while the finished image fades in over 1 s.
                t.GetComponent<Image>().DOFade(0, 0.3f);
            }

            doneImage.DOFade(1, 1);
        }

        //拼图完成回调
        jigsawFinishedEvent.Invoke();

        yield return new WaitForSeconds(1);
        // 粒子
        doneParticle.transform.position = doneImage.transform.position;
        doneParticle.Play();
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
        yield return new WaitForSeconds(1.5f);

        // The name is cut before Popup, so an object named CatPopup(Clone) sends OnCatDone to the
        // view controller.
        string jigsawName = name.Substring(0, name.IndexOf("Popup"));
        BlockLayer.Remove();
        // The callback and message are queued for the close event; BlockLayer is already removed
        // at that point.
        onCloseEvent.AddListener(() =>
        {
            if (OnFinished != null)
            {
                OnFinished();
            }
            GamePageManager.gamePageInstance.baseGameViewController.SendMessage("On" + jigsawName + "Done", this);
        });
        Close();
    }

    public void ShowLight()
    {
        //关闭动画
        if (maskLight != null)
        {
            // DOKill stops any running fade on the image, so ShowLight and HideLight do not fight
            // each other.
            maskLight.DOKill();
            maskLight.DOFade(1, 0.2f);
        }

        if (maskLights != null )
        {
            foreach (Image img in maskLights)
            {
                img.DOKill();
                img.DOFade(1, 0.2f);
            }
        }
    }

    public void HideLight()
    {
        //关闭动画
        if (maskLight != null)
        {
            maskLight.DOKill();
            // The fade-out waits 0.4 s before starting.
            maskLight.DOFade(0, 0.2f).SetDelay(0.4f);
        }

        if (maskLights != null)
        {
            foreach (Image img in maskLights)
            {
                img.DOKill();
                img.DOFade(0, 0.2f).SetDelay(0.4f);
            }
        }
        
    }
}
