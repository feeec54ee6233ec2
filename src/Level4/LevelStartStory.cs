/*
 * Opening story for level 4. StartStory runs the base setup, waits 0.2 seconds through DelayCall,
 * and then starts the base dialogue coroutine. When the story finishes, the main armature switches
 * to its "1standby" animation and the object stays in the scene. The other overrides defer to
 * LevelStoryBase.
 */
using System.Collections;
using UnityEngine;

namespace Level4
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
            // The wait puts the start of the dialogue on a later frame than StartStory.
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
            // The animation is set after the base finish handling; 0.2 is passed as the second
            // argument to the armature's PlayAnimation.
            mainArmature.PlayAnimation("1standby",0.2f);
        }
    }
}
