/*
 * Drives the level's page. Awake stores the instance in the static Instance and fetches this
 * level's own UI and view controllers from the base class's ones. Once loading is removed,
 * StartGame shows a block layer, activates the view and starts its preload. When preload
 * completes, the block layer is removed and the story is shown; after the story ends, the UI
 * appears over 0.5 seconds and the game starts.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Level2
{
    public class LevelPageManager : GamePageManager
    {
        public static LevelPageManager Instance;

        [Space(1000)]
        public GameUIController uiController;
        public GameViewController gameViewController;

        protected override void Awake()
        {
            base.Awake();
            Instance = this;
            uiController = baseGameUIController.GetComponent<GameUIController>();
            gameViewController = baseGameViewController.GetComponent<GameViewController>();
        }
        protected override void Init()
        {
        }

        protected override int GetLevelIndex()
        {
            string nameSpace = MethodInfo.GetCurrentMethod().DeclaringType.Namespace;
            // Reads only the namespace's final character, so Level2 gives 2; the index must be a
            // single digit.
            int idx = int.Parse(nameSpace.Substring(nameSpace.Length - 1, 1));
            return idx;
        }
       
        protected override void PreLoadComplete()
        {
            base.PreLoadComplete();
        }

        protected override void OnLoadingRemoved()
        {
            base.OnLoadingRemoved();
            StartGame();
        }

        public void StartGame()
        {
            BlockLayer.Show("BlockLayer2");
            gameViewController.gameObject.SetActive(true);
            // The handler is attached before StartPreLoad runs, so the completion event cannot
            // fire before it is subscribed.
            gameViewController.OnPreloaded += delegate ()
            {
                BlockLayer.Remove(0);
                gameViewController.ShowStory(gameViewController.story, delegate ()
                {
                    uiController.StartCoroutine(uiController.ShowUI(0.5f));
                    gameViewController.StartGame();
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
