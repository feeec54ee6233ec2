/*
 * Runs a story sequence on LevelStoryBase and adds two particle effects tied to animation names.
 * Start subscribes a handler that plays heartParticle when the animation "41" is reported and
 * flowerParticle for "39". StartStory waits 0.2 seconds, then StartAnimation and ShowArmature
 * start the StartDialogue coroutine; the remaining overrides only pass through to the base class.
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
    public class LevelFinishStory : LevelStoryBase
    {
        public ParticleSystem heartParticle;
        public ParticleSystem flowerParticle;

        protected override void Start()
        {
            base.Start();
            // The handler receives every animation the base class reports; names other than "41"
            // and "39" trigger nothing.
            this.OnPlayAnimationCallBack += delegate (GameObject arg1, string animName)
            {
                if (animName == "41")
                {
                    this.heartParticle.Play();
                }
                else if (animName == "39")
                {
                    this.flowerParticle.Play();
                }
            };
        }



        public override void StartStory()
        {
            base.StartStory();
            // DelayCall runs as a coroutine, so StartAnimation begins 0.2 seconds after
            // base.StartStory returns.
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
        }



    }
}
