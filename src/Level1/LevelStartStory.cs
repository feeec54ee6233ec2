/*
 * Plays the opening story that LevelPageManager.StartGame shows before the tools are set up.
 * StartStory waits 0.2 s and then starts the base dialogue coroutine through StartAnimation and
 * ShowArmature. Every other override just calls the base. Finishing the story destroys this
 * GameObject.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Level1
{
    // 关卡开始剧情
    public class LevelStartStory : LevelStoryBase
    {
        protected override void Start()
        {
            base.Start();
        }

        public override void StartStory()
        {
            base.StartStory();
            // The delay starts after base.StartStory, so the base setup is complete before the
            // dialogue begins.
            StartCoroutine(DelayCall(0.2f, () =>
            {
                StartAnimation();
            }));
            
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
            // Removed after the base finish handling, so the story cannot be replayed from this
            // object.
            Destroy(this.gameObject);
        }
    }
}
