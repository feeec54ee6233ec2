/*
 * Runs one slime-making level as a fixed chain of tool steps. Each tool is revealed, dragged onto
 * its target, and handled by its per-tool hover method. That method's done callback hides the tool
 * and reveals the next one, so call order comes from nested callbacks and delayed coroutines
 * rather than a state variable. The chain is glue, foam, close and run the machine, pick and pour
 * a color, run the machine, eye water, oil, then a swap to the second armature for scissor,
 * powder, water and stirring. After that the main armature returns for the bowl pour, a final
 * machine run, the finish story and a popup. The color pick stores its choice in fields that
 * StartAddColor reads later, and the stir handlers share a cached sprite display as an on/off
 * flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Bone2D;
using DG.Tweening;
using UnityEngine.UI;

namespace Level2
{
    public class GameViewController : BaseGameViewController
    {
        /// <summary>
        /// Armature shown in place of mainArmature from the end of the oil step until the stir step
        /// completes; its borax_in and water_in slots are erased while stirring, and its first
        /// child ParticleSystem runs while the spoon is in the stirring state.
        /// </summary>
        public Armature secondMixArmature;
        /// <summary>
        /// Machine buttons, disabled in Start and enabled only when a step waits on a press; each
        /// press handler removes its own listeners after one use.
        /// </summary>
        public SpriteTouch closeMachineBtn, openMachineBtn, startworkMachineBtn;
        public LevelStartStory story;
        /// <summary>
        /// Played by OnAllToolsDone before the slime interaction popup is shown.
        /// </summary>
        public LevelFinishStory finishStory;
        /// <summary>
        /// Color card last clicked in OnColorClick; StartAddColor moves this card into place and
        /// hides its siblings, so it must be set before the next-step button is pressed.
        /// </summary>
        UIToolCompleteCheck nowGlitterTool;
        /// <summary>
        /// Sibling index of the chosen card's parent, written by OnColorClick; StartAddColor uses
        /// it as the display index for the seven color slots. For example, the third card gives
        /// index 2.
        /// </summary>
        int currentSelectedIndex;
        /// <summary>
        /// Spoon sprite display, looked up on the first stir hover and null before that; its
        /// displayIndex doubles as the flag for whether the stir particles and music are running
        /// (1) or not (0).
        /// </summary>
        DisplaySpriteFrames stirSpoonDisplay;

        /// <summary>
        /// Both armatures are prepared in Awake, so they are set up before Start and before
        /// StartGame shows mainArmature.
        /// </summary>
        void Awake()
        {
            SetupTransform( secondMixArmature.transform );
            SetupTransform( mainArmature.transform );
        }


        /// <summary>
        /// base.Start runs first. The three machine buttons are then made untouchable so an early
        /// press does nothing until StartCloseMachine or StartWorkMachine enables them.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            closeMachineBtn.touchEnable = false;
            openMachineBtn.touchEnable = false;
            startworkMachineBtn.touchEnable = false;
        }

        #region general functions
        /// <summary>
        /// The two coroutines start together, so their delays are counted from this call and not
        /// chained. Tools are set up at 0.5 s, and at 1 s the glue tool is revealed. A block layer
        /// covers the screen from the 1 s mark until the glue tool's show finishes; only then do
        /// the hand tip and voice line appear.
        /// </summary>
        public void StartGame()
        {
            ShowTransform( mainArmature );
            AudioManager.Instance.PlaySoundEffect( "machine_in" );
            StartCoroutine( DelayCallBack( 0.5f, () =>
            {
                SetupTools();
            } ) );
            StartCoroutine( DelayCallBack( 1f, () =>
            {
                BlockLayer.Show( "BlockLayer2" );
                var dragTool = allToolsDic["GlueTool"];
                ShowTransform( dragTool, () =>
                {
                    LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( dragTool );
                    AudioManager.Instance.PlaySoundEffect( "Vo/6" );
                    BlockLayer.Remove();
                } );
            } ) );
        }


        /// <summary>
        /// The two arrays are written in matching order with twelve entries each, so the i-th tool
        /// name lines up with the i-th target name. All three color tools line up with ColorTarget,
        /// and ScissorTool lines up with PowderCornerTarget.
        /// </summary>
        void SetupTools()
        {
            var toolNames = new string[]{"GlueTool", "ShaveFoamTool", "1ColorTool",
                "2ColorTool", "3ColorTool", "EyeWaterTool", "OilTool", "PowderTool", "ScissorTool",
                "WaterTool", "StirSpoonTool", "BowlPourTool"
            };
            var toolTargetNames = new string[]{"GlueTarget", "CreamTarget", "ColorTarget",
                "ColorTarget", "ColorTarget", "EyeWaterTarget", "OilTarget", "PowderTarget", "PowderCornerTarget",
                "BowlWaterTarget", "SpoonTarget", "MixLastTarget",
            };
            SetupCollisionTriggerToolTarget( toolNames, toolTargetNames );
        }

        /// <summary>
        /// Only the stir spoon reacts here: it asks for the progress indicator, which
        /// OnToolStirSpoonHover later fills and OnToolsEnd hides.
        /// </summary>
        void OnToolsStart( CollisionTriggerTool tool )
        {
            Debug.Log( tool.name + " OnToolsStart" );
            switch ( tool.name )
            {
                case "GlueTool":
                    break;
                case "StirSpoonTool":
                    Messenger.DispatchEvent<string>( "event_show_progress_indicator", tool.name );
                    break;
            }

        }

        /// <summary>
        /// Resets the glue, foam and color tools to their standby animation. For the spoon, it
        /// stops the stir effects and hides the progress indicator. Other tool names fall through
        /// with no action.
        /// </summary>
        void OnToolsEnd( CollisionTriggerTool tool )
        {
            Debug.Log( tool.name + " OnToolsEnd" );
            var toolArmature = tool.GetComponentInChildren<Armature>();
            switch ( tool.name )
            {
                case "GlueTool":
                    toolArmature.PlayAnimation( "1_standby" );
                    break;
                case "ShaveFoamTool":
                    toolArmature.PlayAnimation( "1_standby" );
                    break;
                // Pattern case that catches 1ColorTool, 2ColorTool and 3ColorTool. None of the
                // named cases contains "Color", so they are not shadowed.
                case var s when s.Contains( "Color" ):
                    toolArmature.PlayAnimation( "1_standby" );
                    break;
                case "StirSpoonTool":
                    // Stops the stir particles and music if stirring was active, so leaving the
                    // target mid-stir does not leave them running.
                    OnToolStirSpoonHoverOut( tool );
                    Messenger.DispatchEvent( "event_hide_progress_indicator" );
                    break;
            }
        }

        /// <summary>
        /// Opens the glue bottle and hands a pour setup to the shared pour routine. The start
        /// callback switches to the pouring animation. The done callback plays the close animation
        /// and waits 0.3 s, then hides the bottle and reveals ShaveFoamTool with a hand tip.
        /// </summary>
        public void OnToolGlueHover( CollisionTriggerTool tool )
        {
            var target = tool.currentCollider.transform;
            var toolArmature = tool.GetComponentInChildren<Armature>();
            toolArmature.PlayAnimation( "2_glue_open" );
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( 2f, 0.1f, 0 );
            pourConfig.startOffset = new Vector2( 0.7f, 0.1f );
            pourConfig.endOffset = new Vector2( 0.3f, 0.5f );
            // The slot to fade or scale is the first Slot found from the hit target's transform
            // upward.
            pourConfig.fadeSlot = target.GetComponentInParent<Slot>();
            pourConfig.horizontalMoveLoopCount = 8;
            pourConfig.pourAnimTime = 5f;
            pourConfig.enableScaleSlot = true;
            pourConfig.slotStartPosition = new Vector2( -0.05f, -0.13f );
            pourConfig.slotStartScale = new Vector2( 0.9f, 0.32f );
            pourConfig.pourLoopSoundName = "add_glue";
            pourConfig.pourStartCallBack += () =>
            {
                toolArmature.PlayAnimation( "3_glue_in" );
            };
            pourConfig.pourDoneCallBack += () =>
            {
                toolArmature.PlayAnimation( "4_glue_cloes" );
                // The 0.3 s wait lets the close animation begin before the tool is hidden.
                StartCoroutine( DelayCallBack( 0.3f, () =>
                {
                    HideTransform( tool, () =>
                   {
                       var nextToolName = "ShaveFoamTool";
                       ShowTransform( allToolsDic[nextToolName], () =>
                       {
                           LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( allToolsDic[nextToolName] );
                       } );
                   } );
                } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }

        /// <summary>
        /// Same pour pattern as glue, but with a smaller move offset, a 4 s pour and a zero start
        /// scale. When the pour is done, the machine must first be closed by a button press and
        /// then started with a second press playing "3_mix1". Only after both does the level cheer
        /// and reveal the three color tools.
        /// </summary>
        public void OnToolShaveFoamHover( CollisionTriggerTool tool )
        {
            var target = tool.currentCollider.transform;
            var toolArmature = tool.GetComponentInChildren<Armature>();
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( 1.3f, 0.1f, 0 );
            pourConfig.startOffset = new Vector2( 0.3f, 0.1f );
            pourConfig.endOffset = new Vector2( 0.1f, 0.5f );
            pourConfig.fadeSlot = target.GetComponentInParent<Slot>();
            pourConfig.horizontalMoveLoopCount = 8;
            pourConfig.pourAnimTime = 4;
            pourConfig.enableScaleSlot = true;
            pourConfig.slotStartScale = Vector2.zero;
            pourConfig.pourLoopSoundName = "add_cream";
            toolArmature.PlayAnimation( "2_foam_open" );
            pourConfig.pourStartCallBack += () =>
            {
                toolArmature.PlayAnimation( "3_foam_p" );
            };
            pourConfig.pourDoneCallBack += () =>
            {
                toolArmature.PlayAnimation( "4_foam_cloes" );
                StartCoroutine( DelayCallBack( 0.3f, () =>
                {
                    HideTransform( tool, () =>
                   {
                       StartCloseMachine( () =>
                       {
                           StartWorkMachine( () =>
                           {
                               LevelPageManager.Instance.PlayRandomSoundImmediately();
                               // Particles play at this controller's own transform rather than at
                               // the pour target.
                               LevelPageManager.Instance.PlayQuanpingsmallParticleAt( transform );
                               ShowColorTools();
                           }, "3_mix1" );
                       } );
                   } );
                } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }

        /// <summary>
        /// Waits for the player to press the close button. The press plays the close animation, and
        /// callBack runs only after "2_cloes" finishes. The listener clears all listeners on the
        /// button after one press, so a second press does not repeat the animation. callBack is
        /// invoked directly and must not be null.
        /// </summary>
        void StartCloseMachine( System.Action callBack )
        {
            LevelPageManager.Instance.uiController.ShowHandClickTip( closeMachineBtn.transform.position );
            closeMachineBtn.touchEnable = true;
            closeMachineBtn.onDown.AddListener( () =>
            {
                AudioManager.Instance.PlaySoundEffect( "machine" );
                LevelPageManager.Instance.uiController.HideHandClickTip();
                mainArmature.PlayAnimation( "2_cloes", () =>
                {
                    callBack();
                } );
                closeMachineBtn.onDown.RemoveAllListeners();
            } );
        }

        /// <summary>
        /// Shared by three steps with different animations: "3_mix1" after the foam, "4_mix2" after
        /// the color and "5_mix3" after the bowl pour. The voice line plays as soon as the step
        /// begins. The press handler runs the machine's first child ParticleSystem only for the
        /// length of the work animation, then calls callBack. Each press clears the listeners, so
        /// each call leaves exactly one fresh listener on the reused button.
        /// </summary>
        void StartWorkMachine( System.Action callBack, string workAnimationName )
        {
            AudioManager.Instance.PlaySoundEffect( "Vo/10" );
            LevelPageManager.Instance.uiController.ShowHandClickTip( startworkMachineBtn.transform.position );
            startworkMachineBtn.touchEnable = true;
            startworkMachineBtn.onDown.AddListener( () =>
            {
                AudioManager.Instance.PlaySoundEffect( "UI/button" );

                LevelPageManager.Instance.PlayHitParticleAt( startworkMachineBtn );
                LevelPageManager.Instance.uiController.HideHandClickTip();
                // Particles start before the work animation and are stopped in its completion
                // callback, so they last exactly as long as the animation.
                mainArmature.GetComponentInChildren<ParticleSystem>().Play();
                AudioManager.Instance.PlaySoundEffect( "machine_work" );
                mainArmature.PlayAnimation( workAnimationName, () =>
                {
                    mainArmature.GetComponentInChildren<ParticleSystem>().Stop();
                    callBack();
                } );
                startworkMachineBtn.onDown.RemoveAllListeners();
            } );
        }

        /// <summary>
        /// The three color tools appear at 0 s, 0.3 s and 0.6 s. The block layer is removed only
        /// when the third one finishes showing, so no card can be touched during the stagger. The
        /// voice line is not delayed.
        /// </summary>
        void ShowColorTools()
        {
            BlockLayer.Show( "BlockLayer2" );
            ShowTransform( allToolsDic["1ColorTool"] );
            StartCoroutine( DelayCallBack( 0.3f, () =>
            {
                ShowTransform( allToolsDic["2ColorTool"] );
            } ) );
            StartCoroutine( DelayCallBack( 0.6f, () =>
            {
                ShowTransform( allToolsDic["3ColorTool"], () =>
                {
                    BlockLayer.Remove();
                } );
            } ) );
            AudioManager.Instance.PlaySoundEffect( "Vo/7_1" );
        }

        /// <summary>
        /// Writes the chosen color index into every color slot of the mix animations and the
        /// pour-in slot. This way the later "4_mix2" and "5_mix3" runs show the picked color. For
        /// example, with currentSelectedIndex 1 all seven slots switch to display 1.
        /// </summary>
        void StartAddColor()
        {
            mainArmature.ChangeSlotDisplayIndex( "mix2_colors1", currentSelectedIndex );
            mainArmature.ChangeSlotDisplayIndex( "mix2_colors2", currentSelectedIndex );
            mainArmature.ChangeSlotDisplayIndex( "mix2_colors3", currentSelectedIndex );
            mainArmature.ChangeSlotDisplayIndex( "mix3_colors1", currentSelectedIndex );
            mainArmature.ChangeSlotDisplayIndex( "mix3_colors2", currentSelectedIndex );
            mainArmature.ChangeSlotDisplayIndex( "mix3_colors3", currentSelectedIndex );
            mainArmature.ChangeSlotDisplayIndex( "colors_in", currentSelectedIndex );
            // Sibling cards are found from the grandparent of the chosen card, the same lookup
            // OnColorClick uses.
            var checkTools = nowGlitterTool.transform.parent.parent.GetComponentsInChildren<UIToolCompleteCheck>();
            for ( int i = 0; i < checkTools.Length; i++ )
            {
                var checkTool = checkTools[i];
                if ( nowGlitterTool == checkTool )
                {
                    // The chosen card loses click handling and touch before it moves, and touch is
                    // restored only in the tween's completion. The move waits 0.5 s and then takes
                    // 0.5 s, so the card becomes touchable about 1 s after the press.
                    checkTool.clickTool = false;
                    checkTool.touchEnable = false;
                    checkTool.transform.DOMove( new Vector3( 2, 3, 0 ), 0.5f ).OnComplete( () =>
                    {
                        checkTool.touchEnable = true;
                        LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( nowGlitterTool );
                    } ).SetDelay( 0.5f );
                }
                else
                {
                    // Cards that were not chosen are hidden, leaving only the picked color tool on
                    // screen.
                    HideTransform( checkTool.transform );
                }
            }
        }

        /// <summary>
        /// Can run many times before the player confirms. Each click re-highlights the cards and
        /// overwrites the stored choice, and StartAddColor reads whatever was stored last.
        /// </summary>
        void OnColorClick( UIToolCompleteCheck tool )
        {
            nowGlitterTool = tool;
            var tools = tool.transform.parent.parent.GetComponentsInChildren<UIToolCompleteCheck>();
            foreach ( var t in tools )
            {
                if ( tool == t )
                {
                    // The chosen card grows to 1.1 and moves up to a local y of -135. The others
                    // shrink to 0.9 and drop to -235. All tweens take 0.2 s.
                    t.transform.parent.DOScale( Vector3.one * 1.1f, 0.2f );
                    t.transform.parent.DOLocalMoveY( -135, 0.2f );
                }
                else
                {
                    t.transform.parent.DOScale( Vector3.one * 0.9f, 0.2f );
                    t.transform.parent.DOLocalMoveY( -235, 0.2f );
                }
            }
            // The color index comes from the card's position among its siblings, so reordering the
            // cards in the hierarchy changes which color each one selects.
            currentSelectedIndex = tool.transform.parent.GetSiblingIndex();
            // The shape index is offset by 3 from the color index; for example, card index 0 gives
            // shape 3 and card index 2 gives shape 5.
            RoleManager.Instance.currentShapeIndex = currentSelectedIndex + 3;
            LevelPageManager.Instance.uiController.ShowNextStepBtn( () =>
             {
                 StartAddColor();
             } );
        }

        /// <summary>
        /// Shared by the three color tools through the public wrappers below. Horizontal movement
        /// is off for this pour. When the pour is done, the machine runs "4_mix2" after a button
        /// press, then EyeWaterTool is revealed.
        /// </summary>
        void OnToolColorHover( CollisionTriggerTool tool )
        {
            var target = tool.currentCollider.transform;
            var toolArmature = tool.GetComponentInChildren<Armature>();
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( 1.8f, 1f, 0 );
            pourConfig.startOffset = new Vector2( 0.7f, 0.1f );
            pourConfig.endOffset = new Vector2( 0.3f, 0.5f );
            pourConfig.fadeSlot = target.GetComponentInParent<Slot>();
            pourConfig.enableHorizontalMove = false;
            pourConfig.pourAnimTime = 5f;
            pourConfig.enableScaleSlot = true;
            pourConfig.slotStartScale = Vector3.zero;
            pourConfig.pourLoopSoundName = "add_color";
            toolArmature.PlayAnimation( "2_open" );
            pourConfig.pourStartCallBack += () =>
            {
                toolArmature.PlayAnimation( "3_pour" );
            };
            pourConfig.pourDoneCallBack += () =>
            {
                toolArmature.PlayAnimation( "4_cloes" );
                StartCoroutine( DelayCallBack( 0.3f, () =>
                {
                    HideTransform( tool, () =>
                   {
                       StartWorkMachine( () =>
                       {
                           var nextToolName = "EyeWaterTool";
                           ShowTransform( allToolsDic[nextToolName], () =>
                           {
                               LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( allToolsDic[nextToolName] );
                           } );
                       }, "4_mix2" );
                   } );
                } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }

        /// <summary>
        /// No tool animation is played here. The pour is configured only through offsets and a
        /// 152-degree pourRotation, and the start callback is empty. When the pour is done, the
        /// tool is hidden and OilTool is revealed with a hand tip.
        /// </summary>
        public void OnToolEyeWaterHover( CollisionTriggerTool tool )
        {
            var target = tool.currentCollider.transform;
            var toolArmature = tool.GetComponentInChildren<Armature>();
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( 0.5f, 1f, 0 );
            pourConfig.startOffset = new Vector2( 1.5f, 1.3f );
            pourConfig.endOffset = new Vector2( -1.5f, 1.8f );
            pourConfig.fadeSlot = target.GetComponentInParent<Slot>();
            pourConfig.enableHorizontalMove = false;
            pourConfig.pourRotation = 152f;
            pourConfig.pourAnimTime = 5f;
            pourConfig.pourLoopSoundName = "add_color";
            pourConfig.pourStartCallBack += () =>
            {
            };
            pourConfig.pourDoneCallBack += () =>
            {
                StartCoroutine( DelayCallBack( 0.3f, () =>
                {
                    HideTransform( tool, () =>
                   {
                       var nextToolName = "OilTool";
                       ShowTransform( allToolsDic[nextToolName], () =>
                       {
                           LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( allToolsDic[nextToolName] );
                       } );
                   } );
                } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }

        /// <summary>
        /// Pour with open, pour and close animations. When it is done, the level cheers at the
        /// target. 0.5 s later it swaps mainArmature for secondMixArmature and reveals both
        /// PowderTool and ScissorTool, with the hand tip pointing at the scissor.
        /// </summary>
        public void OnToolOilHover( CollisionTriggerTool tool )
        {
            var currentTarget = tool.currentCollider.transform;
            var toolArmature = tool.GetComponentInChildren<Armature>();
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( 1.2f, 1f, 0 );
            pourConfig.startOffset = new Vector2( 1.5f, 0.3f );
            pourConfig.endOffset = new Vector2( -1.5f, 0.8f );
            pourConfig.fadeSlot = currentTarget.GetComponentInParent<Slot>();
            pourConfig.enableHorizontalMove = false;
            pourConfig.pourAnimTime = 5f;
            pourConfig.pourLoopSoundName = "add_color";

            toolArmature.PlayAnimation( "2_open" );
            pourConfig.pourStartCallBack += () =>
            {
                toolArmature.PlayAnimation( "3_pour" );
            };
            pourConfig.pourDoneCallBack += () =>
            {
                toolArmature.PlayAnimation( "4_cloes" );
                StartCoroutine( DelayCallBack( 0.3f, () =>
                {
                    HideTransform( tool, () =>
                   {
                       LevelPageManager.Instance.PlayRandomSoundImmediately();
                       LevelPageManager.Instance.PlayQuanpingsmallParticleAt( currentTarget );
                       StartCoroutine( DelayCallBack( 0.5f, () =>
                        {
                            HideTransform( mainArmature );
                            // mainArmature stays hidden from here until the stir step finishes and
                            // shows it again.
                            ShowTransform( secondMixArmature );
                            // 这步时序有点不一样，提前了
                            var powderToolName = "PowderTool";
                            // PowderTool is shown without a hand tip; its Image is made
                            // raycastable only when the scissor step ends.
                            ShowTransform( allToolsDic[powderToolName] );
                            var nextToolName = "ScissorTool";
                            ShowTransform( allToolsDic[nextToolName], () =>
                            {
                                AudioManager.Instance.PlaySoundEffect( "Vo/5" );
                                LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( allToolsDic[nextToolName] );
                            } );
                        } ) );
                   } );
                } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }

        /// <summary>
        /// Moves the scissor onto its target and plays three scissors sound effects, two of them
        /// with extra arguments. The cut piece, which is the target collider's parent, waits for
        /// the "2_work" animation to finish. It then jumps by (1, -1) and spins a full turn over
        /// 0.5 s before it is deactivated. The scissor's own 1.6 s drift starts alongside the
        /// animation. When the drift completes, the scissor is hidden and the powder tool becomes
        /// touchable.
        /// </summary>
        public void OnToolScissorHover( CollisionTriggerTool tool )
        {
            var toolArmature = tool.GetComponentInChildren<Armature>();
            CommonToolLogicManager.Instance.HandleMoveToTarget( tool, () =>
             {
                 AudioManager.Instance.PlaySoundEffect( "scissors" );
                 AudioManager.Instance.PlaySoundEffect( "scissors", 1f, 0.5f );
                 AudioManager.Instance.PlaySoundEffect( "scissors", 1f, 1f );
                 toolArmature.PlayAnimation( "2_work", () =>
                 {
                     // SetRelative makes the jump and spin offsets from the piece's current
                     // position and rotation rather than absolute values.
                     tool.currentCollider.transform.parent.DOJump( new Vector3( 1, -1, 0 ), 5, 1, 0.5f ).SetRelative()
                     .OnComplete( () =>
                     {
                         tool.currentCollider.transform.parent.gameObject.SetActive( false );
                     } );
                     tool.currentCollider.transform.parent.DORotate( new Vector3( 0, 0, 360f ), 0.5f ).SetRelative();

                 } );
                 tool.transform.DOMove( new Vector3( -0.5f, 0.5f, 0 ), 1.6f ).SetRelative()
                 .OnComplete( () =>
                 {
                     HideTransform( tool );
                     var powderTool = allToolsDic["PowderTool"].GetComponent<CollisionTriggerTool>();
                     powderTool.GetComponent<Image>().raycastTarget = true;
                     LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( powderTool );
                 } );
             }, 0.5f, Vector3.zero );
        }

        /// <summary>
        /// Pour with a -56-degree rotation and a one-shot pourSoundName instead of a looping sound.
        /// When it is done, the powder tool is hidden and WaterTool is revealed.
        /// </summary>
        public void OnToolPowderHover( CollisionTriggerTool tool )
        {
            var currentTarget = tool.currentCollider.transform;
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( -1, 1f, 0 );
            pourConfig.startOffset = new Vector2( -0.5f, 1f );
            pourConfig.endOffset = new Vector2( 0.5f, 1.5f );
            pourConfig.fadeSlot = currentTarget.GetComponentInParent<Slot>();
            pourConfig.horizontalMoveLoopCount = 8;
            pourConfig.pourRotation = -56f;
            pourConfig.pourAnimTime = 5f;
            pourConfig.pourSoundName = "add_powder";

            pourConfig.pourStartCallBack += () =>
            {
            };
            pourConfig.pourDoneCallBack += () =>
            {
                StartCoroutine( DelayCallBack( 0.3f, () =>
                 {
                     HideTransform( tool, () =>
                     {
                         var nextToolName = "WaterTool";
                         ShowTransform( allToolsDic[nextToolName], () =>
                         {
                             LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( allToolsDic[nextToolName] );
                         } );
                     } );
                 } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }

        /// <summary>
        /// Pour with a 56-degree rotation. When it is done, the tool is hidden and StirSpoonTool is
        /// revealed with the "Vo/9" voice line and a hand tip.
        /// </summary>
        public void OnToolWaterHover( CollisionTriggerTool tool )
        {
            var currentTarget = tool.currentCollider.transform;
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( 1, 1f, 0 );
            pourConfig.startOffset = new Vector2( 1.5f, 0.3f );
            pourConfig.endOffset = new Vector2( -1.5f, 1.5f );
            pourConfig.fadeSlot = currentTarget.GetComponentInParent<Slot>();
            pourConfig.enableHorizontalMove = false;
            pourConfig.pourRotation = 56f;
            pourConfig.pourAnimTime = 5f;
            pourConfig.pourSoundName = "pour_soap";

            pourConfig.pourStartCallBack += () =>
            {
                // The target slot's display is reset to zero scale and grows to full size over 5
                // s, matching pourAnimTime, so the water grows for as long as the pour runs.
                pourConfig.fadeSlot.currentDisplay.transform.localScale = Vector3.zero;
                pourConfig.fadeSlot.currentDisplay.transform.DOScale( Vector3.one, 5f );
            };
            pourConfig.pourDoneCallBack += () =>
            {
                StartCoroutine( DelayCallBack( 0.3f, () =>
                 {
                     HideTransform( tool, () =>
                     {
                         var nextToolName = "StirSpoonTool";
                         ShowTransform( allToolsDic[nextToolName], () =>
                         {
                             AudioManager.Instance.PlaySoundEffect( "Vo/9" );

                             LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( allToolsDic[nextToolName] );
                         } );
                     } );
                 } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }
        /// <summary>
        /// Undoes what OnToolStirSpoonHover turns on, but only when the spoon is in its stirring
        /// frame (1). That keeps stop calls from repeating when the spoon was never stirring. The
        /// null check covers leaving the target before the first hover has cached the display.
        /// </summary>
        public void OnToolStirSpoonHoverOut( CollisionTriggerTool tool )
        {
            if ( stirSpoonDisplay && stirSpoonDisplay.displayIndex == 1 )
            {
                stirSpoonDisplay.displayIndex = 0;
                secondMixArmature.GetComponentInChildren<ParticleSystem>().Stop();
                AudioManager.Instance.StopMusicByPath( "stir" );
            }
        }

        /// <summary>
        /// Can run repeatedly while the spoon is over the target, so the effects are switched on
        /// only on the 0 to 1 frame change. On each call the borax slot is pushed toward shown and
        /// the borax and water slots toward erased. The shown alpha is reported to the progress
        /// indicator. When the display routine completes, dragging stops and the spoon returns to
        /// its drag start. The level then moves on to the bowl pour on mainArmature.
        /// </summary>
        public void OnToolStirSpoonHover( CollisionTriggerTool tool )
        {
            var currentTarget = tool.currentCollider.transform;
            var arrow = currentTarget.Find( "Arrow" );
            // The Arrow child is optional; the check avoids touching a missing child.
            if ( arrow )
            {
                arrow.gameObject.SetActive( false );
            }
            // Cached once, so later hovers and OnToolStirSpoonHoverOut reuse the same display.
            if ( stirSpoonDisplay == null )
            {
                stirSpoonDisplay = tool.GetComponentInChildren<DisplaySpriteFrames>();
            }
            if ( stirSpoonDisplay.displayIndex == 0 )
            {
                stirSpoonDisplay.displayIndex = 1;
                secondMixArmature.GetComponentInChildren<ParticleSystem>().Play();
                AudioManager.Instance.PlayMusic( "stir" );

            }
            var borax_in_slot = currentTarget.GetComponentInParent<Slot>();
            CommonToolLogicManager.Instance.HandleDisplaySlot( borax_in_slot, () =>
             {
                 tool.SetDragEnable( false );
                 LevelPageManager.Instance.PlayRandomSoundImmediately();
                 LevelPageManager.Instance.PlayQuanpingsmallParticleAt( currentTarget );
                 StartCoroutine( DelayCallBack( 0.5f, () =>
                  {
                      // The handler is attached right after BackPosition is called, and the rest
                      // of the level continues when that return tween reports it is over.
                      tool.drager.BackPosition();
                      tool.drager.OnTweenOverActionOnce += ( obj ) =>
                      {
                          HideTransform( tool, () =>
                          {
                              ShowTransform( mainArmature, () =>
                              {
                                  var nextToolName = "BowlPourTool";
                                  ShowTransform( allToolsDic[nextToolName], () =>
                                  {
                                      LevelPageManager.Instance.uiController.ShowCollisionTriggerToolHandTip( allToolsDic[nextToolName] );
                                  } );
                              } );
                              // Hiding secondMixArmature starts alongside showing mainArmature,
                              // not after it.
                              HideTransform( secondMixArmature );
                          } );
                      };
                  } ) );
             }, 0.005f );
            CommonToolLogicManager.Instance.HandleEraseSlot( secondMixArmature.GetSlot( "borax_in" ),
            null,
            0.004f );
            CommonToolLogicManager.Instance.HandleEraseSlot( secondMixArmature.GetSlot( "water_in" ),
            null,
            0.004f );
            // The slot's alpha is sent as the progress fraction; dividing by 1f leaves it
            // unchanged, so an alpha of 0.4 reports 0.4.
            var progress = borax_in_slot.color.a / 1f;
            Messenger.DispatchEvent<string, float>( "event_set_progress_indicator_progress", tool.name, progress );
        }

        /// <summary>
        /// Final pour, lasting 3 s with a zero start scale. When it is done, the machine runs
        /// "5_mix3" after a button press, the level cheers at the target, and 0.5 s later
        /// OnAllToolsDone ends the tool chain.
        /// </summary>
        public void OnToolBowlPourHover( CollisionTriggerTool tool )
        {
            var currentTarget = tool.currentCollider.transform;
            var toolArmature = tool.GetComponentInChildren<Armature>();
            var pourConfig = new CommonToolLogicManager.PourHandleConfig();
            pourConfig.handleMoveOffset = new Vector3( 1.8f, 1f, 0 );
            pourConfig.startOffset = new Vector2( 0.7f, 0.1f );
            pourConfig.endOffset = new Vector2( 0.3f, 0.5f );
            pourConfig.fadeSlot = currentTarget.GetComponentInParent<Slot>();
            pourConfig.enableHorizontalMove = false;
            pourConfig.pourAnimTime = 3;
            pourConfig.enableScaleSlot = true;
            pourConfig.slotStartScale = Vector3.zero;
            pourConfig.pourSoundName = "pour_paste";
            toolArmature.PlayAnimation( "2_open" );
            pourConfig.pourStartCallBack += () =>
            {
                toolArmature.PlayAnimation( "3_borax_pour" );
            };
            pourConfig.pourDoneCallBack += () =>
            {
                toolArmature.PlayAnimation( "4_cloes" );
                StartCoroutine( DelayCallBack( 0.3f, () =>
                 {
                     HideTransform( tool, () =>
                      {
                          StartWorkMachine( () =>
                           {
                               LevelPageManager.Instance.PlayRandomSoundImmediately();
                               LevelPageManager.Instance.PlayQuanpingsmallParticleAt( currentTarget );
                               StartCoroutine( DelayCallBack( 0.5f, () =>
                               {
                                   OnAllToolsDone();
                               } ) );
                           }, "5_mix3" );
                      } );
                 } ) );
            };
            CommonToolLogicManager.Instance.HandleMoveToTargetAndPour( tool, pourConfig );
        }
        #endregion

        #region public trigger event controller
        /// <summary>
        /// Each color tool name has its own public hover and click method; all three of each kind
        /// route to one shared handler.
        /// </summary>
        public void OnTool1ColorHover( CollisionTriggerTool tool )
        {
            OnToolColorHover( tool );
        }
        public void OnTool2ColorHover( CollisionTriggerTool tool )
        {
            OnToolColorHover( tool );
        }
        public void OnTool3ColorHover( CollisionTriggerTool tool )
        {
            OnToolColorHover( tool );
        }
        public void OnTool1ColorClick( UIToolCompleteCheck tool )
        {
            OnColorClick( tool );
        }
        public void OnTool2ColorClick( UIToolCompleteCheck tool )
        {
            OnColorClick( tool );
        }
        public void OnTool3ColorClick( UIToolCompleteCheck tool )
        {
            OnColorClick( tool );
        }

        #endregion

        /// <summary>
        /// Plays the finish story first and shows the slime interaction choice popup only when the
        /// story's callback runs.
        /// </summary>
        protected override void OnAllToolsDone()
        {
            ShowStory( finishStory, () =>
            {
                LevelPageManager.Instance.uiController.ShowSecondPopup<ChooseSlimeInteractionPopupConrtoller>( "SlimeInteractionChoosePopup", transform );
            } );
        }
        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        protected override void OnGameDone()
        {
            base.OnGameDone();
        }
    }
}
