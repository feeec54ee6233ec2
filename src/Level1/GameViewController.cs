/*
 * Runs the level's slime-making sequence by reacting to tool clicks and hovers and passing the
 * player from one tool to the next. A glitter click highlights one of the three glitter choices
 * and records its 1-based position, which later names the bowl and mixing slots. The next-step
 * button then moves that tool into the scene. Each hover handler finishes its animation and
 * reveals the next tool: glitter leads to scissor and powder, scissor to powder, powder to water,
 * water to the blender, and the blender advances a per-step mixing progress. The fields
 * currentSelectedIndex, currentStepIndex, blenderHandleSlot and lastBlenderHandleSlot carry this
 * state between handlers, so the handlers depend on that order.
 */
using DG.Tweening;
using Level1;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Level1
{
    public class GameViewController : BaseGameViewController
    {
        /// <summary>
        /// Opening story; LevelPageManager.StartGame passes it to ShowStory before the tools
        /// appear.
        /// </summary>
        public LevelStartStory story;
        /// <summary>
        /// Closing story, played by OnAllToolsDone.
        /// </summary>
        public LevelFinishStory finishStory;
        /// <summary>
        /// Glitter tool clicked last. OnGlitterClick sets it, and StartMakeGlitter reads it when
        /// the next-step button is pressed.
        /// </summary>
        UIToolCompleteCheck nowGlitterTool;
        // 当前选择的索引
        int currentSelectedIndex = 1;
        // 当前进行到的步骤
        int currentStepIndex = 1;
        /// <summary>
        /// Amount added to the slot's mixing counter on each blender hover call. With 0.01, a slot
        /// with 4 children needs just over 400 hover calls before progress passes 1.
        /// </summary>
        float mixDelta = 0.01f;

        /// <summary>
        /// Slot being mixed in the current step. Null means the next blender hover is the first of
        /// a step and must look the slot up by name.
        /// </summary>
        public Bone2D.Slot blenderHandleSlot;
        /// <summary>
        /// Slot mixed in the previous step. It is hidden when the next step's mixing reaches index
        /// 0, and the eye-water pour takes its wave material from it.
        /// </summary>
        Bone2D.Slot lastBlenderHandleSlot;

        static System.Action aga;

        /// <summary>
        /// Starts the stir animation frozen at speed 0, so StartBlendAnimation's speed check sees
        /// it as stopped and sets it running on the first blender hover.
        /// </summary>
        private void Awake()
        {
            mainArmature.animator.Play("2_stir");
            mainArmature.animator.speed = 0;
        }

        protected override void Start()
        {
            base.Start();
        }

        /// <summary>
        /// Binds tools to their targets half a second after the opening story ends.
        /// </summary>
        public void StartGame()
        {
            StartCoroutine(DelayCallBack(0.5f, () =>
            {
                SetupTools();
            }));
        }

        private void SetupTools()
        {
            // Each tool key is paired with the target key at the same position in targetsKey. The
            // three glitter tools and the blender share the bowl target, scissor pairs with the
            // powder corner, powder with the soda target, and eye water with the contact target.
            string[] toolsKey =
            {
                "1GlitterTool",
                "2GlitterTool",
                "3GlitterTool",
                "BlenderTool",
                "ScissorTool",
                "PowderTool",
                "EyeWaterTool"
            };
            string[] targetsKey =
            {
                "BlenderTarget",
                "BlenderTarget",
                "BlenderTarget",
                "BlenderTarget",
                "PowderCornerTarget",
                "SodaTarget",
                "ContactTarget"
            };
            SetupCollisionTriggerToolTarget(toolsKey, targetsKey);
        }

        // 页面工具1回调
        void OnGlitterClick(UIToolCompleteCheck tool)
        {
            // Kept so that StartMakeGlitter, started later from the next-step button, knows which
            // choice was made.
            nowGlitterTool = tool;
            // Searching from the grandparent finds every glitter choice in the same row, including
            // the clicked one.
            UIToolCompleteCheck[] tools = tool.transform.parent.parent.GetComponentsInChildren<UIToolCompleteCheck>();
            foreach (var toolUIItem in tools)
            {
                // The chosen holder grows to 1.1 and drops to local Y -50, while the rest shrink
                // to 0.9 and return to Y 0. Clicking another choice therefore moves the highlight.
                if (tool == toolUIItem)
                {
                    toolUIItem.transform.parent.DOScale(Vector3.one * 1.1f, .2f);
                    toolUIItem.transform.parent.DOLocalMoveY(-50, .2f);
                }
                else
                {
                    toolUIItem.transform.parent.DOScale(Vector3.one * 0.9f, .2f);
                    toolUIItem.transform.parent.DOLocalMoveY(0, .2f);
                }
            }
            // The sibling position gives a 1-based choice. The third holder (sibling index 2)
            // yields 3, which is used in slot names such as "bowl_glitter_3" and "step1_glitter3",
            // while RoleManager stores the 0-based 2.
            currentSelectedIndex = tool.transform.parent.GetSiblingIndex() + 1;
            RoleManager.Instance.currentShapeIndex = currentSelectedIndex - 1;
            // The choice takes effect when the player presses the next-step button, which runs
            // StartMakeGlitter.
            LevelPageManager.Instance.uiController.ShowNextStepBtn(()=> {
                StartMakeGlitter();
            });
            AudioManager.Instance.PlaySoundEffect("UI/button",1);
        }

        // 开始制作工具选择逻辑
        void StartMakeGlitter()
        {
            // 先禁止点击
            BlockLayer.Show("BlockLayer2");
            // 开始移除其他几个工具
            UIToolCompleteCheck[] tools = nowGlitterTool.transform.parent.parent.GetComponentsInChildren<UIToolCompleteCheck>();
            // Input stays blocked until the chosen tool's "2_open" animation ends. After a 0.5 s
            // delay the chosen tool moves to world point (2, 3), and every other choice is hidden.
            for (int i = 0; i < tools.Length; i++)
            {
                var checkTool = tools[i];
                if (nowGlitterTool == checkTool)
                {
                    // clickTool is cleared when the tool reaches (2, 3), one second after the
                    // button press.
                    checkTool.transform.DOMove(new Vector3(2, 3, 0), .5f).SetDelay(.5f).OnComplete(()=> {
                        checkTool.clickTool = false;
                    });
                    Bone2D.Armature armature = checkTool.GetComponentInChildren<Bone2D.Armature>();
                    // BlockLayer.Remove runs in the animation callback, so input returns only
                    // after the opening animation has finished and the drag hint is shown.
                    armature.PlayAnimation("2_open", () =>
                    {
                        // 开始说明等待玩家拖动
                        LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(nowGlitterTool);
                        BlockLayer.Remove();
                    }, 0);
                }
                else
                {
                    BaseGameUIController.HideTransform(checkTool.transform);
                }
            }
            // Shifts the container 7.68 units left of where it is. The move starts at 0.6 s, while
            // the chosen tool is still travelling.
            this.container.DOLocalMoveX(-7.68f, .5f).SetDelay(.6f).SetRelative();
        }

        void OnToolGlitterStart(CollisionTriggerTool tool)
        {

        }

        void OnToolGlitterEnd(CollisionTriggerTool tool)
        {

        }

        void OnToolGlitterHover(CollisionTriggerTool tool)
        {
            // Captured before the move so the delayed particle effect still uses the target
            // hovered at this moment.
            var currentTarget = tool.currentCollider.transform;
            var toolArmature = tool.GetComponentInChildren<Bone2D.Armature>();

            // Everything below runs in the arrival callback of the move, which gets 0.5 and the
            // offset (1, 1.5, 0).
            CommonToolLogicManager.Instance.HandleMoveToTarget(tool, () =>
            {
                toolArmature.PlayAnimation("3_pour", () =>
                {
                    toolArmature.PlayAnimation("4_back", () =>
                    {
                    }, 0);
                }, 0);
                AudioManager.Instance.PlaySoundEffect("squeecolor", 1, 1);
                // The first character of the tool's object name selects the bowl slot, so an
                // object named "2GlitterTool" fills "bowl_glitter_2".
                var content = "bowl_glitter_" + tool.name.Substring(0, 1);
                var glitterSlot = mainArmature.GetSlot(content);
                // The glitter starts at scale 0. One second later it fades to white and grows to
                // full size over two seconds.
                glitterSlot.currentDisplay.transform.localScale = Vector3.zero;
                StartCoroutine(DelayCallBack(1.0f, () =>
                {
                    CommonToolLogicManager.DOFadeSlot(glitterSlot, Color.white, 2.0f);
                    glitterSlot.currentDisplay.transform.DOScale(Vector3.one, 2.0f);
                    // Three seconds after the grow starts, the glitter tool is hidden and the
                    // scissor and powder tools appear. Only the scissor gets a hand hint and a
                    // voice line.
                    StartCoroutine(DelayCallBack(3.0f, () =>
                    {
                        LevelPageManager.Instance.PlayRandomSoundImmediately();
                        LevelPageManager.Instance.PlayQuanpingsmallParticleAt(currentTarget);
                        BaseGameUIController.HideTransform(tool, () =>
                        {
                            BaseGameUIController.ShowTransform(allToolsDic["ScissorTool"], () =>
                            {
                                LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(allToolsDic["ScissorTool"]);
                                AudioManager.Instance.PlaySoundEffect("Vo/5");
                            });
                            BaseGameUIController.ShowTransform(allToolsDic["PowderTool"], null);
                        });
                    }));
                }));
            }, .5f, new Vector3(1, 1.5f, 0));
        }

        #region 工具

        /// <summary>
        /// These public wrappers give each glitter tool its own handler name, and all of them
        /// forward to the shared glitter logic.
        /// </summary>
        public void OnTool1GlitterClick(UIToolCompleteCheck tool)
        {
            OnGlitterClick(tool);
        }

        public void OnTool1GlitterHover(CollisionTriggerTool tool)
        {
            OnToolGlitterHover(tool);
        }

        public void OnTool2GlitterClick(UIToolCompleteCheck tool)
        {
            OnGlitterClick(tool);
        }

        public void OnTool2GlitterHover(CollisionTriggerTool tool)
        {
            OnToolGlitterHover(tool);
        }


        public void OnTool3GlitterClick(UIToolCompleteCheck tool)
        {
            OnGlitterClick(tool);
        }


        public void OnTool3GlitterHover(CollisionTriggerTool tool)
        {
            OnToolGlitterHover(tool);
        }


        public void OnTool1GlitterStart(CollisionTriggerTool tool)
        {
            OnToolGlitterStart(tool);
        }


        public void OnTool1GlitterEnd(CollisionTriggerTool tool)
        {
            OnToolGlitterEnd(tool);
        }


        /// <summary>
        /// Called on each blender hover over its target. Each call adds mixDelta to a counter kept
        /// on the slot's HandleTarget, so progress survives when the blender leaves and comes back.
        /// </summary>
        public void OnToolBlenderHover(CollisionTriggerTool tool)
        {
            // 描述此次搅拌数值变化
            float delta = mixDelta;
            var currentTarget = tool.currentCollider.transform;
            HandleTarget handleTarget = null;
            if (blenderHandleSlot == null)
            {
                // The slot name combines step and choice; for example, step 2 with choice 3 gives
                // "step2_glitter3".
                var sn = "step" + currentStepIndex + "_glitter" + currentSelectedIndex;
                blenderHandleSlot = mainArmature.GetSlot(sn);
                handleTarget = blenderHandleSlot.GetComponent<HandleTarget>();
                // This block runs when a slot gets its HandleTarget for the first time. The end
                // and hover-out listeners are removed before being added, so registering again
                // still leaves one copy of each.
                if (!handleTarget)
                {
                    handleTarget = blenderHandleSlot.gameObject.AddComponent<HandleTarget>();
                    tool.onToolEnd.RemoveListener(StopBlendAnimation);
                    tool.onToolEnd.AddListener(StopBlendAnimation);
                    tool.onHoverOutCollisionsEvt.RemoveListener(StopBlendAnimation);
                    tool.onHoverOutCollisionsEvt.AddListener(StopBlendAnimation);
                }
                // The tool name plus target name forms the indicator key, and the same key is used
                // below to set and clear the progress indicator.
                Messenger.DispatchEvent("event_show_progress_indicator", tool.name + currentTarget.name);
                // When mixing starts, the target's "Arrow" child is hidden if it exists.
                var arrow = currentTarget.Find("Arrow");
                if(arrow)
                {
                    arrow.gameObject.SetActive(false);
                }
            }
            else
            {
                handleTarget = blenderHandleSlot.GetComponent<HandleTarget>();
            }
            StartBlendAnimation();
            handleTarget.userFloat += delta;
            // Progress is the counter divided by the slot's child count, so each child is one
            // unit. With 4 children, progress passes 1 once the counter exceeds 4.
            var progress = (handleTarget.userFloat / blenderHandleSlot.transform.childCount);
            Messenger.DispatchEvent("event_set_progress_indicator_progress", tool.name + currentTarget.name, progress);
            // The counter maps to a display index. Below about 0.5 it gives -1, from about 0.5 up
            // to 1.5 it gives 0, and at 2.3 it gives 1 (2.3 - 1 = 1.3 rounds to 1).
            int index = Mathf.RoundToInt(handleTarget.userFloat - 1);
            // While the index is 0, step 1 makes the water, soda, contact solution and chosen bowl
            // glitter fully transparent, and later steps set the previous step's slot display to
            // -1. This runs on every hover while the index stays 0.
            if (index == 0)
            {
                // 这里置灰第一步配置项
                if (currentStepIndex == 1)
                {
                    mainArmature.GetSlot("water").color = new Color(1, 1, 1, 0);
                    mainArmature.GetSlot("Bakingsoda").color = new Color(1, 1, 1, 0);
                    mainArmature.GetSlot("contact_solution").color = new Color(1, 1, 1, 0);
                    mainArmature.GetSlot("bowl_glitter_" + currentSelectedIndex).color = new Color(1, 1, 1, 0);
                }
                else
                {
                    lastBlenderHandleSlot.displayIndex = -1; ;
                }
            }
            // When progress passes 1, the counter is just above the child count, so the last shown
            // index is the child count minus one; for four children, 4.01 gives 3.
            blenderHandleSlot.displayIndex = index;
            if (progress > 1)
            {
                // As soon as the step completes, dragging is switched off and the stir stopped.
                // After 0.2 s the tool returns to its start, and the rest runs when that return
                // tween reports it is done.
                tool.SetDragEnable(false);
                StopBlendAnimation();
                LevelPageManager.Instance.PlayRandomSoundImmediately();
                LevelPageManager.Instance.PlayQuanpingsmallParticleAt(currentTarget);
                StartCoroutine(DelayCallBack(0.2f, () =>
                {
                    tool.drager.BackPosition();
                    tool.drager.OnTweenOverActionOnce += (obj) =>
                    {
                        BaseGameUIController.HideTransform(tool, () =>
                        {
                            Messenger.DispatchEvent("event_clear_progress_indicator_progress", tool.name + currentTarget.name);
                            // currentStepIndex has already been incremented below by the time this
                            // runs. Finishing step 1 reads 2, which re-enables the blender's drag
                            // and shows the eye-water tool. Finishing step 2 reads 3 and ends the
                            // level.
                            if (currentStepIndex == 2)
                            {
                                tool.SetDragEnable(true);
                                BaseGameUIController.ShowTransform(allToolsDic["EyeWaterTool"], null, true);
                            }
                            else if (currentStepIndex == 3)
                            {
                                OnAllToolsDone();
                            }
                        });
                    };
                }));
                // Clearing the slot makes the next hover look up the slot for the new step number.
                // The finished slot is kept so it can be hidden later and used by the eye-water
                // pour.
                lastBlenderHandleSlot = blenderHandleSlot;
                blenderHandleSlot = null;

                currentStepIndex++;
            }
        }

        void StopBlendAnimation()
        {
            // Speed is 1 while stirring and 0 when stopped, so the 0.5 threshold tells the two
            // apart. Repeated calls leave the particles and animator untouched once they are
            // stopped.
            if (mainArmature.animator.speed > 0.5f)
            {
                var sys = mainArmature.GetComponentInChildren<ParticleSystem>();
                sys.Stop();
                mainArmature.animator.speed = 0;
            }

            if (blenderHandleSlot)
            {
                float amplitude = 0f;
                var holder = blenderHandleSlot.currentDisplay;
                if (holder && holder.GetComponent<SpriteRenderer>())
                {
                    // Reading SpriteRenderer.material gives this renderer its own material
                    // instance, so setting the amplitude to 0 affects only this slot's display.
                    var mat = holder.GetComponent<SpriteRenderer>().material;
                    mat.SetFloat("_Amplitude", amplitude);
                }
            }
        }

        void StartBlendAnimation()
        {
            // The stir and particles start only from the stopped state, so calling this on every
            // hover does not start them again while they run.
            if (mainArmature.animator.speed < 0.5f)
            {
                mainArmature.animator.speed = 1;
                mainArmature.animator.Play("2_stir");

                var sys = mainArmature.GetComponentInChildren<ParticleSystem>();
                sys.Play();
            }

            if (blenderHandleSlot)
            {
                // A small wave amplitude is used while mixing; StopBlendAnimation sets it back to
                // 0.
                float amplitude = 0.005f;
                var holder = blenderHandleSlot.currentDisplay;
                if (holder && holder.GetComponent<SpriteRenderer>())
                {
                    var mat = holder.GetComponent<SpriteRenderer>().material;
                    mat.SetFloat("_Amplitude", amplitude);
                }
            }
        }

        public void OnToolScissorHover(CollisionTriggerTool tool)
        {
            var toolArmature = tool.GetComponentInChildren<Bone2D.Armature>();
            CommonToolLogicManager.Instance.HandleMoveToTarget(tool, () =>
            {
                // The same scissor sound is started three times with different arguments.
                AudioManager.Instance.PlaySoundEffect("scissors");
                AudioManager.Instance.PlaySoundEffect("scissors",1,.5f);
                AudioManager.Instance.PlaySoundEffect("scissors",1,1);
                toolArmature.PlayAnimation("2_work", () =>
                {
                    // After the cut animation, the cut piece (the hovered collider's parent) jumps
                    // by (1, -1), spins a full turn in 0.5 s and is then deactivated.
                    tool.currentCollider.transform.parent.DOJump(new Vector3(1.0f, -1.0f, 0), 5, 1, .5f).SetRelative().OnComplete(() => {
                        tool.currentCollider.transform.parent.gameObject.SetActive(false);
                    });
                    tool.currentCollider.transform.parent.DORotate(new Vector3(0, 0, 360), .5f).SetRelative();
                    LevelPageManager.Instance.PlayRandomSoundImmediately();
                }, 0);
                // The scissor drifts by (-0.5, 0.5) over 1.6 s and is then hidden. The powder
                // tool's Image becomes a raycast target so it can receive pointer input, and it
                // gets a hand hint and a voice line.
                tool.transform.DOMove(new Vector3(-0.5f, 0.5f, 0), 1.6f).SetRelative().OnComplete(() =>
                {
                    BaseGameUIController.HideTransform(tool);
                    CollisionTriggerTool powderTool = allToolsDic["PowderTool"].GetComponent<CollisionTriggerTool>();
                    powderTool.GetComponent<Image>().raycastTarget = true;
                    LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(powderTool);
                    AudioManager.Instance.PlaySoundEffect("Vo/6", 1.0f, 1.2f);
                });
            });
        }

        public void OnToolPowderHover(CollisionTriggerTool tool)
        {
            var currentTarget = tool.currentCollider.transform;
            CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig();
            config.handleMoveOffset = new Vector3(-1, 1, 0);
            config.startOffset = new Vector2(-0.5f, 1);
            config.endOffset = new Vector2(0.5f, 1.5f);

            // The fade slot is found from the hovered collider upward, so the collider must sit on
            // or under a Bone2D Slot.
            config.fadeSlot = currentTarget.GetComponentInParent<Bone2D.Slot>();
            config.horizontalMoveLoopCount = 8;
            config.pourRotation = -56;
            config.pourAnimTime = 5.0f;
            config.pourSoundName = "add_powder";
            config.pourStartCallBack += () =>
            {
            };
            config.pourDoneCallBack += () =>
            {
                // 0.3 s after the pour ends, the powder tool is hidden and the water tool appears
                // with a hand hint.
                StartCoroutine(DelayCallBack(0.3f, () =>
                {
                    LevelPageManager.Instance.PlayRandomSoundImmediately();
                    BaseGameUIController.HideTransform(tool, () =>
                    {
                        BaseGameUIController.ShowTransform(allToolsDic["WaterTool"], () =>
                        {
                            LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(allToolsDic["WaterTool"]);

                        });
                    });
                }));
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour(tool, config);
        }

        public void OnToolWaterHover(CollisionTriggerTool tool)
        {
            var currentTarget = tool.currentCollider.transform;
            CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig();

            config.handleMoveOffset = new Vector3(1, 1, 0);
            config.startOffset = new Vector2(1.5f, 0.3f);
            config.endOffset = new Vector2(-1.5f, 1.5f);
            config.fadeSlot = currentTarget.GetComponentInParent<Bone2D.Slot>();

            config.enableHorizontalMove = false;
            config.pourRotation = 56;
            config.pourAnimTime = 5.0f;
            config.pourSoundName = "pour_soap";
            // The wave material is fetched before the pour so that both callbacks change the same
            // instance.
            var waveMat = config.fadeSlot.currentDisplay.GetComponent<SpriteRenderer>().material;
            config.pourStartCallBack += () =>
            {
                // The liquid grows from scale 0 to full over 5 s, the same length as pourAnimTime,
                // so the fill keeps pace with the pour.
                waveMat.SetFloat("_Amplitude", 0.002f);
                config.fadeSlot.currentDisplay.transform.localScale = Vector3.zero;
                config.fadeSlot.currentDisplay.transform.DOScale(Vector3.one, 5.0f);
            };
            config.pourDoneCallBack += () =>
            {
                // The amplitude steps down from 0.002 while pouring, to 0.001 at the end, to
                // 0.0005 after 0.3 s, so the surface settles gradually.
                waveMat.SetFloat("_Amplitude", 0.001f);
                StartCoroutine(DelayCallBack(0.3f, () =>
                {
                    LevelPageManager.Instance.PlayRandomSoundImmediately();
                    waveMat.SetFloat("_Amplitude", 0.0005f);
                    BaseGameUIController.HideTransform(tool, () =>
                    {
                        BaseGameUIController.ShowTransform(allToolsDic["BlenderTool"], () =>
                        {
                            AudioManager.Instance.PlaySoundEffect("Vo/9", 1.0f, 0);
                            LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(allToolsDic["BlenderTool"]);
                        });
                    });
                }));
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour(tool, config);
        }

        public void OnToolEyeWaterHover(CollisionTriggerTool tool)
        {
            var currentTarget = tool.currentCollider.transform;
            CommonToolLogicManager.PourHandleConfig config = new CommonToolLogicManager.PourHandleConfig();

            config.handleMoveOffset = new Vector3(1, 1, 0);
            config.startOffset = new Vector2(1.5f, 1.3f);
            config.endOffset = new Vector2(-1.5f, 1.8f);

            config.enableHorizontalMove = false;
            config.pourRotation = 152;
            config.pourAnimTime = 5.0f;
            config.pourLoopSoundName = "add_color";

            // Uses the slot mixed in step 1, so lastBlenderHandleSlot must already be set. The
            // eye-water tool is shown from the step-1 completion callback, after that field has
            // been assigned.
            var waveMat = lastBlenderHandleSlot.currentDisplay.GetComponent<SpriteRenderer>().material;
            config.pourStartCallBack += () =>
            {
                waveMat.SetFloat("_Amplitude", 0.002f);
            };
            config.pourDoneCallBack += () =>
            {
                waveMat.SetFloat("_Amplitude", 0.001f);
                StartCoroutine(DelayCallBack(0.3f, () =>
                {
                    LevelPageManager.Instance.PlayRandomSoundImmediately();
                    waveMat.SetFloat("_Amplitude", 0.0005f);
                    BaseGameUIController.HideTransform(tool, () =>
                    {
                        // Brings the blender back for the step-2 mix; its drag was re-enabled when
                        // step 1 finished.
                        BaseGameUIController.ShowTransform(allToolsDic["BlenderTool"], () =>
                        {
                            AudioManager.Instance.PlaySoundEffect("Vo/9", 1.0f, 0);
                            LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip(allToolsDic["BlenderTool"]);
                        });
                    });
                }));
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour(tool, config);
        }

        #endregion

        /// <summary>
        /// After the last mixing step, plays the closing story and then opens the slime interaction
        /// choice popup under this object.
        /// </summary>
        protected override void OnAllToolsDone()
        {
            ShowStory(finishStory, () =>
            {
                LevelPageManager.Instance.uiController.ShowSecondPopup<ChooseSlimeInteractionPopupConrtoller>("SlimeInteractionChoosePopup", transform);
            });
        }

        protected override void OnGameDone()
        {
            base.OnGameDone();        
        }
    }
}
