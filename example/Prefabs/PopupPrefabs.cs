// The popups a level or a caller opens by its public call: the colour chooser, the puzzle
// (a JigsawSecondPopController "<Name>Popup"), the end popup, the tip alert and the loading mask.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class ChooseColorPopupPrefab
{
    /// <summary>
    /// Matches the name HostCommands passes to BasePopUp.Show for the colour chooser.
    /// </summary>
    public const string Path = "ChooseColorPopup";

    public static GameObject Build()
    {
        var popup = Builder.Add<ChooseColorPopupConrtoller>(Builder.Image(Path, null, 0, 0, 900, 400));
        popup.btnsParent = Builder.Rect("Btns", popup.transform, 0, 0, 900, 200);
        for (int i = 0; i < 3; i++)
        {
            // Icons sit at x = (i - 1) * 250, so -250, 0 and 250 across the Btns row.
            Builder.Add<ToolIconButton>(Builder.Image("Color" + i, popup.btnsParent, (i - 1) * 250, 0, 150, 150));
        }
        return popup.gameObject;
    }
}

/// <summary>
/// Three pieces start assembled on their spots ("TopPoints"), fly to "BottomPoints" and are dragged
/// back; each piece's hover is wired (as an inspector call with the piece as argument) to OnPartHover.
/// </summary>
public static class PuzzlePopupPrefab
{
    public const string Path = "PuzzlePopup";

    public static GameObject Build()
    {
        var popup = Builder.Add<JigsawSecondPopController>(Builder.Image(Path, null, 0, 0, 1280, 720));
        var t = popup.transform;
        popup.topPartsPoints = Builder.Rect("TopPoints", t);
        popup.bottomPartsPoints = Builder.Rect("BottomPoints", t);
        popup.topParts = Builder.Rect("Parts", t);
        popup.doneImage = Builder.Image("Done", t, 0, 100, 300, 300);
        popup.doneImage.raycastTarget = false;
        // The done picture starts invisible and ignores the pointer.
        popup.doneImage.color = Color.clear;
        popup.currentText = Builder.Text("Current", t, -100, 300, "0");
        popup.totalText = Builder.Text("Total", t, 100, 300);
        popup.doneParticle = Builder.Particle("DoneParticle", t);
        for (int i = 1; i <= 3; i++)
        {
            // Spot i sits at x = (i - 2) * 100, giving -100, 0 and 100, all at y = 100.
            var spot = Builder.Box(Builder.Rect("Spot" + i, popup.topPartsPoints, (i - 2) * 100, 100), 60, 60);
            // The bottom slots spread wider, at x = -350, 0 and 350, 220 px below centre.
            Builder.Rect("Piece" + i, popup.bottomPartsPoints, (i - 2) * 350, -220);
            // Each piece starts at its own spot's position, so the puzzle begins assembled; Tool
            // adds a CollisionTriggerTool by default, which GetComponent then returns.
            var piece = LevelKit.Tool("Piece" + i, popup.topParts, (i - 2) * 100, 100).GetComponent<CollisionTriggerTool>();
            // A piece collides only with its own spot.
            piece.colliders = new Collider2D[] { spot };
            // The extension method group binds this piece as its argument, so each listener
            // reports its own piece.
            piece.onHoverCollisionsEvt.AddListener(piece.HoverItsPuzzle);
        }
        return popup.gameObject;
    }

    static void HoverItsPuzzle(this CollisionTriggerTool piece)
    {
        // Walks up from the piece to the popup root that carries the controller.
        piece.GetComponentInParent<JigsawSecondPopController>().OnPartHover(piece);
    }
}

public static class EndPopupPrefab
{
    public const string Path = "EndPopup";

    public static GameObject Build()
    {
        var bg = Builder.Image(Path, null, 0, 0, 1280, 720);
        // Clear but still a pointer target, so the whole screen belongs to the popup.
        bg.color = Color.clear;
        var popup = bg.gameObject.AddComponent<EndPopup>();
        popup.bgImage = bg;
        popup.mainArmature = Builder.Armature("Role", bg.transform, 0, 100, "body");
        popup.textGroup = new List<Text>();
        popup.textStringGroup = new List<string> { "Well done!", "See you soon!" };
        popup.soundsGroup = new List<AudioClip>();
        for (int i = 0; i < 2; i++)
        {
            // The two lines sit at y = -100 and -200; the text, string and sound lists share one
            // index.
            popup.textGroup.Add(Builder.Text("Text" + i, bg.transform, 0, -100 * i - 100));
            // Resources.Load gives null when no clip exists at "Vo/end_i", so a sound entry can be
            // empty.
            popup.soundsGroup.Add(Resources.Load<AudioClip>("Vo/end_" + i));
        }
        popup.nextButton = Builder.Add<UITouchScale>(Builder.Image("Next", bg.transform, 500, -280));
        return bg.gameObject;
    }
}

public static class GameTipAlertPopPrefab
{
    public const string Path = "GameTipAlertPop";

    public static GameObject Build()
    {
        var mask = Builder.Image(Path, null, 0, 0, 1280, 720);
        // The tip controller lives on the full-screen mask it is handed as its mask.
        var tip = mask.gameObject.AddComponent<GameTipPopUpController>();
        tip.mask = mask;
        // Word and CloseBtn are placed under the panel's rect, not under the mask.
        tip.container = Builder.Image("Panel", mask.transform, 0, 0, 600, 400).rectTransform;
        tip.word = Builder.Text("Word", tip.container, 0, 50);
        Builder.Button("CloseBtn", tip.container, 0, -120, tip.OnClickClose);
        return mask.gameObject;
    }
}

public static class LoadingMaskPrefab
{
    public const string Path = "LoadingMask";

    public static GameObject Build()
    {
        var mask = Builder.Image(Path, null, 0, 0, 1280, 720);
        mask.color = Color.clear;
        var loading = mask.gameObject.AddComponent<LoadingMask>();
        loading.maskImage = mask;
        loading.displayImage = Builder.Image("Bar", mask.transform, 0, -200, 600, 40);
        // The bar starts empty.
        loading.displayImage.fillAmount = 0;
        return mask.gameObject;
    }
}
