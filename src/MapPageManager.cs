/*
 * Map scene manager. Awake only publishes Instance, and Init initializes the view and UI
 * controllers. Once loading is removed, it starts both intro coroutines and may show the rating
 * popup.
 */
using UnityEngine;

public class MapPageManager : GamePageManager
{
    public static MapPageManager Instance;
    [Space]
    public MapPageViewController viewController;
    public MapUIController uiController;

    protected override void Awake()
    {
        Instance = this;
    }

    protected override void Init()
    {
        viewController.Init();
        uiController.Init();
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }

    protected override void OnLoadingRemoved()
    {
        viewController.StartCoroutine(viewController.ShowAnim());
        uiController.StartCoroutine(uiController.ShowUI());

        var count = UnlockManager.instance.GetLvCompleteCount();
        // The popup appears for a positive multiple of six completions not yet rated, for example
        // 6 or 12; counts of 0 or 7 skip it.
        if ((count > 0) && (count % 6 == 0)  && !UnlockManager.instance.GetRateused())
        {
            BasePopUp.Show<RateUsPopUp>("RateUsPopUp");
        }
    }

}
