// The "Level1" scene: three glitter choosers (ChooseUI/<holder>/<n>GlitterTool, each with its bottle
// armature), the bowl armature one screen to the right (the container slides it in) with its
// ingredient, glitter and stir-stage slots and the targets in them, the two stories, and the tools on the
// canvas.
using Bone2D;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the Level1 page and view, then the bowl armature from a slot list assembled beforehand,
/// sets each slot's starting state, and only after that hangs targets on the current displays of
/// the water, baking-soda and contact-solution slots. The two stories go on the view, and the
/// canvas gets three glitter choosers plus the scissor, powder, water, blender and eye-water tools.
/// The water tool's only collider is the water target made earlier, so the bowl has to be built
/// before the canvas tools.
/// </summary>
public static class Level1Scene
{
    public static void Build()
    {
        LevelKit.Page<Level1.LevelPageManager>("Level1Page");
        var view = LevelKit.View<Level1.GameViewController>();
        // Twelve slots in all: three ingredients, three bowl_glitter slots, then six step slots
        // with three frames each. For example, step = 2, i = 3 gives
        // "step2_glitter3:step2_glitter3_0,step2_glitter3_1,step2_glitter3_2".
        var slots = new System.Collections.Generic.List<string> { "water", "Bakingsoda", "contact_solution" };
        for (int i = 1; i <= 3; i++)
        {
            slots.Add("bowl_glitter_" + i);
        }
        for (int step = 1; step <= 2; step++)
        {
            for (int i = 1; i <= 3; i++)
            {
                string slot = "step" + step + "_glitter" + i;
                slots.Add(slot + ":" + slot + "_0," + slot + "_1," + slot + "_2");
            }
        }
        var bowl = view.mainArmature = Builder.Armature("bowl", view.container, 7.68f, -1.2f, slots.ToArray());
        Builder.Particle("stirParticle", bowl.transform);
        LevelKit.Target("BlenderTarget", bowl.transform, 0, 0, 2f, 1.5f);
        // Step slots get display index -1, and every other slot except contact_solution is made
        // fully transparent, so contact_solution alone keeps its colour.
        foreach (Slot slot in bowl.slots)
        {
            if (slot.name.StartsWith("step"))
            {
                slot.displayIndex = -1;
            }
            else if (slot.name != "contact_solution")
            {
                slot.color = new Color(1, 1, 1, 0);
            }
        }
        LevelKit.Target("SodaTarget", bowl.GetSlot("Bakingsoda").currentDisplay.transform, -0.5f, 0.2f);
        var waterTarget = LevelKit.Target("WaterTarget", bowl.GetSlot("water").currentDisplay.transform, 0.5f, 0.2f);
        LevelKit.Target("ContactTarget", bowl.GetSlot("contact_solution").currentDisplay.transform, 0, 0.4f);
        view.finishStory = LevelKit.Story<Level1.LevelFinishStory>(view.transform, -5, -1.5f);
        view.story = LevelKit.Story<Level1.LevelStartStory>(view.transform, -5, 1);

        var canvas = LevelKit.Canvas<Level1.GameUIController>();
        var choose = Builder.Rect("ChooseUI", canvas, 0, -50, 1000, 300);
        for (int i = 1; i <= 3; i++)
        {
            // Holder x is (i - 2) * 300, giving -300, 0 and 300 across ChooseUI.
            var glitter = LevelKit.Tool(i + "GlitterTool", Builder.Rect("Choice" + i, choose, (i - 2) * 300, 0, 200, 200), 0, 0, true, true);
            glitter.GetComponent<UIToolCompleteCheck>().clickTool = true;
            Builder.Armature("bottle", glitter.transform, 0, 0, "bottle");
        }
        Builder.Armature("scissor", LevelKit.Tool("ScissorTool", canvas, 450, 150).transform, 0, 0, "blade");
        var powder = LevelKit.Tool("PowderTool", canvas, 450, -150);
        // The powder image stops catching UI raycasts, and its Corner child carries a 30 by 30
        // target at (-40, 40).
        powder.GetComponent<Image>().raycastTarget = false;
        LevelKit.Target("PowderCornerTarget", Builder.Rect("Corner", powder.transform, -40, 40, 30, 30), 0, 0, 30, 30);
        Builder.Particle("powderParticle", powder.transform);
        var water = LevelKit.Tool("WaterTool", canvas, 450, 0);
        water.GetComponent<CollisionTriggerTool>().colliders = new Collider2D[] { waterTarget };
        Builder.Particle("waterParticle", water.transform);
        // The blender and eye-water tools share the water tool's spot at (450, 0).
        LevelKit.Tool("BlenderTool", canvas, 450, 0);
        Builder.Particle("eyeWaterParticle", LevelKit.Tool("EyeWaterTool", canvas, 450, 0).transform);
    }
}
