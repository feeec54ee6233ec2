/*
 * Plays the level 5 closing story. StartStory runs the base setup and then, with a 0.2 s delay
 * through DelayCall, starts the base dialogue coroutine via StartAnimation and ShowArmature. When
 * the story finishes, the object destroys itself. Every other override just defers to
 * LevelStoryBase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Level5
{
    public class LevelFinishStory : LevelStoryBase
    {
        // Use this for initialization
        protected override void Start()
        {
            base.Start();
        }

        public override void StartStory()
        {
            base.StartStory();

            // The 0.2 s delay comes after base.StartStory, so the base setup runs before any
            // dialogue begins.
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
            // Destroy comes after the base finish logic, so base listeners see the end first; the
            // story cannot be replayed afterwards.
            Destroy(gameObject);
        }
    }
}
