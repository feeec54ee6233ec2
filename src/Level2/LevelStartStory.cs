/*
 * Runs a story sequence on LevelStoryBase. StartStory waits 0.2 seconds through DelayCall, then
 * StartAnimation and ShowArmature start the StartDialogue coroutine. The other overrides forward
 * to the base class, except OnStoryFinish, which destroys the story's GameObject after the base
 * class has finished, so the object does not outlive one playthrough.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;

namespace Level2
{
    public class LevelStartStory : LevelStoryBase
    {
        
        protected override void Start()
        {
            base.Start();
        }



        public override void StartStory()
        {
            base.StartStory();
            base.StartCoroutine(this.DelayCall(0.2f, new Action(this.StartAnimation)));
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
            this.ShowArmature();
        }

        private void ShowArmature()
        {
            base.StartCoroutine(this.StartDialogue());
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
            // Runs after base.OnStoryFinish, so the base class finishes its handling before the
            // object is removed.
            Destroy(base.gameObject);
            
        }



    }
}
