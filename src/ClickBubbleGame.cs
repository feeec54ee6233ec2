/*
 * Spawns tappable bubbles while the game is started. Update adds up frame time and, once it passes
 * interval, calls CreateBubble with emmitRate. CreateBubble reuses children of cacheParent before
 * instantiating new ones. Each bubble grows in, then becomes tappable and drifts upward. It
 * returns to cacheParent when the drift ends or when a tap shrinks it away.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using System;

//吹泡泡的效果
public class ClickBubbleGame : MonoBehaviour
{
    public Transform cacheParent;
    //容器
    public Transform container;
    //泡泡的资源
    public Transform bubblePrefab;

    protected bool isGameStart = false;

    //计时器
    float delatTime;
    public float interval = 1f;

    [Range(1, 5)]
    public int emmitRate = 2;

    #region MonoPehavior

    void Start()
    {

    }

    #endregion

    public void StartGame()
    {
        isGameStart = true;
    }

    public void StopGame()
    {
        isGameStart = false;
    }

    void CreateBubble(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform t = null;

            // Moving the reused child into container takes it out of cacheParent, so the next pass
            // sees the next spare one.
            if (cacheParent.childCount > 0)
            {
                t = cacheParent.GetChild(0);
            }
            else
            {
                t = Transform.Instantiate<Transform>(bubblePrefab);
            }
            t.SetParent(container);
            t.localScale = Vector3.zero;
            t.localPosition = Vector3.zero;
            t.gameObject.SetActive(true);
            //选择一个泡泡的图片
            var armature = t.GetComponent<Bone2D.Armature>();
            if(armature)
            {
                var slot = armature.transform.Find("slots/bubble").GetComponent<Bone2D.Slot>();
                // The int overload excludes the maximum, so the slot index is 0 to 18.
                slot.displayIndex = UnityEngine.Random.Range(0, 19);
            }

            //添加点击
            SpriteTouch touch = t.GetComponent<SpriteTouch>();
            // Touch stays off during the grow so a half-formed bubble can't be popped.
            touch.touchEnable = false;
            t.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    touch.touchEnable = true;
                    // Reused bubbles keep earlier listeners; clearing them stops one tap from
                    // running OnBubbleClick several times.
                    touch.onDown.RemoveAllListeners();
                    touch.onDown.AddListener(() => OnBubbleClick(touch));

                    //飘动
                    float time = UnityEngine.Random.Range(6, 9);
                    t.DOMove(new Vector3(UnityEngine.Random.Range(-3, 3), UnityEngine.Random.Range(6, 9), t.position.z), time).OnComplete(() =>
                    {
                        touch.touchEnable = false;
                        t.localScale = Vector3.zero;
                        t.SetParent(cacheParent);
                    }).SetEase(Ease.InOutSine);
                }).SetDelay(0.3f*i); ;
        }
    }

    void OnBubbleClick(SpriteTouch touch)
    {
        touch.touchEnable = false;
        // Kills the drift so its completion can't re-pool the bubble or turn touch back on
        // mid-shrink.
        touch.transform.DOKill();
        touch.transform.DOScale(Vector3.zero, 0.7f).SetEase(Ease.InBack).OnComplete(() =>{ touch.transform.SetParent(cacheParent);});
    }

    // Update is called once per frame
    void Update()
    {
        //没开始
        if(!isGameStart)
        {
            return;
        }

        delatTime += Time.deltaTime;
        if(delatTime > interval)
        {
            // Reset to zero rather than reduced by interval, so any overshoot is dropped and
            // batches come slightly less often than once per interval.
            delatTime = 0;
            CreateBubble(emmitRate);
        }
    }

    /// <summary>
    /// Waits delay seconds, then invokes callBack if one was given.
    /// </summary>
    protected IEnumerator DelayCallBack(float delay, Action callBack)
    {
        yield return new WaitForSeconds(delay);

        if (callBack != null)
        {
            callBack();
        }
    }

}
