// The prefabs the map reaches: the loading screen, the two input blockers, the rating popup and the
// scene lock. Full-screen pieces are 1280 x 720 images that take the pointer.
using UnityEngine;
using UnityEngine.UI;

public static class LoadingPrefab
{
    /// <summary>
    /// GameHost.RegisterAll reads this const by reflection and registers Build under it as the
    /// Resources path.
    /// </summary>
    public const string Path = "Loading";

    public static GameObject Build()
    {
        // With no parent the screen sits at the scene root, and its sprite is looked up as
        // "Art/Loading".
        var screen = Builder.Image("Loading", null, 0, 0, 1280, 720);
        // A 300 x 60 label at the centre that ignores the pointer, so taps land on the screen
        // behind it.
        Builder.Text("LoadingText", screen.transform, 0, 0, "Loading...");
        return screen.gameObject;
    }
}

public static class BlockLayerPrefab
{
    public const string Path = "BlockLayer";

    public static GameObject Build()
    {
        var blocker = Builder.Image(Path, null, 0, 0, 1280, 720);
        // Half-transparent black: the image still takes the pointer, so it dims and blocks at
        // once.
        blocker.color = new Color(0, 0, 0, 0.5f);
        return blocker.gameObject;
    }
}

public static class BlockLayer2Prefab
{
    public const string Path = "BlockLayer2";

    public static GameObject Build()
    {
        var blocker = Builder.Image(Path, null, 0, 0, 1280, 720);
        // Fully transparent, so this blocker stops the pointer without showing anything.
        blocker.color = Color.clear;
        return blocker.gameObject;
    }
}

public static class RateUsPopUpPrefab
{
    public const string Path = "RateUsPopUp";

    public static GameObject Build()
    {
        var popup = Builder.Add<RateUsPopUp>(Builder.Image(Path, null, 0, 0, 1280, 720));
        Builder.Text("Title", popup.transform, 0, 100, "Do you like the game?");
        Builder.Button("RateBtn", popup.transform, -150, -100, popup.OnClickRate);
        Builder.Button("LaterBtn", popup.transform, 150, -100, popup.OnClickLater);
        return popup.gameObject;
    }
}

public static class SceneLockedPrefab
{
    public const string Path = "SceneLocked";

    public static GameObject Build()
    {
        var cover = Builder.Add<ScenLockedController>(Builder.Image(Path, null, 0, 0, 1280, 720));
        // The lock ignores the pointer so taps reach the cover and its controller underneath.
        Builder.Image("Lock", cover.transform, 0, 0, 200, 200).raycastTarget = false;
        return cover.gameObject;
    }
}
