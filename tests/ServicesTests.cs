// The core services as the pages call them: blockers, the loading screen, unlocks, events, music
// and banner ads (an unpaid purchase: PopupTests).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ServicesTests
{
    [Fact]
    public void NestedBlockLayerShowsBlockUntilTheirLastRemove()
    {
        World.Start();
        int clicks = 0;
        // A plain canvas button whose clicks are counted, used to probe whether a block layer is
        // swallowing input.
        Builder.Button("Btn", Builder.Canvas(), 0, 0, () => clicks++);
        BlockLayer.Show("BlockLayer");
        BlockLayer.Show("BlockLayer2");
        // Two Shows and one Remove leave one layer up, so this tap is swallowed; at 0.3 s both
        // delayed Removes are still pending.
        BlockLayer.Remove();
        HostCommands.Tap("Btn");
        BlockLayer.Remove(0.5f);
        BlockLayer.Remove(0.5f);
        Headless.Wait(0.3f);
        HostCommands.Tap("Btn");
        Assert.Equal(0, clicks);

        // Once the 0.5 s delays pass, the layers are all removed and the button answers. After one
        // surplus Remove, a single Show still blocks again.
        Headless.Wait(0.5f);
        HostCommands.Tap("Btn");
        Assert.Equal(1, clicks);
        BlockLayer.Remove();
        BlockLayer.Show("BlockLayer");
        HostCommands.Tap("Btn");
        Assert.Equal(1, clicks);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void LoadingStartsAfterItsDelayAndGoesWhenTheNewPageRemovesIt()
    {
        World.Start();
        World.Load("MapPage");
        World.Lines.Clear();
        // Nothing is logged at 0.8 s, inside the 1 s delay. By 1.8 s "load start" comes before the
        // scene line, and "removed" comes after it, leaving Loading.current null.
        Loading loading = Loading.Create("MapPage", 1f);
        loading.OnLoadStart += l => Debug.Log("load start");
        loading.OnRemoved += l => Debug.Log("removed");
        Headless.Wait(0.8f);
        Assert.Empty(World.Lines);

        Headless.Wait(1f);
        int start = World.Lines.IndexOf("load start");
        Assert.True(start >= 0 && start < World.Lines.IndexOf("[scene] MapPage"));
        Assert.True(World.Lines.IndexOf("[scene] MapPage") < World.Lines.IndexOf("removed"));
        Assert.Null(Loading.current);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void LevelsOpenUpToTheRoleIndexAndAllWithAllContent()
    {
        World.Start();
        // With no progress, Level4 is open and Level5 closed. A role index of 5 opens Level5 but
        // not Level6, and the all-content unlock opens Level6 as well.
        Assert.True(UnlockManager.instance.GetMapRoleUnlockStatus("Level4"));
        Assert.False(UnlockManager.instance.GetMapRoleUnlockStatus("Level5"));
        UnlockManager.instance.SetUnlockRoleIndex(5);
        var unlock = UnlockManager.instance;
        Assert.True(unlock.GetMapRoleUnlockStatus("Level5"));
        Assert.False(unlock.GetMapRoleUnlockStatus("Level6"));
        unlock.SaveUnlockAllContent();
        Assert.True(unlock.GetMapRoleUnlockStatus("Level6"));
    }

    [Fact]
    public void AnEventReachesOnlyTheListenersOfItsSignature()
    {
        var got = new List<string>();
        Action none = () => got.Add("none");
        Action<int> number = n => got.Add("int " + n);
        Action<string> text = s => got.Add("string " + s);
        Action<int, bool> two = (n, b) => got.Add("two " + n);
        // One event name carries four listeners of different signatures. Each dispatch reaches
        // only the listener whose parameter types match its arguments, so 3, no arguments and (4,
        // true) give exactly three entries.
        Messenger.AddListener("test_signature", none);
        Messenger.AddListener("test_signature", number);
        Messenger.AddListener("test_signature", text);
        Messenger.AddListener("test_signature", two);
        Messenger.DispatchEvent("test_signature", 3);
        Messenger.DispatchEvent("test_signature");
        Messenger.DispatchEvent("test_signature", 4, true);
        // A dispatch with no listeners and a removal of a never-added lambda must both pass
        // quietly. After number is removed, the dispatch with 6 adds nothing.
        Messenger.DispatchEvent("test_nobody", 5);
        Messenger.RemoveListener<bool>("test_signature", b => got.Add("never"));
        Messenger.RemoveListener("test_signature", number);
        Messenger.DispatchEvent("test_signature", 6);
        Assert.Equal(new[] { "int 3", "none", "two 4" }, got);
        // Removes the remaining listeners so that these static registrations do not reach other
        // tests.
        Messenger.RemoveListener("test_signature", none);
        Messenger.RemoveListener("test_signature", text);
        Messenger.RemoveListener("test_signature", two);
    }

    [Fact]
    public void MusicLoopsUntilStoppedByItsPath()
    {
        World.Start();
        // Playing the same looping path twice must leave a single source and a single sound line,
        // and stopping another path must not stop it.
        AudioManager.Instance.PlayMusic("stir", 1, true, false);
        AudioManager.Instance.PlayMusic("stir", 1, true, false);
        AudioManager.Instance.StopMusicByPath("pour");
        Headless.Wait(2f);
        AudioSource music = AudioManager.Instance.GetComponents<AudioSource>().Single(s => s.clip && s.clip.name == "stir");
        Assert.True(music.isPlaying);
        Assert.Single(World.Lines, line => line == "[sound] stir");

        AudioManager.Instance.StopMusicByPath("stir");
        Assert.False(music.isPlaying);
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ABannerAdStopsThePagesTimeUntilItGoes()
    {
        World.Start();
        World.Load("MapPage");
        // While the banner is up, Time.time does not move at all. Once it is lowered, Time.time
        // advances by nearly the full second.
        AdsPlugin.RaiseBanner(true);
        float time = Time.time;
        Headless.Wait(1f);
        Assert.Equal(time, Time.time);

        AdsPlugin.RaiseBanner(false);
        Headless.Wait(1f);
        Assert.True(Time.time > time + 0.9f);
        Assert.Empty(Headless.Errors);
    }
}
