/*
 * Opening story for level 3. Awake sets the main skeleton to animation "45" with a time scale of
 * 0, so it holds still until the story runs. StartStory then waits 0.2 seconds and starts the base
 * dialogue coroutine. When the story finishes, the object destroys itself. The other overrides
 * defer to LevelStoryBase.
 */
using System.Collections;
using UnityEngine;

namespace Level3
{
    public class LevelStartStory : LevelStoryBase
    {
        protected override void Awake()
        {
            base.Awake();
            // Track 0, no looping. With timeScale at 0 the skeleton does not advance, so it keeps
            // the pose of "45" until something changes the time scale.
            mainSkAnimation.state.SetAnimation(0, "45",false);
            mainSkAnimation.timeScale = 0;
        }

        protected override void Start()
        {
            base.Start();
        }

        public override void StartStory()
        {
            base.StartStory();
            // The same 0.2-second DelayCall pattern puts the dialogue start on a later frame than
            // StartStory.
            StartCoroutine(DelayCall(0.2f,StartAnimation));
        }

        protected override void ReadData()
        {
            base.ReadData();
        }

        protected override void OnInteraction(SpriteTouch touch)
        {
            base.OnInteraction(touch);
        }

        private void StartAnimation()
        {

                ShowArmature();
        }

        private void ShowArmature()
        {
            StartCoroutine(StartDialogue());
        }

        protected override IEnumerator StartDialogue()
        {
            return base.StartDialogue();
        }

        protected override void CheckRoleAnimation(SoundTimeLinePlayer.TimeLineData data)
        {
            base.CheckRoleAnimation(data);
        }

        public override void Skip()
        {
            base.Skip();
        }

        public override void SkipAll()
        {
            base.SkipAll();
        }

        protected override void OnStoryFinish()
        {
            base.OnStoryFinish();
            // Runs after the base finish handling, so that handling still sees a live object.
            Destroy(gameObject);
        }
    }
}
