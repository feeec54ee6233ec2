/*
 * Manages the level-1 page. On Awake it stores itself in the static Instance that the game view
 * uses, and it fetches the level-specific UI and view controllers from the base class references.
 * Once the loading screen is removed, level 1 starts at once, while other levels first show a
 * scene lock. StartGame blocks input, activates the view, waits for its preload, plays the opening
 * story, and then shows the UI and starts the game.
 */
using DG.Tweening;
using Level1;
using System.Collections.Generic;
using UnityEngine;

namespace Level1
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
            // Set in Awake so the game view's handlers can reach LevelPageManager.Instance by the
            // time they run.
            Instance = this;
            uiController = baseGameUIController.GetComponent<GameUIController>();
            gameViewController = baseGameViewController.GetComponent<GameViewController>();
        }

        protected override void Init()
        {
        }

        protected override int GetLevelIndex()
        {
            string classNamespace = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
            // The level number is the last character of this class's namespace, so "Level1" gives
            // 1. Only one digit is read, so a namespace ending in "12" would give 2.
            int levelIndex = int.Parse(classNamespace.Substring(classNamespace.Length - 1, 1));
            return levelIndex;
        }

        protected override void PreLoadComplete()
        {
            base.PreLoadComplete();
        }

        protected override void OnLoadingRemoved()
        {
            base.OnLoadingRemoved();
            string currentNamespace = "Level" + currentLevelIndex;
            switch (currentNamespace)
            {
                case "Level1":
                    StartGame();
                    break;
                default:
                    ShowSceneLock(currentNamespace, () =>
                    {
                        StartGame();
                    });
                    break;
            }
        }

        public void StartGame()
        {
            BlockLayer.Show("BlockLayer2");
            gameViewController.gameObject.SetActive(true);
            // The handler is attached before StartPreLoad, so a preload that completes during that
            // call is still handled.
            gameViewController.OnPreloaded += () =>
            {
                BlockLayer.Remove();
                gameViewController.ShowStory(gameViewController.story, () =>
                {
                    uiController.StartCoroutine(uiController.ShowUI());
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
