// The widgets no level places, each started as its caller would, on the "Widgets" page (or, for the
// hidden items, on level 2): bubbles, the indicator, the control pad, the image load setting, preloading
// and the page's praise and particles. Tools: WidgetToolTests.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WidgetTests
{
    /// <summary>
    /// Gets component T from the active object with this name.
    /// </summary>
    static T Find<T>(string name) where T : Component
    {
        return World.Active(name).GetComponent<T>();
    }

    [Fact]
    public void BubblesGrowFloatPopAndComeBackFromThePool()
    {
        World.Start();
        World.Load("Widgets");
        var game = Find<ClickBubbleGame>("Bubbles");
        var container = World.Active("BubbleContainer").transform;
        Headless.Wait(0.3f);
        // At 0.3 s two bubbles exist. StopGame turns off touch on the first, and the count is then
        // checked against a fixed set of bubbles.
        game.StopGame();
        Assert.Equal(2, container.childCount);
        Assert.False(container.GetChild(0).GetComponent<SpriteTouch>().touchEnable);
        Headless.Wait(1f);
        // After a second, the second bubble has grown to full size and floated above the
        // container's origin.
        Assert.Equal(Vector3.one, container.GetChild(1).localScale);
        Assert.True(container.GetChild(1).localPosition.y > 0);

        // Popping a bubble takes it out of the container; it is parked under cacheParent, not
        // destroyed.
        Assert.True(HostCommands.Tap("Bubble(Clone)"));
        Headless.Wait(1f);
        Assert.Equal(1, container.childCount);
        var parked = game.cacheParent.GetChild(0);
        // Restarting reuses the parked bubble first, back in the container. 1.1 s later there are
        // three clones in all.
        game.StartGame();
        Headless.Wait(1.1f);
        game.StopGame();
        Assert.Equal(container, parked.parent);
        Assert.Equal(3, Headless.SceneObjects().Count(go => go.name == "Bubble(Clone)"));
        // Ten seconds on, all three bubbles are back under cacheParent; none was destroyed and
        // none was added.
        Headless.Wait(10f);
        Assert.Equal(3, game.cacheParent.childCount);
        Assert.Equal(3, Headless.SceneObjects().Count(go => go.name == "Bubble(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void IndicatorShowsItsMarkersOnceMadeAndDoesNotRestartAPlayingBurst()
    {
        World.Start();
        World.Load("Widgets");
        var at = new Vector3(1, 2, 0);
        // SHOW_TAP places the tap marker at the point given. HIDE_TAP deactivates it, and the next
        // SHOW_TAP brings back the same transform.
        Messenger.DispatchEvent(GameIndicatior.EVENT_SHOW_TAP, at);
        var tap = World.Active("TapIndicator(Clone)").transform;
        Assert.Equal(at, tap.position);
        Messenger.DispatchEvent(GameIndicatior.EVENT_HIDE_TAP);
        Assert.Null(World.Active("TapIndicator(Clone)"));
        Messenger.DispatchEvent(GameIndicatior.EVENT_SHOW_TAP, Vector3.zero);
        Assert.Equal(tap, World.Active("TapIndicator(Clone)").transform);

        // With the flag true the lean marker is mirrored, so localScale.x is -1.
        Messenger.DispatchEvent(GameIndicatior.EVENT_SHOW_LEAN, at, true);
        var lean = World.Active("LeanIndicator(Clone)").transform;
        Assert.Equal(-1, lean.localScale.x);
        Headless.Wait(0.2f);
        Messenger.DispatchEvent(GameIndicatior.EVENT_HIDE_LEAN);
        // The angle read after HIDE_LEAN is unchanged 0.2 s later, so hiding also stops its
        // rotation.
        float angle = lean.localEulerAngles.z;
        Headless.Wait(0.2f);
        Assert.Equal(angle, lean.localEulerAngles.z);
        Assert.Null(World.Active("LeanIndicator(Clone)"));

        Messenger.DispatchEvent(GameIndicatior.EVENT_SHOW_STAR, at);
        Assert.True(World.Printed("[sound] Sounds/Magic zing"));
        Assert.True(Find<Particle2DUGUI>("UGUIStar(Clone)").isPlaying);

        Messenger.DispatchEvent(GameIndicatior.EVENT_SHOW_EAT_PARTICLE, at);
        var eat = Find<ParticleSystem>("EatParticle(Clone)");
        Assert.True(eat.isPlaying);
        // A second eat dispatch while the burst still plays leaves it where it was. After 1.1 s
        // the same single object restarts at the new point.
        Messenger.DispatchEvent(GameIndicatior.EVENT_SHOW_EAT_PARTICLE, Vector3.zero);
        Assert.Equal(at, eat.transform.position);
        Headless.Wait(1.1f);
        Messenger.DispatchEvent(GameIndicatior.EVENT_SHOW_EAT_PARTICLE, Vector3.zero);
        Assert.True(eat.isPlaying);
        Assert.Equal(Vector3.zero, eat.transform.position);
        Assert.Single(Headless.SceneObjects(), go => go.name == "EatParticle(Clone)");
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ControlPadHearsItsButtonAndReportsItEveryFrameItIsHeld()
    {
        World.Start();
        World.Load("Widgets");
        var pad = Find<ControlPad>("ControlPad");
        var said = new List<string>();
        // Each handler logs its kind and the button name, so the order of calls can be compared as
        // one list.
        pad.OnTouchDown = t => said.Add("down " + t.name);
        pad.OnTouchUp = t => said.Add("up " + t.name);
        pad.OnClick = t => said.Add("click " + t.name);
        pad.OnTouchDownHold = t => said.Add("hold " + t.name);
        Headless.PointerMove(Headless.WorldToScreen(World.Active("PadB").transform.position));
        Headless.Step();
        Headless.PointerDown();
        Headless.Step(5);
        Headless.PointerUp();
        Headless.Step(3);
        // Expected order: down, then one hold for each of the five held frames, then up and click
        // after the release.
        Assert.Equal(new[] { "down PadB" }.Concat(Enumerable.Repeat("hold PadB", 5)).Concat(new[] { "up PadB", "click PadB" }), said);

        // Dragging Circle onto PadA is expected to log the zero vector exactly once.
        HostCommands.Drag("Circle", "PadA");
        Assert.Equal(1, World.Count("(0.0, 0.0)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ImageLoadSettingGivesEachSingleMaterialArmatureUnderTheScalerItsUrl()
    {
        World.Start();
        World.Load("Widgets");
        var setting = Find<ImageLoadSetting>("[ImageLoadSetting]");
        // StartSearch finds Cow and Pig. StartSet gives only Cow a DynamicAsset, with its url, its
        // first material, and replace and auto-load both on; Pig gets a logged line instead.
        setting.StartSearch();
        Assert.Equal(new[] { "Cow", "Pig" }, setting.armatures.Select(a => a.name));
        setting.StartSet();
        var cow = setting.armatures[0];
        var asset = cow.GetComponent<DynamicAsset>();
        Assert.Equal("Resources/Widgets/cow.png", asset.url);
        Assert.Same(cow.textureFrames.materials[0], asset.material);
        Assert.True(asset.replaceMatTexture && asset.autoLoad);
        Assert.Null(setting.armatures[1].GetComponent<DynamicAsset>());
        Assert.True(World.Printed("动画: Pig"));
    }

    [Fact]
    public void PreloadsCompletePastMissingFilesAndFreeWhatTheyLoaded()
    {
        World.Start();
        World.Load("Widgets");
        Assert.True(Find<WidgetsPage>("WidgetsPage").preLoaded);
        // The page still finishes preloading with two missing files, each logged once as not
        // found.
        Assert.Equal(2, World.Count("not found"));
        var badge = BasePageManager.cachedSprite["Art/PageBadge"];
        var paper = BasePageManager.loadedTexture2D["Art/PagePaper"];
        Assert.NotNull(badge);
        Assert.NotNull(paper);
        Assert.True(BasePageManager.loadedTexture2D.ContainsKey("Sheets/Stickers"));
        Assert.NotNull(BasePageManager.loadedSprite["Sheets/Stickers/Stickers_1"]);
        Assert.NotNull(BasePageManager.loadedSprite["Pictures/photo.png"]);
        Assert.False(BasePageManager.loadedTexture2D.ContainsKey("Pictures/missing.png"));

        var view = Find<WidgetsView>("GameView");
        Assert.True(view.isPreloaded);
        var viewBadge = view.loadedSprite["Art/ViewBadge"];
        var slice = view.loadedSprite["Sheets/Stickers/Stickers_0"];
        var photo = view.loadedSprite["Pictures/photo.png"];
        Assert.NotNull(photo);

        // After a reload, cached sprites are the very same objects and the page texture is still
        // loaded. The view's photo sprite now compares equal to null, while paper, the view badge
        // and the sheet slice still exist.
        World.Load("Widgets");
        Assert.Same(badge, BasePageManager.cachedSprite["Art/PageBadge"]);
        Assert.True(paper != null && viewBadge != null && slice != null);
        Assert.True(photo == null);
        Assert.NotNull(BasePageManager.loadedTexture2D["Art/PagePaper"]);

        // A sprite sheet path with nothing under it, once uncached and once cached, must still let
        // both a page and a BaseView finish preloading within 0.5 s.
        var emptySheet = new BasePageManager.Asset { path = "Sheets/None", folder = BasePageManager.AssetPath.Resources, type = BasePageManager.AssetType.Sprites };
        var cachedEmptySheet = new BasePageManager.Asset { path = "Sheets/None", folder = BasePageManager.AssetPath.Resources, type = BasePageManager.AssetType.Sprites, cache = true };
        var sheets = new GameObject("Sheets").AddComponent<BasePageManager>();
        sheets.preLoadTextures = new[] { emptySheet, cachedEmptySheet };
        sheets.StartPreLoad();
        var sheetsView = sheets.gameObject.AddComponent<BaseView>();
        sheetsView.preLoadTextures = new[] { emptySheet };
        sheetsView.StartPreLoad();
        Headless.Wait(0.5f);
        Assert.True(sheets.preLoaded && sheetsView.isPreloaded);

        // DestroyCached must empty the static cachedSprite table.
        Find<WidgetsPage>("WidgetsPage").DestroyCached();
        Assert.Empty(BasePageManager.cachedSprite);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void PagePraisesEveryThirdCallCountingItsAudioAndPlaysItsParticles()
    {
        World.Start();
        World.Load("Widgets");
        var page = Find<WidgetsPage>("WidgetsPage");
        var praised = new List<int>();
        // Six calls, with a direct PlayAudio before the fifth, praise on calls 1, 4 and 6. The
        // extra audio counts toward the every-third rhythm: after 4 come PlayAudio, then call 5,
        // then call 6.
        for (int call = 1; call <= 6; call++)
        {
            if (call == 5)
            {
                page.PlayAudio("Vo/hello");
            }
            int before = World.Lines.Count;
            page.PlayRandomSound();
            // Only lines logged during this call are scanned, because before is taken after
            // PlayAudio, so the hello line is never mistaken for praise.
            if (World.Lines.Skip(before).Any(line => line.StartsWith("[sound] Vo/")))
            {
                praised.Add(call);
            }
        }
        Assert.Equal(new[] { 1, 4, 6 }, praised);
        Assert.True(World.Printed("[sound] Vo/hello"));

        page.PlayQuanpingsmallParticleAt(Vector3.one);
        Assert.True(page.quanpingsmallParticle.isPlaying);
        Assert.Equal(Vector3.one, page.quanpingsmallParticle.transform.position);
        Assert.True(World.Printed("[sound] UI/shiny"));
        var spot = World.Active("JumpSpot").transform;
        // The hit particle copy is placed on the spot and plays, and it has been removed within
        // 1.1 s.
        page.PlayHitParticleAt(spot, true);
        var copy = World.Active("hit(Clone)");
        Assert.Equal(spot.position, copy.transform.position);
        Assert.True(copy.GetComponent<ParticleSystem>().isPlaying);
        Headless.Wait(1.1f);
        Assert.Null(World.Active("hit(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void HiddenItemsCountFindsHintWithACooldownAndFinishWithOrWithoutAListener()
    {
        World.Start();
        World.Load("Level2", 8f);
        // Places a panel with three items; the Total text shows 3 and OnAllFinished is watched.
        var panel = HiddenItems.Place(3);
        bool finished = false;
        panel.OnAllFinished += () => finished = true;
        Assert.Equal("3", Find<Text>("Total").text);
        HostCommands.Tap("Item1");
        Assert.Equal("1", Find<Text>("Count").text);
        Assert.True(World.Printed("[sound] Sounds/LV4/correct"));
        Headless.Wait(0.5f);
        Assert.Equal(Vector3.one, World.Active("Slot1").transform.GetChild(0).localScale);
        // A tap on the background instead of an item plays the wrong sound once.
        HostCommands.Tap("bg");
        Assert.True(World.Printed("[sound] Sounds/LV4/wrong"));

        int Hints() => World.Lines.Count(line => line == "[sound] Sounds/LV4/hint");
        HostCommands.Tap("PromptBtn");
        Assert.True(panel.hintParticle.isPlaying);
        // The hint particle plays at one of the two x positions the test allows.
        Assert.Contains(panel.hintParticle.transform.position.x, new[] { -3f, -1f });
        // An immediate second tap and another 1.5 s later both fall inside the cooldown: one hint
        // sound, and no extra wrong sound. After 0.6 s more, a hint plays again.
        HostCommands.Tap("PromptBtn");
        Headless.Wait(1.5f);
        HostCommands.Tap("PromptBtn");
        Assert.Equal(1, Hints());
        Assert.Equal(1, World.Count("[sound] Sounds/LV4/wrong"));
        Headless.Wait(0.6f);
        HostCommands.Tap("PromptBtn");
        Assert.Equal(2, Hints());

        // Finding the last two items raises OnAllFinished, and the panel is gone within 1.5 s.
        HostCommands.Tap("Item0");
        HostCommands.Tap("Item2");
        Assert.True(finished);
        Headless.Wait(1.5f);
        Assert.Null(World.Active("HiddenPanel"));

        // A one-item panel with no listener must still close once its item is found.
        HiddenItems.Place(1);
        HostCommands.Tap("Item0");
        Headless.Wait(1.5f);
        Assert.Null(World.Active("HiddenPanel"));
        Assert.Empty(Headless.Errors);
    }
}
