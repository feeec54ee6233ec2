// The drag tools and icon bars as BaseGameUIController wires them, on the Level2 page: hover with the
// collider under the tool, hover-out before the end, refused drags, the one-shot back handler, click
// tools; and on the Widgets page a second-bar icon made through dyCreateSecondIconConfig and its CloseBtn.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ToolTests
{
    /// <summary>
    /// Loads Level2 9.5 s in and shows each named tool taken from the view's dictionary. It then
    /// allows one second for them to appear.
    /// </summary>
    static Level2.GameViewController LoadLevel2(params string[] offered)
    {
        World.Start();
        World.Load("Level2", 9.5f);
        var view = Level2.LevelPageManager.Instance.gameViewController;
        foreach (string tool in offered)
        {
            BaseGameUIController.ShowTransform(view.allToolsDic[tool]);
        }
        Headless.Wait(1f);
        return view;
    }

    /// <summary>
    /// Moves the pointer from wherever it already is to the world point in ten equal screen steps,
    /// one frame each. Drag handlers therefore see a path instead of a jump.
    /// </summary>
    static void MoveTo(Vector3 world)
    {
        Vector2 from = Headless.PointerPosition, to = Headless.WorldToScreen(world);
        for (int i = 1; i <= 10; i++)
        {
            Headless.PointerMove(Vector2.Lerp(from, to, i / 10f));
            Headless.Step();
        }
    }

    [Fact]
    public void AToolDraggedOntoItsTargetHoversWithThatColliderAndTheViewAnswers()
    {
        var view = LoadLevel2();
        var glue = view.allToolsDic["GlueTool"].GetComponent<CollisionTriggerTool>();
        var hovered = new List<Collider2D>();
        // Records the tool's current collider at every hover event, so the test can check both the
        // count and which collider it was.
        glue.onHoverCollisionsEvt.AddListener(() => hovered.Add(glue.currentCollider));
        HostCommands.Drag("GlueTool", "GlueTarget");
        Headless.Wait(1f);
        // Exactly one hover, carrying GlueTarget's own collider, is expected; OnToolsStart must
        // also be logged before OnToolsEnd.
        Assert.Equal(World.Active("GlueTarget").GetComponent<Collider2D>(), Assert.Single(hovered));
        Assert.True(World.Printed("[sound] add_glue"));
        Assert.True(World.Lines.IndexOf("GlueTool OnToolsStart") < World.Lines.IndexOf("GlueTool OnToolsEnd"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void LeavingTheTargetSendsHoverOutBeforeTheEndAndTheOneShotBackHandlerRunsOnce()
    {
        var view = LoadLevel2("StirSpoonTool");
        BaseGameUIController.ShowTransform(view.secondMixArmature);
        Headless.Wait(1f);
        var spoon = view.allToolsDic["StirSpoonTool"];
        Vector3 start = spoon.transform.position;
        Headless.PointerMove(Headless.WorldToScreen(start));
        Headless.Step();
        // A manual press followed by stepped moves keeps the pointer held, so the spoon can leave
        // its target before the release.
        Headless.PointerDown();
        MoveTo(World.Active("SpoonTarget").transform.position);
        Headless.Wait(0.5f);
        Assert.True(World.Printed("[sound] stir"));
        MoveTo(start + Vector3.up);
        // After leaving the target, the spoon frame is back at index 0 while OnToolsEnd is still
        // unlogged; the end comes only with the release.
        Assert.Equal(0, World.Active("Spoon").GetComponent<DisplaySpriteFrames>().displayIndex);
        Assert.False(World.Printed("StirSpoonTool OnToolsEnd"));
        Headless.PointerUp();
        Headless.Step();
        Assert.True(World.Printed("StirSpoonTool OnToolsEnd"));

        int once = 0;
        // Over the rest of the return tween and the extra BackPosition call, the one-shot handler
        // must run exactly once. Before that, the spoon has to be back at its start.
        spoon.OnTweenOverActionOnce += drag => once++;
        Headless.Wait(0.5f);
        Assert.Equal(start, spoon.transform.position);
        spoon.BackPosition();
        Headless.Wait(0.5f);
        Assert.Equal(1, once);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ClickToolsAnswerTapsWhileTouchIsOnAndRefusedDragsMoveNothing()
    {
        var view = LoadLevel2("1ColorTool", "2ColorTool");
        var first = view.allToolsDic["1ColorTool"].GetComponent<UIToolCompleteCheck>();
        // With touch off, the first colour tool ignores a tap; only the tap on the second one
        // brings ShowNextStepBtn.
        first.SetTouchEnable(false);
        HostCommands.Tap("1ColorTool");
        Assert.False(World.Printed("ShowNextStepBtn"));
        HostCommands.Tap("2ColorTool");
        Assert.True(World.Printed("ShowNextStepBtn"));

        // Glue loses dragging and the first colour tool stops being a click tool. Dragging each of
        // the three onto bg must leave all of them in place and never log OnToolsStart.
        view.allToolsDic["GlueTool"].GetComponent<BaseTool>().SetDragEnable(false);
        first.clickTool = false;
        var places = new Dictionary<string, Vector3>();
        foreach (string tool in new[] { "GlueTool", "1ColorTool", "2ColorTool" })
        {
            places[tool] = World.Active(tool).transform.position;
            HostCommands.Drag(tool, "bg");
            Assert.Equal(places[tool], World.Active(tool).transform.position);
        }
        Assert.False(World.Printed("OnToolsStart"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ASecondBarIconClickReachesTheViewsChangeHandlerAndCloseBtnConfirms()
    {
        World.Start();
        World.Load("Widgets");
        // The icon tap reaches the view's change handler at once, but the confirm is logged only
        // when CloseBtn closes the bar.
        World.Play("open bar StickerIcons", "wait 2.5", "tap PageBadge", "wait 1");
        Assert.True(World.Printed("OnChangeSticker PageBadge"));
        Assert.False(World.Printed("OnStickerConfirmed"));
        World.Play("tap CloseBtn", "wait 1.5");
        Assert.True(World.Printed("OnStickerConfirmed"));
        Assert.Null(World.Active("SecondBar"));
        Assert.Empty(Headless.Errors);
    }
}
