/*
 * Plays the level 6 opening story, which FinishGameViewController uses for the finale. Awake sets
 * animation "115" on track 0 without looping and freezes it at time scale 0, so it holds still
 * until started. StartStory starts the base dialogue after a 0.2 s DelayCall, and the object
 * destroys itself when the story finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


namespace Level6
{
    public class LevelStartStory : LevelStoryBase
    {
        protected override void Awake()
        {
            base.Awake();
            mainSkAnimation.state.SetAnimation(0, "115", false);
            // Nothing in this class restores the time scale, so the animation stays frozen unless
            // the base or timeline data changes it.
            mainSkAnimation.timeScale = 0;
        }

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
        }

        public override void StartStory()
        {
            base.StartStory();

            // The 0.2 s delay runs after base.StartStory, so the base setup finishes before
            // dialogue starts.
            this.StartCoroutine(DelayCall(0.2f, StartAnimation));
        }

        protected override void ReadData()
        {
            base.ReadData();
        }

        protected override void OnInteraction(SpriteTouch touch)
        {
            base.OnInteraction(touch);
        }
        void StartAnimation()
        {
            ShowArmature();
        }

        void ShowArmature()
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
            // The object is destroyed after the base finish handling, so end listeners such as
            // FinishGameViewController's OnStoryEnd run first.
            Destroy(gameObject);
        }

    }
}
