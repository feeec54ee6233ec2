/*
 * Manages the final scene. Awake registers the static Instance and looks up the UI and view
 * controllers by GameObject name. Once loading is removed, it always shows the "Level6" scene
 * lock, then StartFinish preloads the view, plays the story, and shows the UI. SetLevelComplete,
 * reached from FinishGameViewController.OnGameDone, saves the completion count and returns to the
 * map. Both unlock hooks are empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Level6
{
    public class FinishPageManager : GamePageManager
    {
        public static FinishPageManager Instance;
        [Space]
        public FinishUIController uiController;
        public FinishGameViewController gameViewController;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;          
            // GameObject.Find searches the active scene by name, so active objects named "Canvas"
            // and "GameView" carrying these components must exist when Awake runs.
            uiController = GameObject.Find("Canvas").GetComponent<FinishUIController>();
            gameViewController = GameObject.Find("GameView").GetComponent<FinishGameViewController>();           

        }

        protected override void Init()
        {   
        }

        protected override int GetLevelIndex()
        {
            var str = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
            // For namespace "Level6" the last character "6" parses to 6, so the lock below uses
            // "Level6".
            var code = int.Parse(str.Substring(str.Length - 1, 1));
            return code;
        }

        protected override void OnLoadingRemoved()
        {
            base.OnLoadingRemoved();

            var sceneName = "Level" + currentLevelIndex;
            ShowSceneLock(sceneName, () =>
            {
                StartFinish();               
            });
        }

        public void StartFinish()
        {
            BlockLayer.Show("BlockLayer2");
            this.gameViewController.gameObject.SetActive(true);
            // The handler is attached before StartPreLoad so preload completion is caught; it is
            // added again on each StartFinish call.
            gameViewController.OnPreloaded += () =>
            {
                BlockLayer.Remove();
                gameViewController.ShowStory(() =>
                {
                    uiController.StartCoroutine(uiController.ShowUI(2));
                });
            };

            gameViewController.StartPreLoad();
        }

        protected override void OnUnlockContents()
        {
        }
        protected override void OnUnlockLevels()
        {
        }

        public override void SetLevelComplete()
        {
            this.StartCoroutine(ShowLevelComplete());
        }

        IEnumerator ShowLevelComplete()
        {
            // Input stays blocked for the whole one-second wait until the map loads.
            BlockLayer.Show("BlockLayer2");

            // Saved before the wait; MapPageManager later reads this count to decide whether to
            // offer the rating popup.
            UnlockManager.instance.SaveLvCompleteCount();

            yield return new WaitForSeconds(1);
            BlockLayer.Remove();
            Loading.Create("MapPage");
        }


    }






}
