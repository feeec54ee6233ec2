/*
 * Boots level 4 and serves as its shared access point. Awake stores the instance in the static
 * Instance field and takes the typed UI and view controllers from the base-class fields;
 * GameViewController, SlimeClick and SlimePress reach particles and UI through that field. Once
 * the loading screen is removed, StartGame blocks input and preloads the game view. It then
 * removes the block, plays the opening story, and only after that shows the UI and calls
 * GameViewController.StartGame.
 */
using UnityEngine;

namespace Level4 {
    public class LevelPageManager : GamePageManager
    {
        /// <summary>
        /// Assigned in Awake, so other scripts can read it only after this manager has awakened.
        /// </summary>
        public static LevelPageManager Instance;
        [Space]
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
            var name = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
            // Example: "Level4" gives "4" and the index 4. Only the final character is parsed, and
            // a non-digit last character makes int.Parse throw.
            var levelIndex = int.Parse(name.Substring(name.Length - 1, 1));
            return levelIndex;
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
            // 第一章不需要BlockLayer2，第二章以上才处理这个
            BlockLayer.Show("BlockLayer2");
            gameViewController.gameObject.SetActive(true);
            // Attached before StartPreLoad, so the handler is listening when preloading completes.
            gameViewController.OnPreloaded += delegate
            {
                BlockLayer.Remove();//移除buffer层
                // The slime interaction is set up only in this story's completion callback.
                gameViewController.ShowStory(gameViewController.story, delegate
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
