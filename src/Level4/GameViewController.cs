/*
 * Runs level 4's slime play area. Awake reads the chosen shape and interaction from RoleManager,
 * picks the matching slime sprite, disables the armature's spring joints, starts that
 * interaction's background music and sets the backdrop frame. When LevelPageManager calls
 * StartGame after the opening story, SetupSlimeInteraction wires up one of seven handlers and
 * routes input to it by setting SpriteLayerInputManager.messageReceiver. Each handler's success
 * event calls OnProcessSlime. On its third call, OnProcessSlime offers a next-step button that
 * saves progress, plays finishStory and opens the interaction chooser.
 */
using System.Collections.Generic;
using Bone2D;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace Level4
{
    public class GameViewController : BaseGameViewController
    {
        /// <summary>
        /// LevelPageManager plays this through ShowStory before it calls StartGame.
        /// </summary>
        public LevelStartStory story;
        /// <summary>
        /// Played from the next-step button that OnProcessSlime offers on its third call.
        /// </summary>
        public LevelFinishStory finishStory;
        public GameObject handIndicator;
        /// <summary>
        /// Shown while the click or jiggle interaction waits for input, and hidden again on the
        /// first success.
        /// </summary>
        public GameObject rollIndicator;
        public ParticleSystem hitParticle1;
        public ParticleSystem hitParticle2;
        public ParticleSystem hitParticle3;
        public ParticleSystem hitParticle4;
        [Space] public SkeletonAnimation slime;
        [Space] public DisplayGameObjects slimeShapes;
        #region Interaction
        [Space] public SlimeClick slimeInteraction1Click;

        /// <summary>
        /// Filled in by ShowJiggleHand from the currently displayed shape child, so any value set
        /// in the inspector is replaced.
        /// </summary>
        [Space] [Header("动态获取")] public SpriteDrag slimeInteraction2Jiggle;

        [Space] public SlimeSquish slimeInteraction3Squish;

        [Space] public SlimePress slimeInteraction4Press;

        /// <summary>
        /// Both hands go through SetupTransform in Awake and are revealed only by ShowStretchHand.
        /// </summary>
        [Space] public SlimeHand slimeInteraction5StretchLeftHand;
        public SlimeHand slimeInteraction5StretchRightHand;

        [Space] public SlimeSticky slimeInteraction6Sticky;

        [Space] public SlimeSlice slimeInteraction7Slice;

        #endregion
        
        /// <summary>
        /// Index of the chosen shape as RoleManager stores it; also used for the backdrop frame and
        /// the pinch and stick slot indices.
        /// </summary>
        public int currentShapeIndex=0;
        /// <summary>
        /// Two sprite variants per shape: realShapeIndex is currentShapeIndex*2, plus 1 for any
        /// interaction except Click1. Example: shape 2 gives 4 with Click1 and 5 otherwise.
        /// </summary>
        public int realShapeIndex=0;
        
        private void Awake()
        {
            currentShapeIndex = RoleManager.Instance.currentShapeIndex;
            realShapeIndex = RoleManager.Instance.currentShapeIndex * 2;
            Debug.Log("currentShapeIndex: "+currentShapeIndex);
            if (RoleManager.Instance.currentInteraction != RoleManager.SlimeInteraction.Click1) {
                realShapeIndex++;
            }
            Debug.Log("realShapeIndex: "+realShapeIndex);
            // realShapeIndex is used as a child index under the armature's "slime" slot, so that
            // slot needs at least realShapeIndex+1 children.
            ChangeSlime(realShapeIndex);
            
            BaseGameUIController.SetupTransform(slimeInteraction5StretchLeftHand, false);
            BaseGameUIController.SetupTransform(slimeInteraction5StretchRightHand, false);

            // Every spring joint under "root" is collected and switched off here. Only
            // ShowStretchHand turns them back on, so the other interactions run without them.
            workJoints = new List<SpringJoint2D>();
            SpringJoint2D[] joints =
                mainArmature.transform.Find("root").GetComponentsInChildren<SpringJoint2D>();
            foreach (var joint in joints) {
                workJoints.Add(joint);
                joint.enabled = false;
            }

            // The enum's integer value is appended to the track name, so the music chosen depends
            // on the numeric values of RoleManager.SlimeInteraction.
            var musicId = "music_animation" + (int)RoleManager.Instance.currentInteraction;
            Debug.Log(musicId);
            AudioManager.Instance.PlayBgMusic(musicId);
            
            // Integer division puts three shapes on each backdrop frame: shapes 0 to 2 use frame
            // 0, and shapes 3 to 5 use frame 1.
            bg.GetComponent<DisplaySpriteFrames>().displayIndex = currentShapeIndex/3;
        }

        private void ChangeSlime(int index) {
            Debug.Log("ChangeSlime: "+index);
            // The sprite name comes from the child at that index of the "slime" slot's transform;
            // an index past the last child makes GetChild throw. The name is then applied to slot
            // "z".
            var spriteName = mainArmature.GetSlot("slime").transform.GetChild(index).name;
            Debug.Log(spriteName);
            mainArmature.ChangeSpriteMesh("z", spriteName);
        }

        protected override void Start()
        {
            base.Start();
        }

        private void SetupSlimeInteraction()
        {
            // Shows the same variant as the armature sprite, so the interactive shape object
            // matches what is drawn.
            slimeShapes.displayIndex = realShapeIndex;

            // There is no default branch: any other interaction value wires no handler, and
            // OnProcessSlime is never reached.
            switch (RoleManager.Instance.currentInteraction)
            {
                case RoleManager.SlimeInteraction.Click1:
                    ShowClickHand();
                    break;
                case RoleManager.SlimeInteraction.Jiggle2:
                    ShowJiggleHand();
                    break;
                case RoleManager.SlimeInteraction.Squish3:
                    ShowSquishHand();
                    break;
                case RoleManager.SlimeInteraction.Press4:
                    ShowPressHand();
                    break;
                case RoleManager.SlimeInteraction.Stretch5:
                    ShowStretchHand();
                    break;
                 case RoleManager.SlimeInteraction.Sticky6:
                    ShowStickyHand();
                    break;
                 case RoleManager.SlimeInteraction.Slice7:
                    ShowSliceHand();
                    break;
            }
        }

        private void ShowClickHand()
        {
            // Touch events from the input manager go to the click handler's object from now on.
            GetComponent<SpriteLayerInputManager>().messageReceiver =
                slimeInteraction1Click.gameObject;
            // Slides the hand 7.68 units left relative to its current local x over 0.5 seconds.
            // Only when the slide ends does it record the rest position and enable touch, so pokes
            // cannot begin mid-slide.
            slimeInteraction1Click.clickHand.DOLocalMoveX(-7.68f, 0.5f).SetRelative().OnComplete(
                delegate
                {
                    slimeInteraction1Click.UpdateOriginalPosition();
                    slimeInteraction1Click.touchEnable = true;
                    rollIndicator.gameObject.SetActive(true);
                });

            // OnClick fires at the start of every accepted poke, so each poke counts toward the
            // three successes.
            slimeInteraction1Click.OnClick += delegate
            {
                rollIndicator.gameObject.SetActive(false);
                OnProcessSlime();
            };
        }

        private void ShowJiggleHand()
        {
            // If a drag from an earlier call is still wired, it is disabled and unsubscribed
            // first, so only the current shape raises OnJiggle.
            if (slimeInteraction2Jiggle != null)
            {
                slimeInteraction2Jiggle.enabled = false;
                slimeInteraction2Jiggle.OnPrevBeginDragAction -= OnJiggle;
            }
           
            rollIndicator.gameObject.SetActive(true);
            // Picks the child that SetupSlimeInteraction made visible through displayIndex.
            var go = slimeShapes.transform.GetChild(slimeShapes.displayIndex);
            slimeInteraction2Jiggle = go.GetComponent<SpriteDrag>();
            slimeInteraction2Jiggle.enabled = true;
            slimeInteraction2Jiggle.OnPrevBeginDragAction += OnJiggle;

            var disJoint = mainArmature.transform.Find("root/bone49_center")
                .GetComponent<DistanceJoint2D>();

            // Ties the center bone to the shape's rigidbody at zero distance. The joint is
            // disabled here and turned on again only after a 0.01-second DelayCallBack, not within
            // this call.
            disJoint.connectedBody = go.GetComponent<Rigidbody2D>();
            disJoint.distance = 0;
            disJoint.enabled = false;
            StartCoroutine(DelayCallBack(0.01f, delegate { disJoint.enabled = true; }));
        }

        /// <summary>
        /// Runs at the start of each drag. DOKill(true) first completes any running tween on the
        /// armature, so punches do not stack. The punch then uses random x and y strengths within
        /// ±0.3, a duration of 0.7 to 1.2 seconds, and a vibrato of 1 or 2, because the integer
        /// Random.Range excludes its upper bound.
        /// </summary>
        private void OnJiggle(SpriteDrag drag)
        {
            AudioManager.Instance.PlaySoundEffect("press1");
            LevelPageManager.Instance.PlayQuanpingsmallParticleAt(drag, true);
            hitParticle4.Play();
            mainArmature.transform.DOKill(true);
            var strength = new Vector3(
                Random.Range(-0.3f, 0.3f),
                Random.Range(-0.3f, 0.3f),
                0);
            mainArmature.transform.DOPunchScale(strength, Random.Range(0.7f, 1.2f),
                Random.Range(1, 3));
            rollIndicator.gameObject.SetActive(false);
            OnProcessSlime();
        }

        private void ShowSquishHand()
        {
            GetComponent<SpriteLayerInputManager>().messageReceiver =
                slimeInteraction3Squish.gameObject;
            slimeInteraction3Squish.touchEnable = true;

            LevelPageManager.Instance.uiController.ShowHandClickTip(slimeInteraction1Click.transform.position);

            slimeInteraction3Squish.OnClick += delegate
            {
                LevelPageManager.Instance.uiController.HideHandClickTip();
                OnProcessSlime();
            };
            // The pinch slot index equals currentShapeIndex, not realShapeIndex, so both variants
            // of a shape share one pinch image.
            slimeInteraction3Squish.squishHand.ChangeSlotDisplayIndex("pinch", currentShapeIndex);
        }

        private void ShowPressHand()
        {
            // Input goes to the press handler, which raises OnPress on every touch-down while
            // touch is enabled.
            GetComponent<SpriteLayerInputManager>().messageReceiver = slimeInteraction4Press.gameObject;
            slimeInteraction4Press.touchEnable = true;

            LevelPageManager.Instance.uiController.ShowHandClickTip(slimeShapes.transform.position);

            slimeInteraction4Press.OnPress += delegate
            {
                LevelPageManager.Instance.uiController.HideHandClickTip();
                OnProcessSlime();
            };
        }

        private void ShowStretchHand()
        {
            // Input is blocked while the hands animate in. The block is removed in the completion
            // callback, after the spring joints are enabled and the indicator is shown.
            BlockLayer.Show("BlockLayer2");
            BaseGameUIController.ShowTransform(slimeInteraction5StretchLeftHand);
            BaseGameUIController.ShowTransform(slimeInteraction5StretchRightHand,
                delegate
                {
                    slimeInteraction5StretchLeftHand.UpdateOriginalPosition();
                    slimeInteraction5StretchRightHand.UpdateOriginalPosition();
                    foreach (var joint in workJoints) {
                        Debug.Log(joint.name);
                        joint.enabled = true;
                    }
                    handIndicator.gameObject.SetActive(true);
                    BlockLayer.Remove(0);
                });
            // One shared handler for both hands: starting a drag on either hand punches the
            // armature's scale in the same way as OnJiggle.
            System.Action dragBeginHandle = delegate
            {
                mainArmature.transform.DOKill(true);
                var strength = new Vector3(
                    Random.Range(-0.3f, 0.3f),
                    Random.Range(-0.3f, 0.3f),
                    0);
                mainArmature.transform.DOPunchScale(strength, Random.Range(0.7f, 1.2f),
                    Random.Range(1, 3));
            };
            slimeInteraction5StretchLeftHand.OnDragBegin += dragBeginHandle;
            slimeInteraction5StretchRightHand.OnDragBegin += dragBeginHandle;
            // Ending a drag on either hand counts as one success, so each release adds to
            // processCount.
            System.Action dragEndHandle = delegate
            {
                handIndicator.gameObject.SetActive(false);
                hitParticle4.Play();
                OnProcessSlime();
            };
            slimeInteraction5StretchLeftHand.OnDragEnd += dragEndHandle;
            slimeInteraction5StretchRightHand.OnDragEnd += dragEndHandle;

            // For stretching, the circle colliders under "root" are turned off and the shape
            // objects hidden, leaving the enabled spring joints and the two hands to move the
            // slime.
            CircleCollider2D[] colliders =
                mainArmature.transform.Find("root").GetComponentsInChildren<CircleCollider2D>();
            foreach (var cd in colliders)
            {
                cd.enabled = false;
            }

            slimeShapes.gameObject.SetActive(false);
        }

        private void ShowStickyHand()
        {
            GetComponent<SpriteLayerInputManager>().messageReceiver = slimeInteraction6Sticky.gameObject;
            slimeInteraction6Sticky.touchEnable = true;
            LevelPageManager.Instance.uiController.ShowHandClickTip(slimeInteraction6Sticky.transform.position);
            slimeInteraction6Sticky.OnClick += delegate
            {
                LevelPageManager.Instance.uiController.HideHandClickTip();
                OnProcessSlime();
            };
            // The stick slot steps by three per shape. Example: shape 2 selects display index 6.
            slimeInteraction6Sticky.stickyHand.ChangeSlotDisplayIndex("stick", currentShapeIndex*3);
        }
        
        private void ShowSliceHand() {
            GetComponent<SpriteLayerInputManager>().messageReceiver =
                slimeInteraction7Slice.gameObject;
            slimeInteraction7Slice.touchEnable = true;

            LevelPageManager.Instance.uiController.ShowHandClickTip(slimeShapes.transform.position);

            slimeInteraction7Slice.OnPress += delegate
            {
                LevelPageManager.Instance.uiController.HideHandClickTip();
                OnProcessSlime();
            };
        }

        /// <summary>
        /// Counts successes from whichever handler is active. It is never reset here, so the
        /// next-step button is offered only on the third call; later calls only play a sound.
        /// </summary>
        private int processCount=0;
        private List<SpringJoint2D> workJoints;
        private void OnProcessSlime()
        {
            Debug.Log("OnProcessSlime");
            processCount += 1;
            if (processCount == 3)
            {
                // Saving the completion count, playing finishStory and opening the chooser all
                // wait for the player to press the next-step button.
                LevelPageManager.Instance.uiController.ShowNextStepBtn(delegate()
                {
                    UnlockManager.instance.SaveLvCompleteCount();
                    ShowStory(finishStory, delegate
                    {
                        LevelPageManager.Instance.uiController.ShowSecondPopup<ChooseSlimeInteractionPopupConrtoller>("SlimeInteractionChoosePopup", transform);
                    });
                });
            }
            // Plays a random sound on every success, including the third.
            LevelPageManager.Instance.PlayRandomSound();
        }

        /// <summary>
        /// Entry point called by LevelPageManager after the opening story ends.
        /// </summary>
        public void StartGame()
        {
            SetupSlimeInteraction();
        }

        protected override void OnGameDone()
        {
            base.OnGameDone();
        }

        protected override void OnAllToolsDone()
        {
            // This path opens the chooser directly, without saving the completion count or playing
            // finishStory.
            LevelPageManager.Instance.uiController.ShowSecondPopup<ChooseSlimeInteractionPopupConrtoller>("SlimeInteractionChoosePopup", transform);
        }
    }
}
