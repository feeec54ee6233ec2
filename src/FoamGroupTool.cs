/*
 * Paints foam onto a grid of check points while dragged, and other tools wash it off. Each drag
 * step calls AddFoam with the trigger position. Any empty check point within reach gets a foam
 * instance that grows in, keyed by its coordinates in foamsDictionary. onAddComplete fires once
 * when the filled share reaches addFoamCompleteRate. RemoveFoam and ResetStatus shrink and destroy
 * foam, and the static DisableCurrentFoamTool releases a FoamGroupTool held in the shared
 * BaseTool.currentTool.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.Events;
/// <summary>
/// 泡沫排刷
/// </summary>
public class FoamGroupTool : BaseTool
{
    [Header("Foam Group Tool Setting"), Space]
    public ScribbleCheckData checkData;
    public Transform foamPrefab;
    public Transform foamAddContainer;

    [Header("Sound Effect")]
    public AudioClip addFoamSound;
    public AudioClip removeFoamSound;
    public string addFoamSoundPath;
    public string removeFoamSoundPath;

    /// <summary>
    /// Check points in foamAddContainer's local space, taken from checkData at Start; AddFoam and
    /// RemoveFoam both walk this list.
    /// </summary>
    List<Vector2> foamZonePoints;
    /// <summary>
    /// One foam per filled check point, keyed by its coordinates as text; the key set is what marks
    /// a point as filled.
    /// </summary>
    Dictionary<string, Transform> foamsDictionary;

    public UnityEvent onAddComplete;

    /// <summary>
    /// Latched once onAddComplete has fired and set only in AddFoam, so the event is raised at most
    /// once per instance.
    /// </summary>
    bool m_isComplete;
    public float addFoamCompleteRate = 0.95f;

    [Header("Random Offset/Scale")]
    public float randomOffset = 0.25f;
    public float randomScale = 0.5f;

    /// <summary>
    /// Counts filled points; this is the value the clean tools sum.
    /// </summary>
    public int foamCount { get { return foamsDictionary.Count; } }

    protected override void Start()
    {
        base.Start();
        foamZonePoints = checkData.checkPoints;
        foamsDictionary = new Dictionary<string, Transform>();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        AddFoam(drag.triggerPos.position);
    }

    public static void DisableCurrentFoamTool()
    {
        // Acts only when the shared current tool is a FoamGroupTool: its animation is reset, the
        // shared slot is cleared, and its default sprite is restored if it has a used sprite.
        if (BaseTool.currentTool != null && BaseTool.currentTool is FoamGroupTool)
        {
            BaseTool.currentTool.ResetAnim();
            var lastTool = BaseTool.currentTool as FoamGroupTool;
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
        ResetAnim();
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
            // Children are only scaled out here and destroyed when their tweens finish, so the
            // child count does not shrink during this loop.
            for (int i = 0; i < foamAddContainer.childCount; i++)
            {
                RemoveFoarmAnim(foamAddContainer.GetChild(i));
            }
            if (BaseTool.currentTool != null && BaseTool.currentTool is FoamGroupTool)
            {
                BaseTool.currentTool = null;
            }

            // Clearing the dictionary at once marks every point empty, so fresh foam can be
            // painted while the old instances are still shrinking.
            ClearFoamData();
        }
    }

    public override void InitStatus()
    {
    }

    public void AddFoam(Vector3 worldPos)
    {
        // Distances are measured in the container's local space, where the check points live.
        Vector2 pos = foamAddContainer.InverseTransformPoint(worldPos);
        for (int i = 0; i < foamZonePoints.Count; i++)
        {
            Vector2 point = foamZonePoints[i];
            // The key is the point's coordinates as text; for example, (1, 2) gives "1-2".
            string key = point.x + "-" + point.y;
            if (!foamsDictionary.ContainsKey(key))
            {
                // The reach is one hundredth of the grid width: a gridSize.x of 50 gives 0.5 local
                // units, so one drag position can fill several neighbouring points.
                if (Vector2.Distance(pos, point) < checkData.gridSize.x * 0.01f)
                {
                    Transform foam = GameObject.Instantiate<Transform>(foamPrefab);
                    foam.parent = foamAddContainer;
                    foam.localScale = Vector3.zero;
                    // z is minus one hundredth of the child count after parenting, so the first
                    // foam sits at -0.01 and the third at -0.03, each new one further along -z.
                    foam.localPosition = new Vector3(point.x + Random.Range(-randomOffset, randomOffset), point.y + Random.Range(-randomOffset, randomOffset), -foamAddContainer.childCount * 0.01f);
                    foam.DOScale(foamPrefab.localScale.x + Random.Range(-randomScale, randomScale), 0.3f);

                    foamsDictionary[key] = foam;

                    if (addFoamSound)
                    {
                        AudioManager.Instance.PlaySoundEffect(addFoamSound);
                    }
                    else if (!string.IsNullOrEmpty(addFoamSoundPath))
                    {
                        AudioManager.Instance.PlaySoundEffect(addFoamSoundPath);
                    }

                    // The rate is filled points over all check points; with 20 points and the
                    // default 0.95, the 19th foam fires onAddComplete.
                    float completeRate = (float)foamsDictionary.Count / (float)checkData.checkPoints.Count;
                    if (!m_isComplete)
                    {
                        if (completeRate >= addFoamCompleteRate)
                        {
                            m_isComplete = true;
                            onAddComplete.Invoke();
                            // Returning here ends the step, so other empty points in reach are
                            // filled on later steps.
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
        for (int i = 0; i < foamZonePoints.Count; i++)
        {
            Vector2 point = foamZonePoints[i];
            string key = point.x + "-" + point.y;
            if (foamsDictionary.ContainsKey(key))
            {
                // Every foam within radius is removed, with no chance roll.
                if (Vector2.Distance(pos, point) < radius)
                {
                    RemoveFoarmAnim(foamsDictionary[key]);
                    foamsDictionary.Remove(key);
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
        // The object is destroyed only after the 0.25 s shrink, while the caller removes the
        // dictionary entry straight away.
        foam.DOScale(0, 0.25f).OnComplete(() => { GameObject.Destroy(foam.gameObject); });
    }

    public void ClearFoamData()
    {
        // Only forgets the entries; foam objects in the scene are left to the caller.
        foamsDictionary.Clear();
    }

    void OnDisable()
    {
        OnDragToolEnd(m_drag, null);
    }
}
