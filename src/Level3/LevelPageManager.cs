/*
 * Boots level 3. In Awake it stores itself as the static Instance and takes the typed UI and view
 * controllers from the base-class fields. Once the loading screen is removed, StartGame blocks
 * input with a layer and activates and preloads the game view. When preloading is done it removes
 * the block, plays the opening story, and only after that story shows the UI and starts play. The
 * level number is read from the class's namespace.
 */
using UnityEngine;


namespace Level3 {
    public class LevelPageManager : GamePageManager
    {
        /// <summary>
        /// Assigned in Awake, so it points at the most recently awakened manager of this type.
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
            // Example: the namespace "Level3" gives the substring "3" and the index 3. Only the
            // last character is parsed, so a namespace like "Level12" would give 2, and a
            // non-digit last character makes int.Parse throw a FormatException.
            var name = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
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
            // The handler is attached before StartPreLoad is called, so it is already listening
            // when preloading reports completion.
            gameViewController.OnPreloaded += delegate
            {
                BlockLayer.Remove();//移除buffer层
                // The UI and the game start only inside the story's completion callback, so
                // nothing becomes playable while the opening story runs.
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
