// The "Level3" scene: the stir bowl (first view), the five small bowls and the pour bowl (second view, slid in
// after stirring), the mix machine with its start button, the two stories, and the canvas with the drag tools
// (off screen until offered), the powder pack's corner, the five colour pours and the rainbow chooser ("BG" first,
// so the item sibling index 1..3 is the colour set). The "Atlas_rainbow_color" sheet is registered for the page's
// preload.
using System.Collections.Generic;
using System.Linq;
using Bone2D;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Registers thirty sprites under the rainbow atlas before the class is first used. It then builds
/// the page with that atlas in its preload list, the view's two halves with their armatures, the
/// mix machine and the canvas. The five small bowls and the small-bowl tool's armature are built
/// from the same slot list, so they have the same slots. Targets both clears slots and adds
/// colliders, so it runs right after each armature is made. The choose-colour panel is moved to the
/// back of the canvas and hidden last.
/// </summary>
public static class Level3Scene
{
    static Level3Scene()
    {
        // Three sets of five give colorant_1_1 to colorant_3_5 and color1_1 to color3_5, thirty
        // sprites in all, under the same path the page preloads.
        for (int set = 1; set <= 3; set++)
        {
            for (int i = 1; i <= 5; i++)
            {
                Headless.RegisterAsset("Atlas_rainbow_color", new Sprite { name = "colorant_" + set + "_" + i });
                Headless.RegisterAsset("Atlas_rainbow_color", new Sprite { name = "color" + set + "_" + i });
            }
        }
    }

    public static void Build()
    {
        var page = LevelKit.Page<Level3.LevelPageManager>("LevelPage");
        page.preLoadTextures = new[] { new BasePageManager.Asset { path = "Atlas_rainbow_color", folder = BasePageManager.AssetPath.Resources, type = BasePageManager.AssetType.Sprites, cache = true } };

        var view = LevelKit.View<Level3.GameViewController>();
        view.firstView = Builder.Node("FirstView", view.container);
        view.secondView = Builder.Node("SecondView", view.container);
        var bowl = Builder.Armature("StirBowl", view.firstView, 0, -0.3f, "bowl", "starch", "glue", "step_1", "step_2", "step_3");
        Builder.Particle("StirParticle", bowl.transform);
        Targets(bowl, "bowl:StirTarget", "starch:StarchTarget", "glue:GlueTarget");
        view.mainArmature = bowl;

        // Eight slots: "bowl", "white_1", then a five-frame colour slot and a five-frame
        // bowl-colour slot for each k. For example, k = 2 gives "color_2_5:c1,c2,c3,c4,c5" and
        // "bowl_color_2:b1,b2,b3,b4,b5".
        string[] bowlSlots = new[] { "bowl", "white_1" }.Concat(Enumerable.Range(1, 3).SelectMany(k => new[] { "color_" + k + "_5:" + Frames("c", 5), "bowl_color_" + k + ":" + Frames("b", 5) })).ToArray();
        view.smallBowlsParent = Builder.Node("SmallBowls", view.secondView, 0, -0.5f);
        for (int i = 0; i < 5; i++)
        {
            // Bowls step 1.1 along x from 0.6 (0.6, 1.7, 2.8, 3.9, 5.0), each with
            // PourColorTarget1 to PourColorTarget5 in its "bowl" slot.
            Targets(Builder.Armature("SmallBowl" + (i + 1), view.smallBowlsParent, 0.6f + 1.1f * i, 0, bowlSlots), "bowl:PourColorTarget" + (i + 1));
        }
        view.pourArmature = Builder.Armature("PourBowl", view.secondView, 2.8f, 2.2f, "bowl");

        var machineSlots = new List<string> { "body", "rainbow_color_1:" + Frames("r", 3) };
        // n = 1..15 maps to set (n - 1) / 5 + 1 and index (n - 1) % 5 + 1. For example, n = 7
        // gives "rainbow_color_2_2", and the range covers 1_1 through 3_5.
        machineSlots.AddRange(Enumerable.Range(1, 15).Select(n => "rainbow_color_" + ((n - 1) / 5 + 1) + "_" + ((n - 1) % 5 + 1)));
        var machine = Builder.Armature("MixMachine", view.container, 1.5f, 0.3f, machineSlots.ToArray());
        machine.SetClipLength("3_work", 3);
        Targets(machine, "body:SmallBowlTarget");
        view.mixMachineArmature = machine;
        view.mixMachineStartWorkBtn = Builder.Add<SpriteTouch>(Builder.Circle(Builder.Sprite("StartBtn", machine.transform, 1.8f, -1.4f), 0.4f));
        view.finishStory = LevelKit.Story<Level3.LevelFinishStory>(view.transform, -5, -1.5f);
        view.story = LevelKit.Story<Level3.LevelStartStory>(view.transform, -5, 1, true);

        var canvas = LevelKit.Canvas<Level3.GameUIController>();
        var ui = canvas.GetComponent<Level3.GameUIController>();
        // Scissor, glue and small-bowl tools get an armature, and only the small-bowl one gets
        // bowlSlots. All of them sit at x -400, with the scissor 200 up.
        foreach (string name in new[] { "ScissorTool", "PowderTool", "GlueTool", "StirSpoonTool", "SmallBowlTool" })
        {
            var tool = LevelKit.Tool(name, canvas, -400, name == "ScissorTool" ? 200 : 0);
            if (name != "PowderTool" && name != "StirSpoonTool")
            {
                Builder.Armature("Armature", tool.transform, 0, 0, name == "SmallBowlTool" ? bowlSlots : new string[0]);
            }
        }
        var powder = canvas.Find("PowderTool");
        powder.GetComponent<Image>().raycastTarget = false;
        LevelKit.Target("PowderCornerTarget", Builder.Rect("Corner", powder, 40, 40, 30, 30), 0, 0, 40, 40);
        var spoon = Builder.Add<DisplaySpriteFrames>(Builder.Sprite("Spoon", canvas.Find("StirSpoonTool")));
        spoon.frames = new List<Sprite> { spoon.GetComponent<SpriteRenderer>().sprite, Resources.Load<Sprite>("Art/Spoon_stir") };

        ui.pourColorsParent = Builder.Rect("PourColors", canvas, 0, -260, 1000, 150);
        for (int i = 1; i <= 5; i++)
        {
            // Pour tools sit at x = 110 * i - 50, giving 60, 170, 280, 390 and 500, and their
            // Display and Drop images don't catch raycasts.
            var tool = LevelKit.Tool(i + "PourColorTool", ui.pourColorsParent, 110 * i - 50, 0);
            Builder.Image("Display", tool.transform).raycastTarget = false;
            Builder.Image("Drop", tool.transform, 0, -60, 40, 40).raycastTarget = false;
        }

        ui.chooseColorUI = Builder.Rect("ChooseColorUI", canvas, 0, 0, 1280, 720);
        // As the canvas's first child, the panel is drawn behind the later children.
        ui.chooseColorUI.SetAsFirstSibling();
        Builder.Image("BG", ui.chooseColorUI, 0, 0, 1280, 720);
        for (int i = 1; i <= 3; i++)
        {
            // Holders sit at x = 300 * i - 600, giving -300, 0 and 300.
            var tool = LevelKit.Tool(i + "ChooseColorTool", Builder.Rect("Rainbow" + i, ui.chooseColorUI, 300 * i - 600, 0), 0, 0, false, true);
            tool.GetComponent<UIToolCompleteCheck>().clickTool = true;
            Builder.Armature("Armature", tool.transform, 0, 0);
        }
        ui.chooseColorUI.gameObject.SetActive(false);
    }

    /// <summary>
    /// Frame names start at 1, so Frames("r", 3) is "r1,r2,r3".
    /// </summary>
    static string Frames(string prefix, int count)
    {
        return string.Join(",", Enumerable.Range(1, count).Select(i => prefix + i));
    }

    /// <summary>
    /// Each "slot:Target" puts a target collider in the slot's first frame; every slot but the first starts clear.
    /// </summary>
    static void Targets(Armature armature, params string[] specs)
    {
        // Clearing runs on every call, before any spec is read. Each target is a 0.9 by 0.9
        // collider on the slot's child 0, so a spec must contain a colon and name a slot that has
        // at least one frame.
        foreach (Slot slot in armature.slots.Skip(1))
        {
            slot.color = new Color(1, 1, 1, 0);
        }
        foreach (string spec in specs)
        {
            string[] parts = spec.Split(':');
            LevelKit.Target(parts[1], armature.GetSlot(parts[0]).transform.GetChild(0), 0, 0, 0.9f, 0.9f);
        }
    }
}
