/*
 UI工具在游戏场景中需要用到碰撞器才能触发交互,
 工具本身又是UGUIDrag,又有一个trigger跟随工具拖动，工具和trigger进行绑定
*/
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Bone2D;

/// <summary>
/// Abstract view base that gathers 2D colliders as possible targets, binds them to named draggable
/// tools, and counts finished tools in checkTools until it can call OnAllToolsDone, which each
/// subclass implements.
/// </summary>
public abstract class BaseGameViewController : BaseView {
    [HideInInspector]
    GameObject gameUIControllerObject;

    /// <summary>
    /// When true, finishing a tool enables touch on the next entry of checkTools, chosen by how
    /// many tools are already complete.
    /// </summary>
    [Header("是否按顺序使用工具")]
    public bool useToolInOrder;
    
    [Space]
    public Transform container;
    public Transform bg;

    [Space]
    public Armature mainArmature; //父骨骼父节点

    [Space]
    [HideInInspector]
    public List<UIToolCompleteCheck> checkTools = new List<UIToolCompleteCheck>();//需要交互道具的列表

    public Dictionary<string, UGUIDrag> allToolsDic = new Dictionary<string, UGUIDrag>();

    [HideInInspector]
    public List<Collider2D> allColliderTargets = new List<Collider2D>(); //所有碰撞器辐射目标

    protected virtual void Start() {
        // The true argument includes inactive children, and the search covers this object's own
        // colliders as well. SetupCollisionTriggerToolTarget only sees colliders gathered here, so
        // it must run after Start.
        Collider2D[] collider2DTargets = transform.GetComponentsInChildren<Collider2D>(true);
        allColliderTargets.AddRange(collider2DTargets);

        // Colliders under the game UI controller are added too, so a tool can target UI elements
        // as well as scene objects.
        Collider2D[] gameUIColliders = GamePageManager.gamePageInstance.baseGameUIController.GetComponentsInChildren<Collider2D>(true);
        allColliderTargets.AddRange(gameUIColliders);
    }

    /// <summary>
    /// 设置工具碰撞器辐射目标名称
    /// </summary>
    public void SetupCollisionTriggerToolTarget(string[] toolNames, string[] targetKeyNames) {
        // The two arrays pair up by index; if their lengths differ, nothing at all is bound.
        if (toolNames.Length != targetKeyNames.Length) {
            return;
        }

        for (int i = 0; i < toolNames.Length; i++) {
            SetupCollisionTriggerToolTarget(toolNames[i], targetKeyNames[i]);
        }
    }

    public void SetupCollisionTriggerToolTarget(string toolName, string targetKeyName) {
        if (!allToolsDic.ContainsKey(toolName)) {
            return;
        }

        CollisionTriggerTool triggerTool = allToolsDic[toolName].GetComponent<CollisionTriggerTool>();
        if (!triggerTool) {
            return;
        }
        foreach (Collider2D c in allColliderTargets) {
            // This is a case-sensitive substring match on the collider's name, and every match is
            // added: a key of "Door" binds both "Door_1" and "BigDoor".
            if (c.name.Contains(targetKeyName)) {
                // Find looks for a direct child named Arrow; when there is none, null is passed as
                // the arrow.
                var arrow = c.transform.Find("Arrow");
                GameObject arrowObj = null;
                if (arrow)
                    arrowObj = arrow.gameObject;

                triggerTool.AddCollider(c, arrowObj);
            }
        }
    }

    protected virtual void SetToolDone(GameObject t) {
        GamePageManager.gamePageInstance.PlayRandomSoundImmediately(); //播放点击音效
        var dragTool = t.GetComponent<CollisionTriggerTool>();
        if (dragTool) {
            dragTool.SetDragEnable(false);
        }
        var img = t.GetComponent<Image>();
        if (img) {
            img.raycastTarget = false;
        }
        // Dragging and raycasts stay off for the 0.2 s before OnComplete is sent, so the finished
        // tool cannot be grabbed or clicked again in that window.
        StartCoroutine(DelayCallBack(0.2f, () => {
            t.SendMessage("OnComplete");

            if (img)
                img.raycastTarget = true;

            // The count is taken after OnComplete is sent, across all of checkTools.
            int completeTools = 0;
            foreach (var c in checkTools) {
                if (c.Complete) {
                    completeTools++;
                }
            }
            if (checkTools.Count == completeTools) //工具全部完成，进入下一个状态
            {
                GamePageManager.gamePageInstance.baseGameViewController.OnAllToolsDone();
            } else {
                //设置下一个工具可拖动 或者单独设置下一个工具可拖动，需要什么设计什么，此处是按顺序激活工具
                if (useToolInOrder) {
                    // The index equals the completed count: with 2 of 5 done, checkTools[2], the
                    // third tool, is enabled. This holds when tools finish in list order.
                    var nextCheckTool = checkTools[completeTools];
                    nextCheckTool.SetTouchEnable(true);
                }
            }
        }));
    }

    /// <summary>
    /// Plays a level story and calls back when it ends.
    /// </summary>
    public void ShowStory(LevelStoryBase story, System.Action callBack) {
        StartCoroutine(DelayCallBack(0.1f, () => {
            story.StartStory();
            // callBack is subscribed only after StartStory returns, which is 0.1 s after ShowStory
            // is called.
            story.OnStoryEnd += callBack;
        }));
    }

    protected virtual void OnGameDone() {
        GamePageManager.gamePageInstance.SetLevelComplete();
    }

    //所有道具完成后触发
    protected abstract void OnAllToolsDone();

    /// <summary>
    /// Static forwarders to BaseGameUIController, so subclasses can call these helpers without
    /// holding a reference to it.
    /// </summary>
    protected static void SetupTransform<T>(T t, bool forceRight = false) where T : Component {
        BaseGameUIController.SetupTransform(t, forceRight);
    }

    protected static void ShowTransform<T>(T t, System.Action callback = null, bool sound = true) where T : Component {
        BaseGameUIController.ShowTransform(t, callback, sound);
    }

    protected static void HideTransform<T>(T t, System.Action callback = null, bool sound = true, bool forceLeft = false) where T : Component {
        BaseGameUIController.HideTransform(t, callback, sound, forceLeft);
    }
}
