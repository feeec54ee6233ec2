// What popups and stories rest on: a popup waits for its view, then closes through OnClose and its
// close event; a lock lifts once its level is reached; SkipAll ends a story at once.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PopupBaseTests
{
    [Fact]
    public void APopupWaitsBehindTheLockForItsViewThenClosesThroughOnCloseAndItsEvent()
    {
        World.Start();
        World.Load("Level5");
        var popup = BasePopUp.Show<ChooseColorPopupConrtoller>("ChooseColorPopup");
        var order = new List<string>();
        popup.OnColorClick += index => order.Add("click " + index);
        popup.OnColorConfirm += index => order.Add("confirm " + index);
        popup.onCloseEvent.AddListener(() => order.Add("closed"));
        // The first unlock event arrives while the role index is still below 5, so the lock
        // overlay stays up, the open sound is not played and the popup keeps a zero scale.
        Messenger.DispatchEvent("event_unlock_level");
        Headless.Wait(1f);
        Assert.NotNull(World.Active("SceneLocked(Clone)"));
        Assert.False(World.Printed("[sound] UI/pop_up_open"));
        Assert.Equal(Vector3.zero, popup.transform.localScale);

        // Raising the role index to 5 and dispatching the same event again lifts the lock; only
        // then does the popup scale to one and play its open sound.
        UnlockManager.instance.SetUnlockRoleIndex(5);
        Messenger.DispatchEvent("event_unlock_level");
        Headless.Wait(1f);
        Assert.Null(World.Active("SceneLocked(Clone)"));
        Assert.True(World.Printed("[sound] UI/pop_up_open"));
        Assert.Equal(Vector3.one, popup.transform.localScale);
        HostCommands.Tap("Color0");
        HostCommands.Tap("Color1");
        Headless.Wait(0.5f);
        // The second tap, on Color1, is expected to raise confirm with index 0 rather than a click
        // for 1. The close event follows last, and the popup and BlockLayer2 are gone within half
        // a second.
        Assert.Equal(new[] { "click 0", "confirm 0", "closed" }, order);
        Assert.Null(World.Active("ChooseColorPopup(Clone)"));
        Assert.Null(World.Active("BlockLayer2"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void SkipAllEndsAStoryAtOnce()
    {
        World.Start();
        UnlockManager.instance.SetUnlockRoleIndex(5);
        World.Load("Level5");
        var story = Level5.LevelPageManager.Instance.gameViewController.story;
        int ends = 0;
        story.OnStoryEnd += () => ends++;
        Assert.True(World.Printed("[sound] Vo/Level5_Start_1"));
        // SkipAll must raise OnStoryEnd exactly once within two frames. The six-second wait then
        // shows that the next voice line never starts while RopeSwing still plays.
        story.SkipAll();
        Headless.Step(2);
        Assert.Equal(1, ends);
        Assert.Null(World.Active("LevelStartStory"));
        Headless.Wait(6f);
        Assert.False(World.Printed("[sound] Vo/Level5_Start_2"));
        Assert.True(World.Printed("[sound] UI/RopeSwing"));
        Assert.Empty(Headless.Errors);
    }
}
