/*
 * Drives the level 5 view. It plays the start story, and DOTween zooms move the body container and
 * background toward the body or the head and back again. Once every tool is done, it waits 0.7 s,
 * plays the finish story, and then ends the game. In the zoom methods, only the container's move
 * tween carries the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using DG.Tweening;

namespace Level5
{
    public class GameViewController : BaseGameViewController
    {
        public LevelStartStory story;
        public LevelFinishStory finishStory;
        // Use this for initialization
        void Start()
        {

        }

        /// <summary>
        /// Plays the level's start story and calls back when it ends, like FinishGameViewController.
        /// </summary>
        public void ShowStory(Action callBack)
        {
            ShowStory(story, callBack);
        }

        protected override void PreLoadComplete()
        {
            base.PreLoadComplete();
        }

        public void ZoomInBody()
        {
            // Zooms on the body over 0.4 s; only the container moves, the background stays as it
            // is, and no callback is offered.
            this.container.DOScale(1.5f, 0.4f).SetEase(Ease.OutQuart);
            this.container.DOLocalMove(new Vector3(-0.31f, 2.64f, 0), 0.4f).SetEase(Ease.OutQuart);
        }

        public void ZoomInHead(System.Action callback = null)
        {
            float time = 2f;
            Ease ease = Ease.OutQuad;
            this.container.DOScale(1.3f, time).SetEase(ease);
            // The callback fires when the 2 s container move completes; the background tweens
            // below run in parallel for the same 2 s, so both end together.
            this.container.DOLocalMove(new Vector3(0.2f, -0.5f, 0), time).SetEase(ease).OnComplete(() =>
            {
                if (callback != null)
                {
                    callback();
                }
            });
            bg.DOScale(1.2f, time).SetEase(ease);
            bg.DOLocalMove(new Vector3(0.2f, 0.5f, 0), time).SetEase(ease);
        }

        public void ZoomOut(System.Action callback = null)
        {
            float time = 1.2f;
            Ease ease = Ease.OutQuad;
            // Restores the container and background to scale 1 at the origin over 1.2 s, which
            // undoes either zoom.
            this.container.DOScale(1f, time).SetEase(ease);
            this.container.DOLocalMove(new Vector3(0,0,0), time).SetEase(ease).OnComplete(()=> {
                if (callback != null)
                {
                    callback();
                }
            });
            bg.DOScale(1f, time).SetEase(ease);
            bg.DOLocalMove(new Vector3(0f, 0f, 0), time).SetEase(ease);
        }

        protected override void OnAllToolsDone()
        {
            // Runs as a coroutine so the pause before the finish story does not block the frame.
            StartCoroutine(StartFinishStory());
        }

        IEnumerator StartFinishStory()
        {
            yield return new WaitForSeconds(0.7f);
            // OnGameDone is passed as the callback, so the game ends only after the finish story
            // completes.
            ShowStory(finishStory, OnGameDone);
        }

        protected override void OnGameDone()
        {
            base.OnGameDone();
        }
    }
}
