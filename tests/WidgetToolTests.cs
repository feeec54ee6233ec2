// The foam, wash and eraser tools and the shared tool helpers, dragged as a player would on the
// "Widgets" page; they report back through its view's On<id>Complete and OnTool<id>Hover handlers.
using System;
using System.Collections.Generic;
using System.Linq;
using Bone2D;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh world and loads the "Widgets" page, so foam, progress and printed lines
/// from one test never carry into the next.
/// </summary>
public class WidgetToolTests
{
    /// <summary>
    /// Presses on the tool, drags it through the world points in turn and lets go.
    /// </summary>
    static void Stroke(string tool, params Vector3[] points)
    {
        // The drag begins at the tool's own position, turned into screen coordinates so the
        // pointer calls work in pixels.
        Vector2 at = Headless.WorldToScreen(World.Active(tool).transform.position);
        // The pointer is moved onto the tool and a step runs before the press, so the press
        // happens on the tool rather than wherever the pointer was last.
        Headless.PointerMove(at);
        Headless.Step();
        Headless.PointerDown();
        foreach (Vector3 point in points)
        {
            Vector2 to = Headless.WorldToScreen(point);
            // Each leg is split into ten moves; with i from 1 to 10 the first move goes 10% of the
            // way and the last lands exactly on the target point.
            for (int i = 1; i <= 10; i++)
            {
                Headless.PointerMove(Vector2.Lerp(at, to, i / 10f));
                Headless.Step();
            }
            // The next leg starts where this one ended, so several points make one continuous
            // path.
            at = to;
        }
        Headless.PointerUp();
        // The half-second wait after release lets completion handlers and fades finish before the
        // caller asserts.
        Headless.Wait(0.5f);
    }

    /// <summary>
    /// Only x is offset, so Zone(-1), Zone(0) and Zone(1) are three points on a horizontal line
    /// through the foam zone's centre.
    /// </summary>
    static Vector3 Zone(float x)
    {
        return World.Active("FoamZone").transform.position + new Vector3(x, 0);
    }

    /// <summary>
    /// The line must match exactly, not just contain the text.
    /// </summary>
    static int Count(string line)
    {
        return World.Lines.Count(l => l == line);
    }

    [Fact]
    public void FoamGrowsOverItsPointsWithProgressAndWashesOffToCompletion()
    {
        World.Start();
        World.Load("Widgets");
        var progress = new List<float>();
        // The id argument is ignored, and every rate reported is kept in order, so Last() is the
        // most recent progress.
        Action<string, float> onProgress = (id, rate) => progress.Add(rate);
        Messenger.AddListener("event_set_progress_indicator_progress", onProgress);
        var foam = World.Active("FoamTool").GetComponent<FoamTool>();
        Stroke("FoamTool", Zone(0));
        Assert.Equal(1, foam.foamCount);
        // After the first of three points, the expected progress is a third divided by 0.95, about
        // 0.351, checked to three decimal places.
        Assert.Equal(1 / 3f / 0.95f, progress.Last(), 3);
        Stroke("FoamTool", Zone(-1), Zone(1));
        // Strokes at -1, 0 and 1 leave three foam children under the zone.
        Assert.Equal(3, World.Active("FoamZone").transform.childCount);
        Assert.Equal(1, Count("FoamTool complete"));
        // Foaming again after completion must not print a second completion line.
        Stroke("FoamTool", Zone(0));
        Assert.Equal(1, Count("FoamTool complete"));

        progress.Clear();
        Stroke("WashTool", Zone(0));
        // Washing one of the three points drops foamCount from 3 to 2.
        Assert.Equal(2, foam.foamCount);
        // Washing reports a plain third here, without the 0.95 division seen while foaming.
        Assert.Equal(1 / 3f, progress.Last(), 3);
        Assert.Equal(0, Count("WashTool complete"));
        Stroke("WashTool", Zone(-1), Zone(1));
        Assert.Equal(1f, progress.Last());
        Assert.Equal(1, Count("WashTool complete"));
        Assert.Equal(0, World.Active("FoamZone").transform.childCount);
        // The same delegate object that was added is passed here, which is why it was kept in a
        // variable.
        Messenger.RemoveListener("event_set_progress_indicator_progress", onProgress);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void GroupFoamCompletesOnceRinsingTheLastFoamCompletesAndTheEraserDraws()
    {
        World.Start();
        World.Load("Widgets");
        var lather = World.Active("LatherTool").GetComponent<FoamGroupTool>();
        // Two strokes on the same zone give foamCount 2 and are expected to complete the group
        // tool exactly once.
        Stroke("LatherTool", World.Active("LatherZone").transform.position);
        Stroke("LatherTool", World.Active("LatherZone").transform.position);
        Assert.Equal(2, lather.foamCount);
        Assert.Equal(1, Count("LatherTool complete"));

        Stroke("FoamTool", Zone(-1), Zone(1));
        // Rinsing all three points brings the foam tool's count back to 0 and completes the rinse
        // tool.
        Stroke("RinseTool", Zone(-1), Zone(1));
        Assert.Equal(0, World.Active("FoamTool").GetComponent<FoamTool>().foamCount);
        Assert.Equal(1, Count("RinseTool complete"));

        var painter = World.Active("Painting").GetComponent<RenderTexturePainter>();
        Stroke("EraserTool", painter.transform.position);
        Assert.Single(painter.strokes);
        // The eraser's last recorded point must be within one pixel of the painting's centre in
        // screen space.
        Assert.True(Vector2.Distance(Headless.WorldToScreen(painter.transform.position), painter.points.Last()) < 1);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void AScribbleCompletesOnceBothItsPointsAreCovered()
    {
        World.Start();
        World.Load("Widgets");
        Vector3 painting = World.Active("Painting").transform.position;
        // A stroke 0.7 units left of the painting covers only one point, so no completion is
        // printed yet.
        Stroke("ScribbleTool", painting - new Vector3(0.7f, 0));
        Assert.Equal(0, Count("ScribbleTool complete"));
        Stroke("ScribbleTool", painting);
        // A repeated stroke over a covered point must still leave exactly one completion line.
        Stroke("ScribbleTool", painting);
        Assert.Equal(1, Count("ScribbleTool complete"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void HookAndCombWorkTheirTargetsOffAndSendTheToolBack()
    {
        World.Start();
        World.Load("Widgets");
        var hook = World.Active("HookTool").transform;
        Vector3 home = hook.position;
        Vector3 ring = World.Active("Ring").transform.position;
        HostCommands.Drag("HookTool", "RingHook", 1.2f);
        // The ring clone spawned by the hook must sit at the original ring's x, checked to two
        // decimals.
        Assert.Equal(ring.x, Headless.SceneObjects().Single(go => go.name == "Ring(Clone)").transform.position.x, 2);
        Headless.Wait(0.5f);
        Assert.True(World.Printed("[sound] clip") && World.Printed("[sound] UI/shiny"));
        // A display index of -1 means the bag armature's ring slot shows nothing once the ring is
        // hooked off.
        Assert.Equal(-1, World.Active("Bag").GetComponent<Armature>().GetSlot("Ring").displayIndex);
        Assert.Null(World.Active("RingHook"));
        Assert.Equal(1, Count("HookTool done"));
        Assert.True(Vector3.Distance(home, hook.position) < 0.01f);
        // Dragging onto the bag, which is not the hook's target, adds no second "done" line.
        HostCommands.Drag("HookTool", "Bag", 0.2f);
        Headless.Wait(0.5f);
        Assert.Equal(1, Count("HookTool done"));

        var hair = World.Active("Hair").GetComponent<Slot>();
        HostCommands.Drag("CombTool", "HairComb", 7f);
        Headless.Wait(0.5f);
        // Combing switches the hair slot to display 2 and fades it to alpha 0.
        Assert.Equal(2, hair.displayIndex);
        Assert.Equal(0, hair.color.a);
        Assert.Equal(1, Count("CombTool done"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void EraseAndRevealFadeTheirTargetsOnAToolOrThroughAHoverListener()
    {
        World.Start();
        World.Load("Widgets");
        var stain = World.Active("Stain").GetComponent<SpriteRenderer>();
        HostCommands.Drag("EraseTool", "StainSpot", 1f);
        Headless.Wait(0.5f);
        Assert.Equal(0, stain.color.a);
        Assert.Null(World.Active("StainSpot"));
        Assert.Equal(1, Count("EraseTool done"));
        // After the stain spot is gone, a drag onto the stain itself does not complete again.
        HostCommands.Drag("EraseTool", "Stain", 0.2f);
        Headless.Wait(0.5f);
        Assert.Equal(1, Count("EraseTool done"));

        var star1 = World.Active("Star1").GetComponent<Slot>();
        var star2 = World.Active("Star2").GetComponent<Slot>();
        HostCommands.Drag("RevealTool", "StarSpot1", 1.5f);
        // Revealing the first star alone does not finish the tool while the second star is still
        // hidden.
        Assert.True(star1.color.a >= 0.95f);
        Assert.Equal(0, star2.color.a);
        Assert.Equal(0, Count("RevealTool done"));
        Headless.Wait(0.5f);
        // Even with star2 forced opaque, a short 0.2 drag is expected to leave its alpha partway,
        // between 0.05 and 0.9.
        star2.color = Color.white;
        HostCommands.Drag("RevealTool", "StarSpot2", 0.2f);
        Assert.InRange(star2.color.a, 0.05f, 0.9f);
        Assert.Equal(0, Count("RevealTool done"));
        Headless.Wait(0.5f);
        HostCommands.Drag("RevealTool", "StarSpot2", 1.5f);
        Assert.True(star2.color.a >= 0.95f);
        Assert.Equal(1, Count("RevealTool done"));
        // Unlike the erase spot, the reveal target stays active after completion.
        Assert.NotNull(World.Active("StarSpot2"));

        int faded = 0, shown = 0;
        for (int i = 0; i < 6; i++)
        {
            // Six repeated erase calls on one slot must end at alpha 0 with the callback counted
            // only once.
            CommonToolLogicManager.Instance.HandleEraseSlot(star1, () => faded++, 0.2f);
            Headless.Step();
        }
        Headless.Wait(0.6f);
        Assert.Equal(0, star1.color.a);
        Assert.Equal(1, faded);
        for (int i = 0; i < 3; i++)
        {
            // Three display calls without a wait are expected to leave the slot fully opaque with
            // one callback.
            CommonToolLogicManager.Instance.HandleDisplaySlot(star1, () => shown++, 0.5f);
            Headless.Step();
        }
        Assert.Equal(1, star1.color.a);
        Assert.Equal(1, shown);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ATargetRemovedForGoodStaysOutWhenTheTemporarilyRemovedComeBack()
    {
        World.Start();
        World.Load("Widgets");
        var tool = World.Active("RevealTool").GetComponent<CollisionTriggerTool>();
        var spots = tool.colliders;
        int done = 0;
        // Two callbacks in total are expected across these calls, with false passed to both
        // permanent removals.
        tool.RemoveTargetCollider(spots[0], () => done++, false);
        tool.TempRemoveTargetCollider(spots[1], () => done++);
        tool.ResetTempRemoveTarget();
        tool.RemoveTargetCollider(spots[1], () => done++, false);
        Assert.Equal(2, done);
    }

    [Fact]
    public void JumpLandsOnTheTargetAndPlayMovesThereAnimatesAndComesBack()
    {
        World.Start();
        World.Load("Widgets");
        HostCommands.Drag("JumpTool", "JumpSpot");
        Assert.Equal(1, Count("JumpTool done"));
        Assert.True(Vector3.Distance(World.Active("JumpSpot").transform.position, World.Active("JumpTool").transform.position) < 0.01f);
        // After landing on its spot the jump tool can no longer be dragged, and no block layer is
        // left.
        Assert.False(World.Active("JumpTool").GetComponent<UGUIDrag>().enabled);
        Assert.Null(World.Active("BlockLayer2"));

        var play = World.Active("PlayTool").transform;
        Vector3 home = play.position;
        HostCommands.Drag("PlayTool", "PlaySpot", 0.3f);
        // While the play tool works, the block layer exists and the armature plays "work"; after
        // 1.5 seconds it is back home, idle, with the layer gone.
        Assert.NotNull(World.Active("BlockLayer2"));
        Assert.Equal("work", play.GetComponentInChildren<Armature>().currentAnimation);
        Headless.Wait(1.5f);
        Assert.Equal("idle", play.GetComponentInChildren<Armature>().currentAnimation);
        Assert.Equal(1, Count("PlayTool done"));
        Assert.True(Vector3.Distance(home, play.position) < 0.01f);
        Assert.Null(World.Active("BlockLayer2"));
        Assert.Empty(Headless.Errors);
    }
}
