// The "Widgets" page, which nothing in the game loads: a stand-in level placing what no level places (the
// bubble game, the indicator, the control pad, the foam, wash, eraser and scribble tools, tools for the shared
// tool helpers, two second-bar icon groups, an ImageLoadSetting over a Native2DLayerScaler), on a page and view
// that preload art of each kind.
using System.Linq;
using Bone2D;
using UnityEngine;
using Asset = BasePageManager.Asset;

public class WidgetsPage : GamePageManager
{
    public ClickBubbleGame bubbles;
    public CollisionTriggerTool comb;
    public Transform hair;

    /// <summary>
    /// Gives the comb its target in the hair slot; made here, after the slot has taken its children as
    /// frames.
    /// </summary>
    protected override void Init()
    {
        comb.AddCollider(LevelKit.Target("HairComb", hair, 0, 0));
    }

    /// <summary>
    /// As a level page does: preloads the view, then starts the bubble game.
    /// </summary>
    protected override void OnLoadingRemoved()
    {
        baseGameViewController.OnPreloaded += bubbles.StartGame;
        baseGameViewController.StartPreLoad();
    }
}

/// <summary>
/// The view the tools, the puzzle and the second bar report to: completions (the group foam tools' bound
/// by the builder, as an inspector would), finished puzzles and icon picks are logged, each hover runs its
/// tool helper, and a helper's done callback logs "(tool) done".
/// </summary>
public class WidgetsView : BaseGameViewController
{
    static CommonToolLogicManager Logic { get { return CommonToolLogicManager.Instance; } }

    protected override void OnAllToolsDone()
    {
    }

    void OnFoamComplete(FoamTool tool) { Debug.Log(tool.name + " complete"); }
    void OnWashComplete(FoamCleanTool tool) { Debug.Log(tool.name + " complete"); }
    void OnScribbleComplete(ScribbleTool tool) { Debug.Log(tool.name + " complete"); }
    void OnScribbleCleanComplete(ScribbleCleanTool tool) { Debug.Log(tool.name + " complete"); }
    public void OnGroupToolComplete(BaseTool tool) { Debug.Log(tool.name + " complete"); }
    void OnPuzzleDone(JigsawSecondPopController puzzle) { Debug.Log(puzzle.name + " done"); }
    void OnChangeGlitter(GameObject icon) { Debug.Log("OnChangeGlitter " + icon.name); }
    void OnGlitterConfirmed() { Debug.Log("OnGlitterConfirmed"); }
    void OnChangeSticker(GameObject icon) { Debug.Log("OnChangeSticker " + icon.name); }
    void OnStickerConfirmed() { Debug.Log("OnStickerConfirmed"); }
    void OnToolHookHover(CollisionTriggerTool tool) { Logic.HandleHookTool(tool, Done(tool)); }
    void OnToolCombHover(CollisionTriggerTool tool) { Logic.HandleCombHair(tool, Done(tool)); }
    void OnToolEraseHover(CollisionTriggerTool tool) { Logic.HandleEraseSlot(tool, Done(tool), 0.05f); }
    void OnToolRevealHover(CollisionTriggerTool tool) { Logic.HandleDisplaySlot(tool.gameObject, tool.currentCollider.gameObject, Done(tool), 0.05f, false); }
    void OnToolJumpHover(CollisionTriggerTool tool) { Logic.HandleJumpToTarget(tool, Done(tool)); }
    void OnToolPlayHover(CollisionTriggerTool tool) { Logic.HandleMoveToTargetAndPlayAnimation(tool, Done(tool), "work", "idle"); }

    static System.Action Done(Component tool)
    {
        return () => Debug.Log(tool.name + " done");
    }
}

public static class WidgetsScene
{
    public static void Build()
    {
        var page = LevelKit.Page<WidgetsPage>("WidgetsPage");
        var view = LevelKit.View<WidgetsView>();
        page.preLoadTextures = Assets("Page", true);
        view.preLoadTextures = Assets("View", false);
        var stage = view.container;
        var canvas = LevelKit.Canvas<BaseGameUIController>();
        LevelKit.IconGroup("GlitterIcons", canvas, "Gold", "Silver");
        page.dyCreateSecondIconConfig = new[] { new DyIcons.DyIconsConfig { iconsName = "Sticker", spriteKeys = new[] { "Art/PageBadge" } } };

        var bubbles = page.bubbles = Builder.Add<ClickBubbleGame>(Builder.Node("Bubbles", null));
        bubbles.container = Builder.Node("BubbleContainer", stage, 0, -3);
        bubbles.cacheParent = Builder.Node("BubblePool", bubbles.transform);
        bubbles.cacheParent.gameObject.SetActive(false);
        bubbles.bubblePrefab = Resources.Load<Transform>("Bubble");
        Builder.Add<GameIndicatior>(Builder.Node("Indicator", null));

        var pad = Builder.Add<ControlPad>(Builder.Rect("ControlPad", canvas, -250, 280));
        pad.circleDrag = Builder.Add<UGUIDrag>(Builder.Image("Circle", pad.transform));
        pad.OnTouchDown = t => Debug.Log("pad down " + t.name);
        pad.OnTouchUp = t => Debug.Log("pad up " + t.name);
        pad.OnClick = t => Debug.Log("pad click " + t.name);
        pad.OnTouchDownHold = t => Debug.Log("pad hold " + t.name);
        Builder.Add<UITouchScale>(Builder.Image("PadA", pad.transform, 120, 0));
        Builder.Add<UITouchScale>(Builder.Image("PadB", pad.transform, 240, 0));

        var foam = Tool<FoamTool>("FoamTool", canvas, -300);
        foam.foamAddContainer = Builder.Node("FoamZone", stage, -2.5f, 1.5f);
        foam.checkData = new ScribbleCheckData { checkPoints = { new Vector2(-1, 0), Vector2.zero, new Vector2(1, 0) }, gridSize = new Vector2(50, 50) };
        foam.foamPrefab = Resources.Load<Transform>("Foam");
        var lather = Tool<FoamGroupTool>("LatherTool", canvas, -180);
        lather.foamAddContainer = Builder.Node("LatherZone", stage, 2.5f, 1.5f);
        lather.checkData = new ScribbleCheckData { checkPoints = { Vector2.zero, new Vector2(0.3f, 0) }, gridSize = new Vector2(50, 50) };
        lather.foamPrefab = foam.foamPrefab;
        lather.onAddComplete.AddListener(() => view.OnGroupToolComplete(lather));
        Tool<FoamCleanTool>("WashTool", canvas, -60).foamTools = new[] { foam };
        var rinse = Tool<FoamCleanGroupTool>("RinseTool", canvas, 60);
        rinse.foamTools = new[] { foam };
        rinse.onCleanComplete.AddListener(() => view.OnGroupToolComplete(rinse));
        var painting = Tool<EarserTool>("EraserTool", canvas, 180).painterCanvas = new[] { Builder.Add<RenderTexturePainter>(Builder.Node("Painting", stage, 0, 2.5f)) };
        Scribble(Builder.Add<ScribbleTool>(LevelKit.Tool("ScribbleTool", canvas, 180, -330, false)), painting);
        Scribble(Builder.Add<ScribbleCleanTool>(LevelKit.Tool("ScribbleCleanTool", canvas, 300, -330, false)), painting);

        var ring = Builder.Armature("Bag", stage, -1, 0, "Ring").transform.Find("slots/Ring/Ring");
        Builder.Sprite("Ring", ring);
        Collide("HookTool", canvas, 300, -220, LevelKit.Target("RingHook", ring, 0, 0));
        page.hair = Builder.Armature("Head", stage, 1, 0, "Hair:Hair0,Hair1,Hair2").transform.Find("slots/Hair");
        page.comb = Collide("CombTool", canvas, 420, -220);
        Collide("EraseTool", canvas, -300, -330, LevelKit.Target("StainSpot", Builder.Sprite("Stain", stage, -3.5f, -0.5f).transform, 0, 0));
        var card = Builder.Armature("Card", stage, 3.5f, -0.5f, "Star1:StarSpot1", "Star2:StarSpot2").transform.Find("slots");
        card.Find("Star2").localPosition = Vector3.right;
        foreach (Slot slot in card.GetComponentsInChildren<Slot>())
        {
            slot.color = new Color(1, 1, 1, 0);
        }
        Builder.Add<SpriteDragHoverListener>(Collide("RevealTool", canvas, -180, -330,
            Builder.Box(card.Find("Star1/StarSpot1"), 0.8f, 0.8f), Builder.Box(card.Find("Star2/StarSpot2"), 0.8f, 0.8f)));
        Collide("JumpTool", canvas, -60, -330, LevelKit.Target("JumpSpot", stage, 0, -1));
        Builder.Armature("Armature", Collide("PlayTool", canvas, 60, -330, LevelKit.Target("PlaySpot", stage, 2, -1.2f)).transform, 0, 0);

        var native = Builder.Add<Native2DLayerScaler>(Builder.Node("Native2D", stage, 4, 2.5f));
        Skin(Builder.Armature("Cow", native.transform, 0, 0), "cow");
        Skin(Builder.Armature("Pig", native.transform, 1, 0), "pig", "pig_eyes");
        Builder.Add<ImageLoadSetting>(Builder.Node("ImageLoadSetting", null)).autoLoad = true;
    }

    /// <summary>
    /// A foam, wash or eraser tool in the upper tool row; the wash tools reach half a unit.
    /// </summary>
    static T Tool<T>(string name, Transform canvas, float x) where T : BaseTool
    {
        var drag = LevelKit.Tool(name, canvas, x, -220, false);
        drag.triggerRadius = 0.5f;
        return Builder.Add<T>(drag);
    }

    /// <summary>
    /// A scribble tool drawing on the painting, done once it has passed both points beside its centre.
    /// </summary>
    static void Scribble(ScribbleCheckTool tool, RenderTexturePainter[] painting)
    {
        tool.painterCanvas = painting;
        tool.checkContainer = painting[0].transform;
        tool.checkData = new ScribbleCheckData { checkPoints = { new Vector2(-0.3f, 0), new Vector2(0.3f, 0) }, gridSize = new Vector2(50, 50) };
    }

    static CollisionTriggerTool Collide(string name, Transform canvas, float x, float y, params Collider2D[] targets)
    {
        var tool = LevelKit.Tool(name, canvas, x, y).GetComponent<CollisionTriggerTool>();
        tool.colliders = targets;
        return tool;
    }

    static void Skin(Armature armature, params string[] textures)
    {
        armature.textureFrames.materials = textures.Select(t => new Material { mainTexture = Resources.Load<Texture2D>(t) }).ToArray();
    }

    /// <summary>
    /// A Resources sprite (kept in the cache when asked) and texture, the "Sheets/Stickers" sheet
    /// (two slices of one texture), a StreamingAssets picture and one that is missing.
    /// </summary>
    static Asset[] Assets(string prefix, bool cache)
    {
        if (Resources.LoadAll<Sprite>("Sheets/Stickers").Length == 0)
        {
            var sheet = new Texture2D(100, 50);
            for (int i = 0; i < 2; i++)
            {
                var slice = Sprite.Create(sheet, new Rect(50 * i, 0, 50, 50), Vector2.one * 0.5f);
                slice.name = "Stickers_" + i;
                Headless.RegisterAsset("Sheets/Stickers", slice);
            }
        }
        var resources = BasePageManager.AssetPath.Resources;
        return new[]
        {
            new Asset { path = "Art/" + prefix + "Badge", folder = resources, type = BasePageManager.AssetType.Sprite, cache = cache },
            new Asset { path = "Art/" + prefix + "Paper", folder = resources, type = BasePageManager.AssetType.Texture2D },
            new Asset { path = "Sheets/Stickers", folder = resources, type = BasePageManager.AssetType.Sprites },
            new Asset { path = "Pictures/photo.png", type = BasePageManager.AssetType.Sprite },
            new Asset { path = "Pictures/missing.png", type = BasePageManager.AssetType.Texture2D },
        };
    }
}
