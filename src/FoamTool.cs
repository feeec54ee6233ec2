/*
 * Paints foam like FoamGroupTool, and adds a progress bar, a looping pulse on each foam and a
 * chance roll on removal. AddFoam fills empty check points near the trigger position and reports
 * the fill share to the progress indicator, scaled so that addFoamCompleteRate reads as full. The
 * clean tools read foamCount, call RemoveFoam, and call DisableCurrentFoamTool when a wash starts.
 * foamsDictionary is created with the object, so foamCount can be read before Start.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
/// <summary>
/// 泡沫工具
/// </summary>
public class FoamTool : BaseTool
{
    [Header("Foam Tool Setting"), Space]
    public ScribbleCheckData checkData;
    public Transform foamPrefab;
    public Transform foamAddContainer;

    [Header("Sound Effect")]
    public AudioClip addFoamSound;
    public AudioClip removeFoamSound;
    public string addFoamSoundPath;
    public string removeFoamSoundPath;

    List<Vector2> foamZonePoints;

    /// <summary>
    /// Each filled check point maps to its foam instance; the key set marks which points are
    /// filled.
    /// </summary>
    Dictionary<string, Transform> foamsDictionary = new Dictionary<string, Transform>();

    public UnityEvent onAddComplete;

    /// <summary>
    /// Latched once onAddComplete fires and set only in AddFoam, so the event is raised at most
    /// once per instance.
    /// </summary>
    bool m_isComplete;
    public float addFoamCompleteRate = 0.95f;

    [Header("Random Offset/Scale")]
    public float randomOffset = 0.25f;
    public float randomScale = 0.5f;

    [Header("显示进度条")]
    public bool showProgress = true;

    [Header("清除概率")]
    [Range(50, 100)]
    public int removeRate = 100;

    public int foamCount { get { return foamsDictionary.Count; } }

    protected override void Start()
    {
        base.Start();
        foamZonePoints = checkData.checkPoints;
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        AddFoam(drag.triggerPos.position);
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        // Only the hide event is sent here; the next AddFoam that places foam shows the indicator
        // again.
        if (showProgress)
        {
            Messenger.DispatchEvent("event_hide_progress_indicator");
        }
    }

    /// <summary>
    /// 禁用当前的泡沫工具
    /// </summary>
    public static void DisableCurrentFoamTool()
    {
        // Acts only when the shared current tool is a FoamTool: it resets that tool's animation,
        // frees the shared slot and restores the default sprite if a used sprite is set.
        if (BaseTool.currentTool != null && BaseTool.currentTool is FoamTool)
        {
            BaseTool.currentTool.ResetAnim();
            var lastTool = BaseTool.currentTool as FoamTool;
            BaseTool.currentTool = null;
            if (lastTool.tool_used_sprite != null)
            {
                lastTool.tool_default_Image.sprite = lastTool.m_tool_default_sprite;
            }
        }
    }

    /// <summary>
    /// 重置状态
    /// </summary>
    public override void ResetStatus()
    {

        // Stops the dragging sound under either its path or the stored sound id, then restores the
        // default sprite.
        if (!string.IsNullOrEmpty(dragingToolSoundPath))
        {
            AudioManager.Instance.StopMusicByPath(dragingToolSoundPath);
        }
        if (dragingToolSound && !string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByPath(m_dragingToolSoundId);
        }
        if (tool_default_Image)
        {
            tool_default_Image.sprite = m_tool_default_sprite;
        }

        if (!keepStatus)
        {
            // Foam is shrunk and destroyed by tweens, not at once, so the child count holds steady
            // through this loop.
            for (int i = 0; i < foamAddContainer.childCount; i++)
            {
                RemoveFoarmAnim(foamAddContainer.GetChild(i));
            }
            if (BaseTool.currentTool != null && BaseTool.currentTool is FoamTool)
            {
                BaseTool.currentTool = null;
            }

            // Entries are dropped immediately, so points read as empty even while old foam is
            // still animating out.
            ClearFoamData();
        }
    }

    public override void InitStatus()
    {
    }

    public void AddFoam(Vector3 worldPos)
    {
        Vector2 pos = foamAddContainer.InverseTransformPoint(worldPos);
        for (int i = 0; i < foamZonePoints.Count; i++)
        {
            Vector2 point = foamZonePoints[i];
            string key = point.x + "-" + point.y;
            if (!foamsDictionary.ContainsKey(key))
            {
                // The reach is gridSize.x / 100 in local units; with a grid width of 50 that is
                // 0.5.
                if (Vector2.Distance(pos, point) < checkData.gridSize.x * 0.01f)
                {
                    Transform foam = GameObject.Instantiate<Transform>(foamPrefab);
                    foam.parent = foamAddContainer;
                    foam.localScale = Vector3.zero;
                    // z is minus one hundredth of the child count after parenting, so the fifth
                    // foam sits at -0.05, further along -z than earlier ones.
                    foam.localPosition = new Vector3(point.x + Random.Range(-randomOffset, randomOffset), point.y + Random.Range(-randomOffset, randomOffset), -foamAddContainer.childCount * 0.01f);
                    float targetScale = foamPrefab.localScale.x + Random.Range(-randomScale, randomScale);
                    // After growing in, each foam pulses without end: with a target scale of 1.2,
                    // the relative yoyo swings it between 1.2 and 1.44, taking 1 to 2 seconds per
                    // leg.
                    foam.DOScale(targetScale, 0.3f).OnComplete(() => { foam.DOScale(targetScale*0.2f, Random.Range(1f, 2f)).SetEase(Ease.InOutSine).SetRelative(true).SetLoops(-1, LoopType.Yoyo); });

                    foamsDictionary[key] = foam;

                    if (addFoamSound)
                    {
                        AudioManager.Instance.PlaySoundEffect(addFoamSound);
                    }
                    else if (!string.IsNullOrEmpty(addFoamSoundPath))
                    {
                        AudioManager.Instance.PlaySoundEffect(addFoamSoundPath);
                    }

                    // Progress is divided by the completion threshold so the bar reads full at
                    // completion: 10 of 20 points with the default 0.95 gives 0.5 / 0.95 ≈ 0.53,
                    // 19 of 20 gives 1.0, and filling all 20 gives about 1.05.
                    float completeRate = (float)foamsDictionary.Count / (float)checkData.checkPoints.Count;
                    float completeRateLimited = completeRate / addFoamCompleteRate;
                    if (showProgress)
                    {
                        Messenger.DispatchEvent<string>("event_show_progress_indicator", base.name);
                        Messenger.DispatchEvent<string, float>("event_set_progress_indicator_progress",base.name, completeRateLimited);
                    }
                    if (!m_isComplete)
                    {

                        if (completeRate >= addFoamCompleteRate)
                        {
                            m_isComplete = true;
                            onAddComplete.Invoke();
                            // Returning ends this step once completion fires, leaving other
                            // in-reach points for later steps.
                            return;
                        }
                    }

                }
            }
        }
    }

    public void RemoveFoam(Vector3 worldPos, float radius)
    {
        Vector2 pos = foamAddContainer.InverseTransformPoint(worldPos);
        // The loop walks foamZonePoints rather than the dictionary, so removing entries inside it
        // does not disturb the iteration.
        for (int i = 0; i < foamZonePoints.Count; i++)
        {
            Vector2 point = foamZonePoints[i];
            string key = point.x + "-" + point.y;
            if (foamsDictionary.ContainsKey(key))
            {
                if (Vector2.Distance(pos, point) < radius)
                {
                    // Each foam in range is removed with a chance of removeRate percent:
                    // Random.Range(0, 100) returns 0 to 99, and with a rate of 60 rolls of 40 and
                    // above pass.
                    bool willRemove = Random.Range(0, 100) >= (100 - removeRate);
                    if (willRemove)
                    {
                        RemoveFoarmAnim(foamsDictionary[key]);
                        foamsDictionary.Remove(key);
                    }
                }
            }

        }
    }

    void RemoveFoarmAnim(Transform foam)
    {

        if (removeFoamSound)
        {
            AudioManager.Instance.PlaySoundEffect(removeFoamSound);
        }
        else if (!string.IsNullOrEmpty(removeFoamSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(removeFoamSoundPath);
        }

        // Sinks the foam 0.3 world units while shrinking it over the same 0.3 s, then destroys it
        // when the shrink completes.
        foam.DOMoveY(-0.3f, 0.3f).SetRelative(true);
        foam.DOScale(0, 0.3f).OnComplete(() => { GameObject.Destroy(foam.gameObject); });
    }

    public void ClearFoamData()
    {
        // Forgets entries only; the foam objects remain in the scene.
        foamsDictionary.Clear();
    }

    void OnDisable()
    {
        // Disabling the object runs the drag-end handling, which also hides the progress
        // indicator.
        OnDragToolEnd(m_drag, null);
    }
}
