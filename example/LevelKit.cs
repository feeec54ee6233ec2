// Shared pieces of the level scenes: the page object, the "GameView", and the in-game canvas with
// the buttons, bars, hand tips and particles that BaseGameUIController and GamePageManager find by
// name, plus stories, drag tools, collider targets and icon groups.
using UnityEngine;
using UnityEngine.UI;

public static class LevelKit
{
    /// <summary>
    /// The camera and the page object carrying the level's page manager.
    /// </summary>
    public static TPage Page<TPage>(string name) where TPage : GamePageManager
    {
        Builder.Camera();
        return Builder.Add<TPage>(Builder.Node(name, null));
    }

    /// <summary>
    /// The scene-layer "GameView" with its view controller and a "container" and "bg".
    /// </summary>
    public static TView View<TView>() where TView : BaseView
    {
        var view = Builder.Add<TView>(Builder.Node("GameView", null));
        var game = view as BaseGameViewController;
        if (game != null)
        {
            game.container = Builder.Node("container", view.transform);
            game.bg = Builder.Sprite("bg", view.transform).transform;
        }
        return view;
    }

    /// <summary>
    /// The "Canvas" with the level's UI controller, the top buttons, Prev/Next, the hand tips, the
    /// left first and second bars (its CloseBtn hides it) and the particles.
    /// </summary>
    public static RectTransform Canvas<TUI>() where TUI : BaseGameUIController
    {
        var canvas = Builder.Canvas();
        // The top buttons hang from the top edge: ShowUI drops them to 70 px below it.
        var top = Builder.Rect("Top_Anchor", canvas, 0, 360, 0, 0);
        Builder.Add<UITouchScale>(Builder.Image("StoreBtn", top, -500, 70));
        Builder.Add<UITouchScale>(Builder.Image("HomeBtn", top, -380, 70));
        Builder.Image("MoreBtnInGame", top, 500, 70);
        Builder.Add<UITouchScale>(Builder.Image("PrevBtn", canvas, -540, -280));
        Builder.Add<UITouchScale>(Builder.Image("NextBtn", canvas, 540, -280));
        var handTip = Builder.Rect("HandUITip", canvas);
        Builder.Image("Hand", handTip, 0, 0).raycastTarget = false;
        var handClickTip = Builder.Image("HandClickTip", canvas);
        handClickTip.raycastTarget = false;
        handTip.gameObject.SetActive(false);
        handClickTip.gameObject.SetActive(false);

        var left = Builder.Rect("Left_Anchor", canvas, -640, 0, 0, 0);
        Builder.Rect("FirstBar", left, 103, 0, 200, 600);
        var secondBar = Builder.Rect("SecondBar", left, -130, 0, 200, 600);
        Builder.Add<SecondScrollView>(secondBar);
        Builder.Rect("Content", Builder.Rect("Viewport", Builder.Rect("ScrollBar", secondBar)));
        var closeBtn = Builder.Add<UITouchScale>(Builder.Image("CloseBtn", secondBar, 0, -330));
        closeBtn.gameObject.SetActive(false);
        secondBar.gameObject.SetActive(false);
        Builder.Rect("SecondIcons", left, 2000, 2000);

        foreach (string particle in new[] { "leveldone", "tooldone_fullscreen", "tool_small", "hit" })
        {
            Builder.Particle(particle, canvas);
        }
        var ui = Builder.Add<TUI>(canvas);
        closeBtn.onTouchClick.AddListener(() => ui.HideSecondBar());
        return canvas;
    }

    /// <summary>
    /// A UI drag tool named "<id>Tool" with its trigger point at its centre; a collision tool
    /// unless told otherwise, with a completion check when asked.
    /// </summary>
    public static UGUIDrag Tool(string name, Transform parent, float x, float y, bool collision = true, bool check = false)
    {
        var image = Builder.Image(name, parent, x, y);
        var drag = Builder.Add<UGUIDrag>(image);
        drag.dragTarget = image.transform;
        drag.triggerPos = Builder.Node("trigger", image.transform);
        if (collision)
        {
            Builder.Add<CollisionTriggerTool>(image);
        }
        if (check)
        {
            Builder.Add<UIToolCompleteCheck>(image);
        }
        return drag;
    }

    /// <summary>
    /// A story named after its class under the parent, with the "Slime" role its timeline drives (an
    /// armature, or a Spine skeleton when asked) at a local position; a tap on the role skips a line.
    /// </summary>
    public static TStory Story<TStory>(Transform parent, float x, float y, bool spine = false) where TStory : LevelStoryBase
    {
        var story = Builder.Add<TStory>(Builder.Node(typeof(TStory).Name, parent));
        Component role = spine ? Builder.Add<Spine.Unity.SkeletonAnimation>(Builder.Node("Slime", story.transform, x, y)) : Builder.Armature("Slime", story.transform, x, y, "body");
        Builder.Add<SpriteTouch>(Builder.Circle(role, 0.5f));
        return story;
    }

    /// <summary>
    /// A scene-layer collider target (world units).
    /// </summary>
    public static BoxCollider2D Target(string name, Transform parent, float x, float y, float w = 1f, float h = 1f)
    {
        return Builder.Box(Builder.Node(name, parent, x, y), w, h);
    }

    /// <summary>
    /// A second-bar icon group (its name ends in a five-character suffix such as "Icons") under
    /// "Left_Anchor/SecondIcons", with one toggle icon per name.
    /// </summary>
    public static RectTransform IconGroup(string name, Transform canvas, params string[] icons)
    {
        var group = Builder.Rect(name, canvas.Find("Left_Anchor/SecondIcons"), 0, 0, 180, 200 * icons.Length);
        Builder.Add<VerticalLayoutGroup>(group);
        var toggles = Builder.Add<ToggleGroup>(group);
        for (int i = 0; i < icons.Length; i++)
        {
            var icon = Builder.Image(icons[i], group, 0, 200 * (icons.Length / 2 - i), 160, 160);
            Builder.Add<ToolIconButton>(icon);
            Builder.Add<Toggle>(icon).group = toggles;
        }
        return group;
    }
}
