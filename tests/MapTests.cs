// The map job through the host's builders: the intro ends with the level buttons shown, and a level
// button loads its level behind the loading screen, with the interstitial ad asked for; a level's Store
// opens one shop however often it is tapped, and its Home goes back to the map.
using UnityEngine;
using Xunit;

public class MapTests
{
    [Fact]
    public void IntroShowsTheButtonsAndAButtonLoadsItsLevel()
    {
        World.Start();
        World.Load("MapPage", 6f);
        Assert.True(World.Printed("[sound] Vo/3"));
        Assert.Equal(Vector3.one, World.Active("Level2Btn").transform.localScale);

        Assert.True(HostCommands.Tap("Level2Btn"));
        Headless.Wait(2f);
        Assert.True(World.Printed("[sound] Vo/8_1"));
        Assert.NotNull(Loading.current);
        Headless.Wait(1.5f);
        Assert.True(World.Printed("[ad] Interstitial 2722"));
        Assert.True(World.Printed("[scene] Level2"));
    }

    [Fact]
    public void RatingPromptComesOnTheSixthCompletionUntilRated()
    {
        World.Start();
        for (int i = 0; i < 6; i++)
        {
            UnlockManager.instance.SaveLvCompleteCount();
        }
        World.Load("MapPage");
        Assert.NotNull(World.Active("RateUsPopUp(Clone)"));
        HostCommands.Tap("RateBtn");
        Headless.Wait(1f);
        Assert.True(World.Printed("[url] "));
        Assert.Null(World.Active("RateUsPopUp(Clone)"));

        World.Load("MapPage");
        Assert.Null(World.Active("RateUsPopUp(Clone)"));
    }

    [Fact]
    public void ATapWhileBlockedDoesNothing()
    {
        World.Start();
        World.Load("MapPage", 1f);
        Assert.NotNull(World.Active("BlockLayer2"));
        HostCommands.Tap("Level2Btn");
        Headless.Wait(3f);
        Assert.False(World.Printed("[sound] Vo/8_1"));
    }

    [Fact]
    public void ALevelsStoreOpensTheShopAndHomeGoesBackToTheMap()
    {
        World.Start();
        World.Load("Level2", 10f);
        World.Play("tap StoreBtn", "tap StoreBtn", "wait 1");
        Assert.Single(Headless.SceneObjects(), go => go.name == "IapPopUp(Clone)");
        World.Play("tap CloseBtn", "wait 1");
        Assert.Null(World.Active("IapPopUp(Clone)"));
        World.Play("tap HomeBtn", "wait 2");
        Assert.True(World.Printed("[scene] MapPage"));
        Assert.Empty(Headless.Errors);
    }
}
