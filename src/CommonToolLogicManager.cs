/*
 * Holds a scene-persistent singleton with reusable handlers that a dragged tool calls again and
 * again while it stays on a target collider. Each call adds one small step to a running counter,
 * sends the progress-indicator events through Messenger, and checks a completion threshold. State
 * lives in HandleTarget components added on demand: the target's counter tracks that one target,
 * while the tool's counter adds up over all targets to give overall progress. When a target
 * completes, the collider is removed or set aside, the drager tweens back, and doneCallback runs
 * once the return tween ends. The jump, move and pour handlers use DOTween sequences and keep a
 * BlockLayer up while the tool is travelling.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Bone2D;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine.EventSystems;

public class CommonToolLogicManager : MonoBehaviour
{
    /// <summary>
    /// Set only by the first instance's Awake; later instances destroy their own GameObject and
    /// leave this unchanged.
    /// </summary>
    private static CommonToolLogicManager m_instance;
 

    public static CommonToolLogicManager Instance
    {
        get
        {
            // AddComponent on a new active GameObject runs Awake before it returns, so the new
            // component registers itself as m_instance, renames itself and is kept across scene
            // loads before it is handed back.
            if (m_instance == null)
            {
                var newObj = new GameObject();
                return newObj.AddComponent<CommonToolLogicManager>();
            }

            return m_instance;
        }
    }

    void Awake()
    {
        if (m_instance != null)
        {
            // A second manager in a scene removes itself, so handlers keep their one shared
            // instance.
            Destroy(gameObject);
        }
        else
        {
            name = "[CommonToolLogicManager]";
            m_instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    /// <summary>
    /// Clips a target off bit by bit: each call adds delta to the target's counter, and at about
    /// 1.0 a clone of the display flies off and the collider is removed. With the default 0.04, the
    /// counter passes 0.99 after about 25 calls.
    /// </summary>
    public void HandleHookTool(CollisionTriggerTool tool, Action doneCallback, float delta = 0.04f)
    {
        var targetTrans = tool.currentCollider.transform;
        // Both guide arrows on the target are hidden from the first touch on.
        var arrow = targetTrans.Find("Arrow");
        if (arrow)
        {
            arrow.gameObject.SetActive(false);
        }

        var arrow2 = targetTrans.Find("UIArrow");
        if (arrow2)
        {
            arrow2.gameObject.SetActive(false);
        }

        // HandleTarget supplies userFloat as a progress counter and userBool as a flag, for both
        // target and tool; it is added the first time an object is handled.
        var targetHandle = targetTrans.GetComponent<HandleTarget>();
        if (targetHandle == null)
        {
            targetHandle = targetTrans.gameObject.AddComponent<HandleTarget>();
        }

        var toolHandle = tool.GetComponent<HandleTarget>();
        if (toolHandle == null)
        {
            toolHandle = tool.gameObject.AddComponent<HandleTarget>();
        }

        // The tool's userBool makes sure the hide-indicator listener is added to onToolEnd only
        // once, not again on every call.
        if (toolHandle.userBool == false)
        {
            tool.onToolEnd.AddListener(() => { Messenger.DispatchEvent("event_hide_progress_indicator"); });
            toolHandle.userBool = true;
        }

        Vector3 currentTargetPos = targetTrans.position;

        // The target's userBool is true while the 0.2 s shake tween runs, so repeated calls in
        // that window neither restart the shake nor replay the "clip" sound; OnComplete clears it
        // again.
        if (targetHandle.userBool == false)
        {
            targetHandle.userBool = true;
            targetTrans.parent.GetChild(0).DOShakePosition(0.2f, new Vector3(0.2f, 0.1f, 0), 30, 90).OnComplete(() =>
            {
                targetHandle.userBool = false;
            });
            AudioManager.Instance.PlaySoundEffect("clip");
        }

        // The target counter decides when this target is done; the tool counter adds the same
        // delta for every target and feeds overall progress.
        targetHandle.userFloat += delta;

        float totalValue = targetHandle.userFloat;
        toolHandle.userFloat += delta;
        // Each finished target adds about 1.0 to the tool counter, so with totalColliderCount 4
        // the bar stands at 0.25 after the first target and 1.0 after all four.
        float value = toolHandle.userFloat / tool.totalColliderCount;
        Messenger.DispatchEvent("event_show_progress_indicator", tool.name);
        Messenger.DispatchEvent("event_set_progress_indicator_progress", tool.name, value);
        
        
        // 0.99 rather than 1 allows for float drift when delta is added many times, e.g. 25 ×
        // 0.04.
        if (totalValue > 0.99f)
        {
            // The display is a child of the target's parent with the same name as that parent; it
            // is cloned so the flying copy can be animated and destroyed while the real slot is
            // cleared below.
            var child = targetTrans.parent.Find(targetTrans.parent.name);
            var newTargetDisplay = GameObject.Instantiate(child);
            newTargetDisplay.SetParent(targetTrans.parent);
            newTargetDisplay.transform.localScale = child.localScale;
            newTargetDisplay.position = child.position;


            // Spin (relative 360° in 0.5 s) and a downward hop of 0.5 units with height 1 over 0.5
            // s run at the same time.
            newTargetDisplay.DOLocalRotate(new Vector3(0, 0, 360), 0.5f).SetRelative();

            newTargetDisplay.DOJump(newTargetDisplay.position + new Vector3(0, -0.5f, 0), 1f, 1, 0.5f);

            SpriteRenderer r = newTargetDisplay.GetComponent<SpriteRenderer>();
            SpriteFrame displayFrame = newTargetDisplay.GetComponent<SpriteFrame>();
            // Whichever fade is used, the clone is destroyed at about 0.5 s, when the jump ends: a
            // SpriteRenderer or SpriteFrame fades from 0.4 s to 0.5 s; otherwise it shrinks from
            // 0.3 s to 0.5 s.
            if (r)
            {
                r.DOFade(0, 0.1f).SetDelay(0.4f).OnComplete(() => { Destroy(newTargetDisplay.gameObject); });
            }
            else if (displayFrame)
            {
                DOTween.To(
                    () => displayFrame.color,
                    (c) => displayFrame.color = c,
                    Color.clear, 0.1f).OnComplete(() => { Destroy(newTargetDisplay.gameObject); }).SetDelay(0.4f);
            }
            else
            {
                newTargetDisplay.transform.DOScale(Vector3.zero, 0.2f).SetDelay(0.3f).OnComplete(() =>
                {
                       Destroy(newTargetDisplay.gameObject);
                 });   
            }
 


            // The original slot is hidden by making its color clear and setting displayIndex to
            // -1, so only the flying clone is seen; a Slot must exist on an ancestor of the
            // target.
            var slot = targetTrans.GetComponentInParent<Slot>();
            slot.color = Color.clear;
            slot.displayIndex = -1;


            // currentTargetPos was taken before removal, so the particle goes where the target was
            // even after the collider is gone. doneCallback waits for the drager's return tween to
            // finish.
            tool.RemoveCurrentCollider(() =>
            {
                tool.drager.BackPosition();
                tool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj) { doneCallback(); };

                GamePageManager.gamePageInstance.quanpingsmallParticle.transform.position = currentTargetPos;
                GamePageManager.gamePageInstance.quanpingsmallParticle.Play();

                    AudioManager.Instance.PlaySoundEffect("UI/shiny");
                Messenger.DispatchEvent("event_hide_progress_indicator");
            }, true);
        }
    }


    /// <summary>
    /// Combs a target in two stages: each call adds 0.01, and the rounded counter picks the slot's
    /// display index, so frames change as combing goes on. Completion comes at 2.0, after about 200
    /// calls.
    /// </summary>
    public void HandleCombHair(CollisionTriggerTool tool, Action doneCallback)
    {
         
        var totalNum = 2;
        var targetTrans = tool.currentCollider.transform;
        var arrow = targetTrans.Find("Arrow");
        if (arrow)
        {
            arrow.gameObject.SetActive(false);
        }

        var arrow2 = targetTrans.Find("UIArrow");
        if (arrow2)
        {
            arrow2.gameObject.SetActive(false);
        }
         
        var targetHandle = targetTrans.GetComponent<HandleTarget>();
        if (targetHandle == null)
        {
            targetHandle = targetTrans.gameObject.AddComponent<HandleTarget>();
        }
        
        Vector3 currentTargetPos = targetTrans.position;
        var slot = tool.currentCollider.transform.parent.GetComponent<Slot>();
     
        targetHandle.userFloat += 0.01f;
        // RoundToInt maps the counter to frames: below 0.5 gives index 0, 0.5 to about 1.5 gives
        // 1, and from about 1.5 up gives 2.
        slot.displayIndex = Mathf.RoundToInt(targetHandle.userFloat);
        // Progress here is for the current target alone, counter/2, not summed over the tool's
        // targets.
        float value = targetHandle.userFloat / totalNum;
        Messenger.DispatchEvent("event_show_progress_indicator", tool.name);
        Messenger.DispatchEvent("event_set_progress_indicator_progress", tool.name, value);
        
        // On completion the slot fades to clear over 0.5 s, while the particle and sound start at
        // once instead of waiting in the removal callback; the tool's sounds stop just before
        // doneCallback.
        if (targetHandle.userFloat >= totalNum)
        {

            DOTween.To(()=> slot.color,
                (color)=> slot.color = color, 
                Color.clear, 0.5f);
            tool.RemoveCurrentCollider(() =>
            {
                tool.drager.BackPosition();
                tool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj)
                {
                    tool.StopSounds();
                    doneCallback();
                };

                
            }, true);
            
           
            
            GamePageManager.gamePageInstance.quanpingsmallParticle.transform.position = currentTargetPos;
            GamePageManager.gamePageInstance.quanpingsmallParticle.Play();

                AudioManager.Instance.PlaySoundEffect("UI/shiny");
        }
    }


    /// <summary>
    /// Takes the tool's current collider as the target and forwards to the GameObject overload.
    /// </summary>
    public void HandleEraseSlot(CollisionTriggerTool tool, Action doneCallback, float delta = 0.005f, bool destoryCollider = true, bool showProgress = true)
    {
        HandleEraseSlot(tool.gameObject, tool.currentCollider.gameObject, doneCallback, delta, destoryCollider,showProgress);
    }

    /// <summary>
    /// Erases a target by lowering its alpha by delta per call until its counter, which starts at
    /// 1, drops to minAlpha 0.3, then fades it fully out. If the tool has a
    /// SpriteDragHoverListener, that listener keeps the target list and count; otherwise the
    /// CollisionTriggerTool's collider list does.
    /// </summary>
    public void HandleEraseSlot(GameObject tool, GameObject target, Action doneCallback, float delta = 0.005f, bool destoryCollider = true, bool showProgress = true)
    {
        var handleTarget = tool.GetComponent<SpriteDragHoverListener>() ;
        var cTool = tool.GetComponent<CollisionTriggerTool>() ;
          
        float minAlpha = 0.3f;
        var targetTrans = target.transform;
        var currentTargetPos = targetTrans.position;
        
        SpriteRenderer render = null;
        // The color comes from a Slot on the target's parent, or else from a SpriteRenderer there;
        // one of them must exist.
        var slot = targetTrans.parent.GetComponent<Slot>();
        Color color;
        if (slot)
        {
        color = slot.color;
        }
        else
        {
        render = targetTrans.parent.GetComponent<SpriteRenderer>();
        color = render.color;
        }

        

        // The visible alpha falls from wherever it is now, while completion is judged by the
        // target counter, so a slot starting at alpha 1 is near 0.3 when the final fade to 0
        // begins.
        color.a -= delta;

        var toolHandle = tool.GetComponent<HandleTarget>();
        if (toolHandle == null)
        {
            toolHandle = tool.gameObject.AddComponent<HandleTarget>();
        }

        // A new target counter starts at 1 and falls by delta, mirroring full opacity going down.
        var targetHandle = target.GetComponent<HandleTarget>();
        if (targetHandle == null)
        {
            targetHandle = target.AddComponent<HandleTarget>();
            targetHandle.userFloat = 1;
        }

        targetHandle.userFloat -= delta;


        var arrow = targetTrans.Find("Arrow");
        if (arrow)
        {
            arrow.gameObject.SetActive(false);
        }

        var arrow2 = targetTrans.Find("UIArrow");
        if (arrow2)
        {
            arrow2.gameObject.SetActive(false);
        }

        toolHandle.userFloat += delta;

        float value=0;
        if (handleTarget)
        {
            // Each target gives 1 − 0.3 = 0.7 to the tool counter, so the divisor is count × 0.7;
            // with 2 targets, finishing the first gives 0.7 / 1.4 = 0.5.
            value = toolHandle.userFloat / (handleTarget.TotalSpecifiedTargetCount * (1 - minAlpha));  
        }
        else
        {
            value = toolHandle.userFloat / (cTool.totalColliderCount * (1 - minAlpha));  
        }

        if (showProgress)
        {
            Messenger.DispatchEvent("event_show_progress_indicator", tool.name);
            Messenger.DispatchEvent("event_set_progress_indicator_progress", tool.name, value);
        }
        
  
        // Set once per tool handle; the hide listener is added only with no hover listener and
        // when progress is shown. Destroying the tool handle clears this flag.
        if (toolHandle.userBool == false)
        {
            if (handleTarget)
            {
            }
            else if (showProgress)
            {
                cTool.onToolEnd.AddListener(() => { Messenger.DispatchEvent("event_hide_progress_indicator"); });
            }
           
            
            toolHandle.userBool = true;
        }
        // With the default delta 0.005, the counter falls from 1 to 0.3 in about 140 calls.
        if (targetHandle.userFloat <= minAlpha)
        {
            color.a = 0;

            if (slot)
            {
                DOTween.To(() => slot.color,
                    (color) => slot.color = color,
                    new Color(1,1,1,0), 0.5f);
            }
  
            else if (render)
            {
                DOTween.To(() => render.color,
                    (color) => render.color = color,
                    new Color(1,1,1,0), 0.5f);

            }

            // Completion path: hover-listener targets are dropped from its list and doneCallback
            // fires once none remain; otherwise the collider is removed for good or only set aside
            // for now, based on destoryCollider.
            if (handleTarget)
            {
                handleTarget.RemoveSpecifiedTarget(target, destoryCollider);
                if (handleTarget.targetCount() == 0)
                {
                    doneCallback();
                }
            }
            else if(destoryCollider == true)
            {
              
                cTool.RemoveCurrentCollider(() =>
                {
                    cTool.drager.BackPosition();
                    cTool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj)
                    {
                        cTool.StopSounds();
                        doneCallback();
                    };
                    
                    
                }, destoryCollider);
            }
            else
            {
                // When only set aside, after the return tween the tool handle is destroyed,
                // resetting overall progress and the one-time flag; the set-aside targets are
                // restored and the indicator is cleared, so the tool can go through all targets
                // again.
                cTool.TempRemoveCurrentCollider(() =>
                 {
                    cTool.drager.BackPosition();
                    cTool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj)
                    {
                        cTool.StopSounds();
                        doneCallback();
                        DestroyImmediate(toolHandle);
                        cTool.ResetTempRemoveTarget();
                        Messenger.DispatchEvent("event_clear_progress_indicator_progress", tool.name);
                    };
                    
                    
                }); 
                // Dropping the target counter at once means the next pass starts again from 1.
                DestroyImmediate(targetHandle);
            }
          
            
            GamePageManager.gamePageInstance.quanpingsmallParticle.transform.position = currentTargetPos;
            GamePageManager.gamePageInstance.quanpingsmallParticle.Play();

                AudioManager.Instance.PlaySoundEffect("UI/shiny");
        }
        else
        {
            // Below the threshold the lowered alpha is written back right away.
            if (slot)
            {
                slot.color = color;

            }
 

       
            else if (render)
            {
                render.color = color;

            }
        }
    }

    public void HandleDisplaySlot(CollisionTriggerTool tool, Action doneCallback, float delta = 0.005f, bool destoryCollider = true, bool showProgress = true)
    {
        HandleDisplaySlot(tool.gameObject, tool.currentCollider.gameObject, doneCallback, delta, destoryCollider, showProgress);
    }

    
    
    /// <summary>
    /// The reverse of HandleEraseSlot: the target's slot starts clear and gains delta alpha per
    /// call until it goes over 1. It needs a Slot on the target's parent and has no SpriteRenderer
    /// fallback.
    /// </summary>
    public void HandleDisplaySlot(GameObject tool, GameObject target, Action doneCallback, float delta = 0.005f, bool destoryCollider = true, bool showProgress = true)
    {
        var handleTarget = tool.GetComponent<SpriteDragHoverListener>() ;
        var cTool = tool.GetComponent<CollisionTriggerTool>() ;
        
        var targetTrans = target.transform;
        var currentTargetPos = targetTrans.position;
        var slot = targetTrans.parent.GetComponent<Slot>();
        var toolHandle = tool.GetComponent<HandleTarget>();

        if (toolHandle == null)
        {
            toolHandle = tool.gameObject.AddComponent<HandleTarget>();
        }

        // The slot is set to transparent the first time each target is revealed, when its handle
        // is created, so the reveal always starts from alpha 0.
        var targetHandle = target.GetComponent<HandleTarget>();
        if (targetHandle == null)
        {
            targetHandle = target.AddComponent<HandleTarget>();
            slot.color = new Color(1,1,1,0);
        }

        var arrow = targetTrans.Find("Arrow");
        if (arrow)
        {
            arrow.gameObject.SetActive(false);
        }

        var arrow2 = targetTrans.Find("UIArrow");
        if (arrow2)
        {
            arrow2.gameObject.SetActive(false);
        }

        // Progress is read from the slot's alpha, not from the target counter as in erase.
        var color = slot.color;
        color.a += delta;

        toolHandle.userFloat += delta;
        
        
        float value=0;
        if (handleTarget)
        {
            value = toolHandle.userFloat / (handleTarget.TotalSpecifiedTargetCount);  
        }
        else
        {
            // Each target gives about 1.0 to the tool counter (alpha 0 to 1), so the divisor is
            // just the target count.
            value = toolHandle.userFloat / (cTool.totalColliderCount);  
        }
        
        if (showProgress)
        {
            Messenger.DispatchEvent("event_show_progress_indicator", tool.name);
            Messenger.DispatchEvent("event_set_progress_indicator_progress", tool.name, value);
        }
        
        if (toolHandle.userBool == false)
        {
            if (handleTarget)
            {
            }
            else if (showProgress)
            {
                cTool.onToolEnd.AddListener(() => { Messenger.DispatchEvent("event_hide_progress_indicator"); });
            }
            
            
            toolHandle.userBool = true;
        }
        
        // At the default 0.005 the alpha goes over 1 after about 200 calls; the removal and
        // callback paths match HandleEraseSlot.
        if (color.a > 1)
        {
            color.a = 1;
           
            if (handleTarget)
            {
                handleTarget.RemoveSpecifiedTarget(target, destoryCollider);
                if (handleTarget.targetCount() == 0)
                {
                    doneCallback();
                }
            }
            else if(destoryCollider == true)
            {
              
                cTool.RemoveCurrentCollider(() =>
                {
                    cTool.drager.BackPosition();
                    cTool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj)
                    {
                        cTool.StopSounds();
                        doneCallback();
                    };
                }, destoryCollider);
            }
            else
            {
                cTool.TempRemoveCurrentCollider(() =>
                {
                    cTool.drager.BackPosition();
                    cTool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj)
                    {
                        cTool.StopSounds();
                        doneCallback();
                        DestroyImmediate(toolHandle);
                        cTool.ResetTempRemoveTarget();
                        Messenger.DispatchEvent("event_clear_progress_indicator_progress", tool.name);
                    };
                });  
                // The next pass builds a fresh target handle, so its reveal starts from 0 again.
                DestroyImmediate(targetHandle);
            }
            
            GamePageManager.gamePageInstance.quanpingsmallParticle.transform.position = currentTargetPos;
            GamePageManager.gamePageInstance.quanpingsmallParticle.Play();

                AudioManager.Instance.PlaySoundEffect("UI/shiny");
        }
        else
        {
            slot.color = color;

        }
        
        
    }
  
     
    /// <summary>
    /// Lowers a color's alpha by delta per call through any getter/setter pair; once it drops below
    /// minAlpha 0.3, the rest fades to 0 over 0.5 s and doneCallback runs.
    /// </summary>
    public void HandleEraseColor(DOGetter<Color> getter,DOSetter<Color> setter, Action doneCallback = null, float delta = 0.005f)
    {
        float minAlpha = 0.3f;
 
     var color = getter();
    
          // Once the alpha is under 0.3, calls return at once, so later calls do not call
          // doneCallback again.
          if (color.a < minAlpha)
        {
             
            return;
        }

     
        color.a -= delta;
        
         // The new alpha is set through a zero-length DOTween tween, not by calling setter
         // directly.
         DOTween.To(getter, setter, color, 0);

        // E.g. alpha 0.302 − 0.005 = 0.297 < 0.3 sets off the final fade and the callback in this
        // same call.
        if (color.a < minAlpha)
        {
               color.a = 0;
            DOTween.To(getter, setter, color, 0.5f);


           if (doneCallback != null)
            {
                doneCallback();
            }
        }
    }

    /// <summary>
    /// Raises a color's alpha by delta per call; when it would go over 1 it is capped at 1 and
    /// doneCallback runs; the value is applied with a zero-length tween.
    /// </summary>
    public void HandleDisplayColor(DOGetter<Color> getter,DOSetter<Color> setter, Action doneCallback = null,float delta = 0.005f)
    {
        var color = getter();
        color.a += delta;
        if (color.a > 1)
        {
            color.a = 1;
 

            if (doneCallback != null)
            {
                doneCallback();
            }
        }
        
        DOTween.To(getter, setter, color, 0);
        
    }
    
    /// <summary>
    /// Builds the getter/setter pair for a slot's color so the generic display step can run on it.
    /// </summary>
    public void HandleDisplaySlot(Slot slot,Action  doneCallback = null,float delta = 0.005f)
    {
        HandleDisplayColor(
            () => slot.color,
            (c) => slot.color = c,doneCallback,delta
        );
    }
    
    /// <summary>
    /// Same wrapper for the erase step, with its 0.3 threshold and final fade.
    /// </summary>
    public void HandleEraseSlot(Slot slot,Action  doneCallback = null,float delta = 0.005f)
    {
        HandleEraseColor(
            () => slot.color,
            (c) => slot.color = c,doneCallback,delta
        );
    }

    
    /// <summary>
    /// Hops the tool onto its current collider with one DOJump of the given power and duration,
    /// with input blocked until it lands.
    /// </summary>
    public void HandleJumpToTarget(CollisionTriggerTool tool, Action arrivedCallback, float power  = 1f,float duration = 0.2f,Vector3 offset = default(Vector3))
    {
        var targetTrans = tool.currentCollider.transform;
        var arrow = targetTrans.Find("Arrow");
        if (arrow)
        {
            arrow.gameObject.SetActive(false);
        }

        var arrow2 = targetTrans.Find("UIArrow");
        if (arrow2)
        {
            arrow2.gameObject.SetActive(false);
        }
   
        // Drag stays off after arrival; the caller must turn it back on, as
        // HandleMoveToTargetAndPlayAnimation does.
        tool.SetDragEnable(false);
        var currentTargetPos = targetTrans.position;
        BlockLayer.Show("BlockLayer2");
        // The jump aims at the collider's position plus offset, so the tool's own pivot lands
        // there.
        tool.transform.DOJump(currentTargetPos + offset, power, 1 ,duration)
            .OnComplete(() =>
            {
                BlockLayer.Remove(0);
                arrivedCallback();
            });
    }

    /// <summary>
    /// Slides the tool so that its drager's trigger point, not its pivot, lands on the collider,
    /// with input blocked during the move.
    /// </summary>
    public void HandleMoveToTarget(CollisionTriggerTool tool, Action arrivedCallback, float duration = 0.2f,Vector3 offset = default(Vector3))
    {
        var targetTrans = tool.currentCollider.transform;
        var arrow = targetTrans.Find("Arrow");
        if (arrow)
        {
            arrow.gameObject.SetActive(false);
        }

        var arrow2 = targetTrans.Find("UIArrow");
        if (arrow2)
        {
            arrow2.gameObject.SetActive(false);
        }
   
        tool.SetDragEnable(false);
        var currentTargetPos = targetTrans.position;
        // A relative move by this difference brings the trigger point onto the collider, e.g.
        // collider (3,1) with trigger (2,0) moves the tool by (1,1), plus offset.
        var delta = tool.currentCollider.transform.position - tool.drager.triggerPos.position ;
            BlockLayer.Show("BlockLayer2");   
            tool.transform.DOMove(delta + offset, duration).SetRelative()
            .OnComplete(() =>
            {
                BlockLayer.Remove(0);
                arrivedCallback();
            });
    }
    /// <summary>
    /// Moves onto the target, plays playAnim, then switches to standbyAnim, plays the particle and
    /// sound, turns drag back on and returns the tool; doneCallback waits for the return tween.
    /// </summary>
    public void HandleMoveToTargetAndPlayAnimation(CollisionTriggerTool tool, Action doneCallback, string playAnim,
        string standbyAnim, float duration = 0.2f, Vector3 offset = default(Vector3))
    {
        var toolArmature = tool.GetComponentInChildren<Armature>();
        var targetTrans = tool.currentCollider.transform;
        Vector3 currentTargetPos = targetTrans.position;
        // Shown here and again in HandleMoveToTarget; that one is removed on arrival and this one
        // when playAnim ends, so the two show calls are matched by two removes.
        BlockLayer.Show("BlockLayer2");
        HandleMoveToTarget(
            tool,
            () =>
            {
                toolArmature.PlayAnimation(playAnim, () =>
                {
                    toolArmature.PlayAnimation(standbyAnim);
                    GamePageManager.gamePageInstance.quanpingsmallParticle.transform.position = currentTargetPos;
                    GamePageManager.gamePageInstance.quanpingsmallParticle.Play();
                        AudioManager.Instance.PlaySoundEffect("UI/shiny");
                    BlockLayer.Remove(0);
                    tool.SetDragEnable(true);
                    tool.drager.BackPosition();

                    tool.drager.OnTweenOverActionOnce += delegate(UGUIDrag obj) { doneCallback(); };

                });
            }, duration, offset
        );
    }

    /// <summary>
    /// Settings read by HandleMoveToTargetAndPour; times are in seconds, and offsets are relative
    /// moves applied to the tool.
    /// </summary>
    public class PourHandleConfig
    {
        [Header("触发移动到对应位置的时间长度")] public float handleMoveTime=0.5f;
        [Header("刚开始倾倒时的位置偏移时间长度")] public float startMoveTime=0.5f;
        [Header("倾倒总时长")] public float pourAnimTime=3;
        [Header("刚开始倒")] public Action pourStartCallBack;
        [Header("倒完了")] public Action pourDoneCallBack;
        [Header("倾倒完成在持续倒一会儿")] public float pourEndDelayTime=0.5f;
        [Header("倾倒旋转时间")] public float rotationTime=1;
        [Header("触发移动到对应位置的偏移")] public Vector3 handleMoveOffset;
        [Header("刚开始倾倒时的位置偏移")] public Vector2 startOffset;
        [Header("倾倒完后的最终位置偏移")] public Vector2 endOffset;

        [Header("倾倒时的旋转角度")] public float pourRotation;

        [Header("倾倒的时候还可以左右来回移动意思意思")] public bool enableHorizontalMove=true;
        [Header("倾倒来回移动循环次数")] public int horizontalMoveLoopCount=3;

        [Header("倾倒时候要显示的插槽")] public Slot fadeSlot;
        public bool enableScaleSlot;
        [Header("倾倒的音效")] public string pourSoundName=string.Empty;
        [Header("倾倒的音效，循环播放")] public string pourLoopSoundName=string.Empty;

        /// <summary>
        /// slotStartPosition and slotStartScale are used only when enableScaleSlot is set: the
        /// slot's display starts at them and tweens back to its own values during the pour.
        /// </summary>
        public Vector2 slotStartPosition = Vector3.zero;

        public Vector2 slotStartScale = Vector3.zero;

        [Header("不跟随碰撞器，直接移动到指定位置")] public bool isMoveToTarget;
        public Vector3 targetPosition;
    }
        
    /// <summary>
    /// Runs a pour: move to the target, rotate to pourRotation while shifting by startOffset, then
    /// pour for pourAnimTime while dropping by endOffset.y, rise back by a fifth of that, stop
    /// effects, turn back to the saved rotation and call pourDoneCallBack.
    /// </summary>
    public void HandleMoveToTargetAndPour(Component tool, PourHandleConfig config)
    {
        BlockLayer.Show("BlockLayer2");
        var particle = tool.GetComponentInChildren<ParticleSystem>();
        var displaySlot = config.fadeSlot;
        var cacheScale = Vector3.one;
        var cachePosition = Vector3.zero;
        var cacheToolRotation = tool.transform.localEulerAngles;
        // The display's own scale and position are saved before being swapped for the start
        // values, so the pour can grow it back to them.
        if (config.enableScaleSlot && displaySlot)
        {
            cacheScale = displaySlot.currentDisplay.transform.localScale;
            cachePosition = displaySlot.currentDisplay.transform.localPosition;
            displaySlot.currentDisplay.transform.localScale = config.slotStartScale;
            displaySlot.currentDisplay.transform.localPosition = config.slotStartPosition;
        }
        MoveToPourTarget(tool, config, () =>
        {
            tool.transform.DORotate(new Vector3(0, 0, config.pourRotation), config.rotationTime).OnComplete(() =>
            {
                if (config.pourSoundName != string.Empty)
                {
                    AudioManager.Instance.PlaySoundEffect(config.pourSoundName);
                }

                if (config.pourLoopSoundName !=string.Empty)
                {
                    AudioManager.Instance.PlayMusic(config.pourLoopSoundName);
                }

                if (particle)
                {
                    particle.Play();
                }

                if (config.pourStartCallBack != null)
                {
                    config.pourStartCallBack();
                }

                if (displaySlot)
                {
                    DOFadeSlot(displaySlot, Color.white, config.pourAnimTime);
                }

                
                // Descends by endOffset.y over the full pour time, then rises by a fifth of it
                // during pourEndDelayTime; e.g. endOffset.y −1 drops 1 unit, then climbs 0.2.
                tool.transform.DOMoveY(config.endOffset.y, config.pourAnimTime).SetRelative().OnComplete(() =>
                {
                    tool.transform.DOMoveY(-config.endOffset.y/5, config.pourEndDelayTime).SetRelative().OnComplete(
                        () =>
                        {

                            if (config.pourLoopSoundName !=string.Empty)
                            {
                                AudioManager.Instance.StopMusicByPath(config.pourLoopSoundName);
                            }
                            if (particle)
                            {
                                particle.Stop();
                            }

                            // This remove matches the show at the start of the method; any block
                            // layer shown during the move was already removed on arrival.
                            BlockLayer.Remove(0);
                            tool.transform.DOLocalRotate(cacheToolRotation, 0.5f);
                            
                            if (config.pourDoneCallBack != null)
                            {
                                config.pourDoneCallBack();
                            }
                        }
                    ).SetEase(Ease.InQuad);
                });

                if (config.enableHorizontalMove)
                {
                    // Each yoyo leg takes pourAnimTime / loopCount, so all loops fill the pour
                    // time; with 3 s and 3 loops, legs of 1 s go out, back and out, ending
                    // displaced by endOffset.x.
                    tool.transform.DOMoveX(config.endOffset.x, config.pourAnimTime / config.horizontalMoveLoopCount).OnComplete(() => { }).SetRelative().SetLoops(config.horizontalMoveLoopCount, LoopType.Yoyo).SetEase(Ease.InOutQuad);
                }
                
                if (config.enableScaleSlot && displaySlot)
                {
                    displaySlot.currentDisplay.transform.DOScale(cacheScale, config.pourAnimTime);
                    displaySlot.currentDisplay.transform.DOLocalMove(cachePosition, config.pourAnimTime);
                }


              
            });

            // The start offset runs at the same time as the rotation, over rotationTime; the x
            // part is skipped when horizontal moving is off.
            if (config.enableHorizontalMove)
            {
            tool.transform.DOMoveX(config.startOffset.x, config.rotationTime).SetRelative();
            }
            
            tool.transform.DOMoveY(config.startOffset.y, config.rotationTime).SetRelative();

        });
    }

    /// <summary>
    /// A pour with isMoveToTarget moves straight to targetPosition; otherwise the tool moves onto
    /// the collider it hovers.
    /// </summary>
    void MoveToPourTarget(Component tool, PourHandleConfig config, Action arrivedCallback)
    {
        if (config.isMoveToTarget)
        {
            tool.transform.DOMove(config.targetPosition + config.handleMoveOffset, config.handleMoveTime).OnComplete(() => arrivedCallback());
        }
        else
        {
            // Without isMoveToTarget the tool must be a CollisionTriggerTool, since it is cast to
            // one for the collider-based move.
            HandleMoveToTarget((CollisionTriggerTool)tool, arrivedCallback, config.handleMoveTime, config.handleMoveOffset);
        }
    }
    
    
    
    /// <summary>
    /// Tweens a slot's color to destColor and returns the tween so callers can chain or kill it;
    /// callBack runs on completion if given.
    /// </summary>
    public static Tween DOFadeSlot(Slot slot, Color destColor, float duration, Ease e =Ease.OutQuad,Action callBack = null)
    {
       Tween tween = DOTween.To
            (() => slot.color, (c) => slot.color = c, destColor, duration).OnComplete(() => { if (callBack!=null) callBack(); }).SetEase(e);
       return tween;
    }
}
