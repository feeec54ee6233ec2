// The "Level2" scene: the machine and the mixing bowl (armatures whose slot frames hold the pour targets),
// the machine's buttons, the two stories (the finish one with its particles), and the canvas with the level's
// drag tools (hidden until offered), the powder pack's corner for the scissors, and the three colour choosers
// (holder sibling index = colour).
using System.Collections.Generic;
using System.Linq;
using Bone2D;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Level2 page and view: a machine armature with twelve slots and a bowl armature at the
/// same position, each given targets through Targets. Then come the machine buttons, the stories
/// and the canvas tools. Every drag tool and colour chooser is deactivated right after it is built,
/// and the powder and spoon tools are found again by name to add their extras.
/// </summary>
public static class Level2Scene
{
    public static void Build()
    {
        LevelKit.Page<Level2.LevelPageManager>("LevelPage");
        var view = LevelKit.View<Level2.GameViewController>();
        // After the five plain slots, each of these seven slots gets the frames pink, green and
        // blue, for example "mix2_colors1:pink,green,blue".
        string[] colors = { "colors_in", "mix2_colors1", "mix2_colors2", "mix2_colors3", "mix3_colors1", "mix3_colors2", "mix3_colors3" };
        var machine = Builder.Armature("Machine", view.container, 1.5f, -0.5f,
            new[] { "glue", "cream", "eye_water", "oil", "mix_last" }.Concat(colors.Select(c => c + ":pink,green,blue")).ToArray());
        Builder.Particle("MachineParticle", machine.transform);
        // Each of the three mix clips is set to a length of 3.
        foreach (string clip in new[] { "3_mix1", "4_mix2", "5_mix3" })
        {
            machine.SetClipLength(clip, 3);
        }
        var bowl = Builder.Armature("Bowl", view.container, 1.5f, -0.5f, "borax_in", "water_in", "mix");
        Builder.Particle("BowlParticle", bowl.transform);
        Targets(machine, "glue:GlueTarget", "cream:CreamTarget", "colors_in:ColorTarget", "eye_water:EyeWaterTarget", "oil:OilTarget", "mix_last:MixLastTarget");
        Targets(bowl, "borax_in:PowderTarget", "water_in:BowlWaterTarget", "mix:SpoonTarget");
        view.mainArmature = machine;
        view.secondMixArmature = bowl;
        view.closeMachineBtn = MachineButton("CloseMachineBtn", machine, 1.5f, 1.5f);
        view.openMachineBtn = MachineButton("OpenMachineBtn", machine, -1.5f, 1.5f);
        view.startworkMachineBtn = MachineButton("StartMachineBtn", machine, 1.5f, -1f);
        var finish = view.finishStory = LevelKit.Story<Level2.LevelFinishStory>(view.transform, -5, -1.5f);
        finish.heartParticle = Builder.Particle("heartParticle", finish.transform);
        finish.flowerParticle = Builder.Particle("flowerParticle", finish.transform);
        view.story = LevelKit.Story<Level2.LevelStartStory>(view.transform, -5, 1);

        var canvas = LevelKit.Canvas<Level2.GameUIController>();
        // Tools in this list get no armature child. The other five (glue, shave foam, oil,
        // scissor, bowl pour) get one, with its "2_work" clip set to 1.5. Every tool but the
        // scissor and the spoon gets a pour particle, so the eye-water tool has a particle but no
        // armature.
        var plain = new[] { "PowderTool", "WaterTool", "StirSpoonTool", "EyeWaterTool" };
        foreach (string name in new[] { "GlueTool", "ShaveFoamTool", "EyeWaterTool", "OilTool", "ScissorTool", "PowderTool", "WaterTool", "StirSpoonTool", "BowlPourTool" })
        {
            var tool = LevelKit.Tool(name, canvas, -400, name == "ScissorTool" ? 200 : 0);
            if (!plain.Contains(name))
            {
                var armature = Builder.Armature("Armature", tool.transform, 0, 0);
                armature.SetClipLength("2_work", 1.5f);
            }
            if (name != "ScissorTool" && name != "StirSpoonTool")
            {
                Builder.Particle("PourParticle", tool.transform);
            }
            tool.gameObject.SetActive(false);
        }
        // Transform.Find with a bare name looks only at the canvas's direct children, so the tool
        // must sit straight under the canvas.
        var powder = canvas.Find("PowderTool");
        powder.GetComponent<Image>().raycastTarget = false;
        LevelKit.Target("PowderCornerTarget", Builder.Rect("Corner", powder, 40, 40, 30, 30), 0, 0, 40, 40);
        var spoon = Builder.Add<DisplaySpriteFrames>(Builder.Sprite("Spoon", canvas.Find("StirSpoonTool")));
        // Frame 0 is the spoon's own sprite and frame 1 the stirring picture.
        spoon.frames = new List<Sprite> { spoon.GetComponent<SpriteRenderer>().sprite, Resources.Load<Sprite>("Art/Spoon_stir") };

        var colorTools = Builder.Rect("ColorTools", canvas, 0, 0, 0, 0);
        for (int i = 1; i <= 3; i++)
        {
            // Holders sit at x = 150 * i - 450, giving -300, -150 and 0, each 235 below centre.
            var tool = LevelKit.Tool(i + "ColorTool", Builder.Rect("Color" + i, colorTools, 150 * i - 450, -235), 0, 0, true, true);
            tool.GetComponent<UIToolCompleteCheck>().clickTool = true;
            Builder.Armature("Armature", tool.transform, 0, 0);
            Builder.Particle("PourParticle", tool.transform);
            tool.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each "slot:Target" puts a target collider in every frame of the slot, which starts clear and fills as
    /// its pour runs.
    /// </summary>
    static void Targets(Armature armature, params string[] specs)
    {
        // Each spec needs a colon, or parts[1] is out of range. For example, "glue:GlueTarget"
        // puts a 1.6 by 1.2 GlueTarget, raised 0.5, into every child frame of the glue slot.
        foreach (string spec in specs)
        {
            string[] parts = spec.Split(':');
            var slot = armature.GetSlot(parts[0]);
            slot.color = new Color(1, 1, 1, 0);
            foreach (Transform frame in slot.transform)
            {
                LevelKit.Target(parts[1], frame, 0, 0.5f, 1.6f, 1.2f);
            }
        }
    }

    /// <summary>
    /// Parents a sprite to the machine at (x, y), gives it a 0.4 circle and a SpriteTouch, and
    /// returns the SpriteTouch for the view's button fields.
    /// </summary>
    static SpriteTouch MachineButton(string name, Armature machine, float x, float y)
    {
        return Builder.Add<SpriteTouch>(Builder.Circle(Builder.Sprite(name, machine.transform, x, y), 0.4f));
    }
}
