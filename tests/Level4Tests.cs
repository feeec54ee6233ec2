// Level 4 through the host's builders: each interaction, picked as the popup sets it, reaches Next after three
// actions with the slime and background of its shape; Next saves a completion and, after the finish story,
// reopens the popup, whose pick and Next load Level 4 again (with the ad on the first two picks unless ads are
// removed).
using System.Linq;
using UnityEngine;
using Xunit;

public class Level4Tests
{
    /// <summary>
    /// The interaction and shape are put on RoleManager before World.Load, as the popup would, so
    /// Level 4 starts with them. The load argument is how many seconds to wait after loading.
    /// </summary>
    static void Play(RoleManager.SlimeInteraction interaction, int shape, float load = 8f)
    {
        World.Start();
        RoleManager.Instance.currentInteraction = interaction;
        RoleManager.Instance.currentShapeIndex = shape;
        World.Load("Level4", load);
    }

    [Theory]
    [InlineData(1, 0, 0.5f, "tap shape0")]
    [InlineData(2, 1, 0.5f, "drag shape3 bone1;drag shape3 bone4;drag shape3 bone1")]
    [InlineData(3, 2, 3.1f, "tap shape5")]
    [InlineData(4, 3, 0.5f, "tap shape7")]
    [InlineData(5, 4, 0.5f, "drag LeftHand bone4;drag RightHand bone1;drag LeftHand bone4")]
    [InlineData(6, 5, 3.1f, "tap shape11")]
    [InlineData(7, 6, 0.5f, "tap shape13")]
    public void ThreeActionsShowNextWhichSavesAndReopensThePopup(int interaction, int shape, float pause, string actions)
    {
        Play((RoleManager.SlimeInteraction)interaction, shape);
        // The slime index is twice the shape, plus one for every interaction except 1; for
        // example, interaction 2 with shape 1 expects slime3. The background frame is shape / 3 by
        // integer division, so shapes 0 to 2 give 0 and shape 6 gives 2.
        Assert.NotNull(World.Active("slime" + (shape * 2 + (interaction == 1 ? 0 : 1))));
        Assert.Equal(shape / 3, GameObject.Find("bg").GetComponent<DisplaySpriteFrames>().displayIndex);
        string[] steps = actions.Split(';');
        // Each row makes three actions. A row with one step repeats it three times, and a row with
        // three steps runs each once. Next must stay hidden before each action and appear only
        // after the third.
        for (int i = 0; i < 3; i++)
        {
            Assert.Null(World.Active("NextBtn"));
            HostCommands.Run(steps[i % steps.Length]);
            Headless.Wait(pause);
        }
        Assert.True(HostCommands.Tap("NextBtn"));
        Headless.Wait(4.5f);
        Assert.Equal(1, UnlockManager.instance.GetLvCompleteCount());
        Assert.True(World.Printed("[sound] Vo/Level4_Finish_2"));
        Assert.NotNull(World.Active("SlimeInteractionChoosePopup(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void TapsBeforeTouchIsEnabledDoNothing()
    {
        // The wait is only 6.4 seconds, so the first tap comes too early and prints nothing. One
        // second later the same tap prints OnProcessSlime at once, with no wait in between.
        Play(RoleManager.SlimeInteraction.Click1, 0, 6.4f);
        HostCommands.Tap("shape0");
        Headless.Wait(1f);
        Assert.False(World.Printed("OnProcessSlime"));
        HostCommands.Tap("shape0");
        Assert.True(World.Printed("OnProcessSlime"));
    }

    [Theory]
    [InlineData("btn_2", false, true)]
    [InlineData("btn_2", true, false)]
    [InlineData("btn_6", false, false)]
    public void APickedButtonPlaysItsVoiceAndNextLoadsLevel4(string button, bool adsRemoved, bool ad)
    {
        Play(RoleManager.SlimeInteraction.Squish3, 0);
        PluginManager.Instance.IsAdRemovedByIAP = adsRemoved;
        Level4.LevelPageManager.Instance.uiController.ShowSecondPopup<ChooseSlimeInteractionPopupConrtoller>("SlimeInteractionChoosePopup", null);
        Headless.Wait(3f);
        Assert.Equal(Vector3.one, World.Active("btn_7").transform.localScale);
        // The other button is tapped first. The single frame-1 object checked below then shows
        // that the first pick was cleared and only the chosen one is marked.
        HostCommands.Tap(button == "btn_2" ? "btn_6" : "btn_2");
        HostCommands.Tap(button);
        Assert.True(World.Printed("[sound] Vo/" + (button == "btn_2" ? "jiggle" : "sticky")));
        Assert.Equal(1, Headless.SceneObjects().Count(go => go.GetComponent<DisplaySpriteFrames>()?.displayIndex == 1));
        Headless.Wait(0.6f);
        HostCommands.Tap("NextBtn");
        Headless.Wait(3f);
        Assert.True(World.Printed("[scene] Level4"));
        // From the rows: the interstitial shows for btn_2 only when ads are not removed, and never
        // for btn_6.
        Assert.Equal(ad, World.Printed("[ad] Interstitial 2722"));
        // The chosen button's number becomes the interaction: btn_2 gives 2 and btn_6 gives 6.
        Assert.Equal(button == "btn_2" ? 2 : 6, (int)RoleManager.Instance.currentInteraction);
        Assert.Empty(Headless.Errors);
    }
}
