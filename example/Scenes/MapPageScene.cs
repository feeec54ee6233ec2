// The "MapPage" scene: the map's backgrounds, white flash and blur, and its canvas with the level
// buttons (sibling index = level; index 0 is the rope the buttons hang from).
using UnityEngine;

/// <summary>
/// Builds the map: the camera, the MapPage node with its manager, and the MapView with its
/// backgrounds, white mask, blur material and click particle. It then builds the canvas with the
/// three level buttons. The manager gets its view and UI only at the end, once both exist.
/// </summary>
public static class MapPageScene
{
    public static void Build()
    {
        Builder.Camera();
        var page = Builder.Node("MapPage", null);
        var manager = Builder.Add<MapPageManager>(page);

        var view = Builder.Add<MapPageViewController>(Builder.Node("MapView", null));
        view.container = Builder.Node("container", view.transform);
        view.bg1 = Builder.Sprite("bg1", view.container).transform;
        view.bg2 = Builder.Sprite("bg2", view.container).transform;
        view.bg2.gameObject.SetActive(false);
        view.maskWhite = Builder.Sprite("maskWhite", view.container);
        view.maskWhite.color = new Color(1, 1, 1, 0);
        view.blurMat = new Material(Shader.Find("Blur"));
        view.clickParticle = Builder.Particle("clickParticle", view.transform);

        var canvas = Builder.Canvas();
        var ui = Builder.Add<MapUIController>(canvas);
        ui.topBtns = new RectTransform[0];
        ui.chooseBtnParent = Builder.Rect("ChooseBtns", canvas, 0, -50, 1000, 300);
        // Rope is added first, so the buttons take indices 1 to 3 at x -300, 0 and 300. Each
        // listener captures its own button, because button is declared inside the loop body.
        Builder.Text("Rope", ui.chooseBtnParent, 0, 120);
        for (int level = 1; level <= 3; level++)
        {
            var button = Builder.Add<ToolIconButton>(Builder.Image("Level" + level + "Btn", ui.chooseBtnParent, (level - 2) * 300, 0, 200, 200));
            button.onClickEvent.AddListener(() => view.OnSlimeClick(button));
        }

        manager.viewController = view;
        manager.uiController = ui;
    }
}
