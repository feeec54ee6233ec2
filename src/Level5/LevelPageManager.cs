/*
 * Level 5 scene manager. Awake publishes the static Instance and pulls the level 5 UI and view
 * controllers from the base controllers. Once loading is removed, it starts the game, passing
 * through a scene lock for any level other than 1. StartGame blocks input, activates the view, and
 * preloads it. When preloading ends, it removes the block, plays the start story, and then shows
 * the UI.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Level5
{
    public class LevelPageManager : GamePageManager
    {
        public static LevelPageManager Instance;
        [Space]
        public GameUIController uiController;
        public GameViewController gameViewController;
        protected override void Awake()
        {
            base.Awake();
            Instance = this;
            uiController = this.baseGameUIController.GetComponent<GameUIController>();
            gameViewController = this.baseGameViewController.GetComponent<GameViewController>();
        }

        protected override void Init()
        {
        }

        protected override int GetLevelIndex()
        {
            var str = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
            // Only the final character is parsed, so namespace "Level5" gives 5; a namespace
            // ending in two digits would yield only its last digit.
            var code = int.Parse(str.Substring(str.Length - 1, 1));
            return code;
        }

        protected override void OnLoadingRemoved()
        {
            base.OnLoadingRemoved();

            var sceneName = "Level" + currentLevelIndex;
            // With index 5 the name is "Level5", so this class always takes the ShowSceneLock
            // branch.
            if (sceneName == "Level1")
            {
                StartGame();
            }
            else
            {
                ShowSceneLock(sceneName, () =>
                {
                    StartGame();
                });
            }
        }

        public void StartGame()
        {
            BlockLayer.Show("BlockLayer2");
            this.gameViewController.gameObject.SetActive(true);
            // The handler is attached before StartPreLoad so the completion is not missed; each
            // StartGame call adds another handler.
            gameViewController.OnPreloaded += () =>
            {
                BlockLayer.Remove();
                gameViewController.ShowStory(() =>
                {
                    uiController.StartCoroutine(uiController.ShowUI(0.5f));
                });


            };
            gameViewController.StartPreLoad();

        }

        protected override void OnUnlockContents()
        {
            uiController.UnlockToolsAndDecoras();
        }


    }
}
