// The pages that end a level: Level 5 behind its lock and after it, with its zooms, the finish page
// (Level 6) to the map, and Level 5's own end (its finish story, then the present pop-up).
using System.Linq;
using UnityEngine;
using Xunit;

public class Level5And6Tests
{
    [Fact]
    public void Level5StaysLockedUntilBoughtThenPlaysItsStoryAndShowsTheUI()
    {
        World.Start();
        World.Load("Level5");
        // Without a purchase, the lock takes the tap and the purchase prints as not paid. The lock
        // stays, no start voice plays, and the zoom command is refused.
        Assert.True(HostCommands.Tap("SceneLocked(Clone)"));
        Headless.Wait(1f);
        HostCommands.Tap("FullVersionBtn");
        Headless.Wait(1f);
        Assert.True(World.Printed("[iap] purchase full_version: not paid"));
        Assert.NotNull(World.Active("SceneLocked(Clone)"));
        Assert.False(World.Printed("Vo/Level5_Start_1"));
        World.Play("open zoom head");
        Assert.True(World.Printed("cannot open zoom head here"));

        // Once the full version is owned, the same button removes the lock and starts the story.
        // RopeSwing follows only after eight more seconds.
        IapPlugin.MarkOwned(UnlockManager.full_version);
        HostCommands.Tap("FullVersionBtn");
        Headless.Wait(1f);
        Assert.Null(World.Active("SceneLocked(Clone)"));
        Assert.True(World.Printed("[sound] Vo/Level5_Start_1"));
        Assert.False(World.Printed("[sound] UI/RopeSwing"));
        Headless.Wait(8f);
        Assert.True(World.Printed("[sound] UI/RopeSwing"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void Level5ZoomsInOnTheHeadWithTheBackgroundMovedApartAndZoomsOutBack()
    {
        World.Start();
        // Unlike the locked run above, the unlock index is set to 5 first, and the zoom that was
        // refused there completes here.
        UnlockManager.instance.SetUnlockRoleIndex(5);
        World.Load("Level5", 9f);
        var view = Level5.LevelPageManager.Instance.gameViewController;
        // The head zoom finishes between 1.9 and 2.1 seconds. It leaves the container and
        // background on opposite sides in y, at -0.5 and 0.5. Zooming out within 1.3 seconds
        // returns both to zero, with the background at scale one.
        World.Play("open zoom head", "wait 1.9");
        Assert.False(World.Printed("zoom head done"));
        World.Play("wait 0.2");
        Assert.True(World.Printed("zoom head done"));
        Assert.Equal(new Vector3(0.2f, -0.5f, 0), view.container.localPosition);
        Assert.Equal(new Vector3(0.2f, 0.5f, 0), view.bg.localPosition);
        World.Play("open zoom out", "wait 1.3");
        Assert.True(World.Printed("zoom out done"));
        Assert.Equal(Vector3.zero, view.container.localPosition);
        Assert.Equal(Vector3.zero, view.bg.localPosition);
        Assert.Equal(Vector3.one, view.bg.localScale);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void Level6PlaysToTheSummaryThenCountsOnceAndLoadsTheMapWhetherItEndsOrIsSkipped()
    {
        World.Start();
        UnlockManager.instance.SetUnlockRoleIndex(6);
        // Level 6 runs twice without clearing World.Lines, so the MapPage count grows with the
        // loop: one line after the first run, two after the second.
        for (int count = 1; count <= 2; count++)
        {
            World.Load("Level6", 7f);
            Assert.True(World.Printed("[sound] Vo/Level6_Start_3"));
            Assert.NotNull(World.Active("NextSummary"));
            // The second run taps Skip twice and needs only 2 seconds instead of 7, yet it still
            // adds exactly one completion.
            if (count == 2)
            {
                HostCommands.Tap("SkipBtn");
                HostCommands.Tap("SkipBtn");
            }
            Headless.Wait(count == 2 ? 2f : 7f);
            Assert.True(World.Printed("[sound] UI/RopeSwing"));
            Assert.Equal(count, UnlockManager.instance.GetLvCompleteCount());
            Assert.Equal(count, World.Lines.Count(line => line == "[scene] MapPage"));
            Headless.Wait(6f);
        }
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ACompletedLevelUnlocksTheNextAndOffersPresentsUntilAllAreTakenEvenAfterARelaunch()
    {
        World.Start();
        UnlockManager.instance.SetUnlockRoleIndex(5);
        // There are three rounds. Each is a completion that leaves the unlock index at 6 and
        // offers a present, and Present1, Present2 and Present3 are taken in turn.
        for (int present = 1; present <= 3; present++)
        {
            FinishLevel5();
            Assert.Equal(6, UnlockManager.instance.GetUnlockRoleIndex());
            Assert.Equal(present, UnlockManager.instance.GetLvCompleteCount());
            Assert.True(HostCommands.Tap("Present" + present));
            Headless.Wait(6f);
            Assert.Null(World.Active("PresentPopup(Clone)"));
            // FinishLevel5 clears World.Lines, so this MapPage line comes from the current round.
            Assert.True(World.Printed("[scene] MapPage"));
        }

        // After a relaunch that keeps the saved prefs, a fourth finish offers no present and
        // reaches the map within a second.
        World.Start(keepPrefs: true);
        FinishLevel5();
        Assert.Null(World.Active("PresentPopup(Clone)"));
        Headless.Wait(1f);
        Assert.True(World.Printed("[scene] MapPage"));
        Assert.Empty(Headless.Errors);
    }

    /// <summary>
    /// Plays Level 5's end from the complete command. The finish voice comes by 4 seconds and
    /// all_done at 5. The BlockLayer2 cover is gone by 6.6, and 0.4 more makes 7 seconds in all.
    /// World.Lines is cleared after the load, so only this ending is checked.
    /// </summary>
    static void FinishLevel5()
    {
        World.Load("Level5", 9f);
        World.Lines.Clear();
        World.Play("open complete", "wait 4");
        Assert.True(World.Printed("[sound] Vo/Level5_Finish_2"));
        Assert.False(World.Printed("[sound] UI/all_done"));
        World.Play("wait 1");
        Assert.True(World.Printed("[sound] UI/all_done"));
        Assert.True(Level5.LevelPageManager.Instance.levelfinishParticle.isPlaying);
        Assert.NotNull(World.Active("BlockLayer2"));
        Headless.Wait(1.6f);
        Assert.Null(World.Active("BlockLayer2"));
        Headless.Wait(0.4f);
    }
}
