// The popups a caller opens: the shop (unpaid, owned, reward video), the puzzle, the end popup, the
// tip alert and the loading mask (the colour chooser: PopupBaseTests).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests
{
    /// <summary>
    /// Counts every logged line that contains the text. This shows repeated sounds, which the
    /// yes/no World.Printed check cannot.
    /// </summary>
    static int Count(string text)
    {
        return World.Lines.Count(line => line.Contains(text));
    }

    [Fact]
    public void ShopOnTheMapAnswersUnpaidAndItsStoreEntryReopensIt()
    {
        World.Start();
        World.Load("MapPage", 6f);
        int unlocks = 0;
        // Counts unlock-content events; it must stay zero because none of these purchases is paid.
        Messenger.AddListener("event_unlock_content", () => unlocks++);
        BasePopUp.Show<IapPopUp>("IapPopUp");
        Headless.Wait(0.5f);
        // Each purchase button must raise BlockLayer at once and drop it within 0.6 s, so a
        // refused purchase still frees input before the next button is tapped.
        foreach (string button in new[] { "FullVersionBtn", "AllContentBtn", "NoAdsBtn", "RestoreBtn" })
        {
            HostCommands.Tap(button);
            Assert.NotNull(World.Active("BlockLayer"));
            Headless.Wait(0.6f);
            Assert.Null(World.Active("BlockLayer"));
        }
        Assert.True(World.Printed("[iap] purchase no_ads: not paid"));
        Assert.True(World.Printed("[iap] restore: nothing"));
        // None of the three ownership flags may be set after unpaid purchases and an empty
        // restore.
        Assert.False(UnlockManager.instance.GetUnlockFullVersion() || UnlockManager.instance.GetUnlockAllContent() || PluginManager.Instance.IsAdRemovedByIAP);
        Assert.Equal(0, unlocks);

        // Two open sounds in total mean this tap opened a second shop over the first. Each of the
        // two CloseBtn taps then closes one, giving two close sounds and no shop left.
        HostCommands.Tap("MiniMainShop");
        Headless.Wait(1f);
        Assert.Equal(2, Count("[sound] UI/pop_up_open"));
        HostCommands.Tap("CloseBtn");
        HostCommands.Tap("CloseBtn");
        Headless.Wait(0.5f);
        Assert.Equal(2, Count("[sound] UI/pop_up_close"));
        Assert.Null(World.Active("IapPopUp(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void OwnedProductsUnlockGreyTheirButtonsAndAreSaidPurchased()
    {
        World.Start();
        World.Load("Level2", 12.5f);
        int content = 0, levels = 0;
        Messenger.AddListener("event_unlock_content", () => content++);
        Messenger.AddListener("event_unlock_level", () => levels++);
        // MarkOwned makes the store report all_content as owned, so RestoreBtn unlocks it and
        // greys the button at once. By the time the button is tapped, exactly one unlock-content
        // event has been sent.
        IapPlugin.MarkOwned(UnlockManager.all_content);
        HostCommands.Tap("StoreBtn");
        Headless.Wait(0.5f);
        HostCommands.Tap("RestoreBtn");
        Assert.True(World.Printed("[iap] restore: all_content"));
        Assert.True(UnlockManager.instance.GetUnlockAllContent());
        Assert.Equal(Color.gray, World.Active("AllContentBtn").GetComponent<Image>().color);
        Headless.Wait(1f);
        HostCommands.Tap("AllContentBtn");
        Assert.Equal(1, content);

        // Buying the now-owned full version adds one content event and one level event, giving the
        // pair {2, 1}. Its button is disabled, and a further restore answers with the
        // already-purchased dialog.
        IapPlugin.MarkOwned(UnlockManager.full_version);
        HostCommands.Tap("FullVersionBtn");
        Headless.Wait(1f);
        Assert.Equal(new[] { 2, 1 }, new[] { content, levels });
        Assert.False(World.Active("FullVersionBtn").GetComponent<Button>().enabled);
        HostCommands.Tap("RestoreBtn");
        Assert.True(World.Printed("[dialog] You've already purchased all items."));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void AVideoLockedToolOpensTheShopAndOnlyACompletedVideoUnlocksIt()
    {
        World.Start();
        CollisionTriggerTool glue = null;
        // This scene builds Level2 as usual, then switches the glue tool to a video lock. glue is
        // captured here so the test can read its lockType afterwards.
        Headless.RegisterScene("Level2VideoLocked", () =>
        {
            Level2Scene.Build();
            glue = Headless.SceneObjects().First(go => go.name == "GlueTool").GetComponent<CollisionTriggerTool>();
            glue.lockType = BaseTool.LockType.Video;
        });
        World.Load("Level2VideoLocked", 12.5f);
        HostCommands.Tap("GlueTool");
        Headless.Wait(0.5f);
        HostCommands.Tap("VideoBtn");
        Headless.Wait(0.5f);
        // An uncompleted reward video leaves the tool locked and the shop open. Only after
        // CompleteRewardVideos is set does the next tap clear the lock to None and close the shop.
        Assert.True(World.Printed("[ad] RewardVideo Level2_tool_GlueTool not completed"));
        Assert.Equal(BaseTool.LockType.Video, glue.lockType);
        Assert.NotNull(World.Active("IapPopUp(Clone)"));

        AdsPlugin.CompleteRewardVideos = true;
        HostCommands.Tap("VideoBtn");
        Headless.Wait(0.5f);
        Assert.Equal(BaseTool.LockType.None, glue.lockType);
        Assert.Null(World.Active("IapPopUp(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void TipAlertPausesTheGameUntilClosedThenCallsBackOnce()
    {
        World.Start();
        World.Load("MapPage", 6f);
        int calls = 0;
        float gameTime = 0;
        // A ten-second DOTween tween drives gameTime, and one step lets it start moving. The test
        // can then see whether tweens run while the alert is shown.
        DG.Tweening.DOTween.To(() => gameTime, value => gameTime = value, 10, 10);
        Headless.Step();
        GameTipPopUpController.CreateAlert().Show("Drag the glue in", () => calls++);
        float paused = gameTime;
        Headless.Wait(0.6f);
        // gameTime is unchanged after 0.6 s, so the alert has paused tweening while it is open.
        Assert.Equal(paused, gameTime);
        Assert.Equal("Drag the glue in", World.Active("Word").GetComponent<Text>().text);
        Assert.Equal(Vector3.one, World.Active("Panel").transform.localScale);
        // Two close taps give one callback and one button sound; the second tap is ignored, and
        // afterwards gameTime moves again.
        HostCommands.Tap("CloseBtn");
        HostCommands.Tap("CloseBtn");
        Headless.Wait(0.5f);
        Assert.True(gameTime > paused);
        Assert.Equal(1, calls);
        Assert.Equal(1, Count("[sound] UI/button_common"));
        Assert.Null(World.Active("GameTipAlertPop(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void LoadingMaskFadesInFillsItsBarOverStayTimeAndGoes()
    {
        World.Start();
        World.Load("MapPage", 6f);
        string said = "";
        // The show callback fires during the fade-in (alpha 1 at 0.3 s). The fill sits between 0.1
        // and 0.9 at 1.3 s, hide has fired by 2.8 s, and the mask object is gone 0.3 s later.
        var mask = LoadingMask.Show(() => said += "show ", () => said += "hide");
        Headless.Wait(0.3f);
        Assert.Equal("show ", said);
        Assert.Equal(1f, mask.maskImage.color.a);
        Headless.Wait(1f);
        Assert.InRange(mask.displayImage.fillAmount, 0.1f, 0.9f);
        Headless.Wait(1.5f);
        Assert.Equal("show hide", said);
        Headless.Wait(0.3f);
        Assert.Null(World.Active("LoadingMask(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    /// <summary>
    /// Added to the game view's object so that done counts the completion reports that reach
    /// OnPuzzleDone there.
    /// </summary>
    class PuzzleDoneReceiver : MonoBehaviour
    {
        public int done;

        void OnPuzzleDone(JigsawSecondPopController puzzle)
        {
            done++;
        }
    }

    [Fact]
    public void PuzzlePiecesDraggedToTheirSpotsCompleteItAndTellTheLevel()
    {
        World.Start();
        World.Load("Level2", 6f);
        var receiver = GamePageManager.gamePageInstance.baseGameViewController.gameObject.AddComponent<PuzzleDoneReceiver>();
        BasePopUp.Show<JigsawSecondPopController>("PuzzlePopup");
        Headless.Wait(3f);
        // After the opening three seconds, each piece is expected to rest on its bottom point; the
        // first piece is checked.
        Assert.Equal(HostCommands.Find("BottomPoints/Piece1").transform.position, HostCommands.Find("Parts/Piece1").transform.position);
        for (int i = 1; i <= 3; i++)
        {
            // Each drag gets 2.6 s to settle before the Current counter must show that piece's
            // number, from 1 to 3.
            HostCommands.Drag("Parts/Piece" + i, "Spot" + i);
            Headless.Wait(2.6f);
            Assert.Equal(i.ToString(), World.Active("Current").GetComponent<Text>().text);
        }
        Assert.Equal(World.Active("Spot3").transform.position, HostCommands.Find("Parts/Piece3").transform.position);
        // The extra three seconds after the last piece let the popup report done exactly once and
        // remove itself.
        Headless.Wait(3f);
        Assert.Equal(1, receiver.done);
        Assert.Null(World.Active("PuzzlePopup(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void EndPopupPlaysTypesItsLinesWithTheirVoicesAndFinishesOnNext()
    {
        World.Start();
        World.Load("Level1", 6f);
        bool finished = false;
        var end = EndPopup.Show();
        end.OnFinished += () => finished = true;
        Headless.Step();
        Assert.Equal("2work", end.mainArmature.currentAnimation);
        HostCommands.Tap("Next");
        Headless.Wait(4f);
        Assert.True(World.Printed("[sound] Vo/end_1"));
        // Text1 is read only when textGroup is empty; otherwise the expected text is compared with
        // an empty string and fails. The assert therefore needs the typing queue to have run out
        // with its last line shown.
        Assert.Equal("See you soon!", end.textGroup.Count == 0 ? World.Active("Text1").GetComponent<Text>().text : "");
        Assert.True(World.Active("Next").transform.localScale.x > 0.9f);
        // Finishing is delayed: just after this tap finished is still false, and within 0.6 s it
        // is true and Next has shrunk to zero.
        HostCommands.Tap("Next");
        Assert.False(finished);
        Headless.Wait(0.6f);
        Assert.True(finished);
        Assert.Equal(Vector3.zero, World.Active("Next").transform.localScale);
        Assert.Empty(Headless.Errors);
    }
}
