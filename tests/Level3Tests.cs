// Level 3 through the host's builders, from the map: a player cuts the powder pack, pours powder and glue,
// stirs (lifting the spoon once), picks a rainbow (changing their mind once), pours the five colours and the
// five small bowls into the machine and starts it; and a dragged tool keeps the offset it was grabbed at.
using Bone2D;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class Level3Tests
{
    [Fact]
    public void PlaysFromTheMapToTheSlimePopup()
    {
        World.Start();
        World.Load("MapPage", 6f);
        // Six seconds on the map are enough for Level3Btn to take the tap, and 11.5 more are
        // enough for Level 3's voice Vo/5.
        Assert.True(HostCommands.Tap("Level3Btn"));
        Headless.Wait(11.5f);
        Assert.True(World.Printed("[sound] Vo/5"));
        // Glue is refused before the powder is in.
        Assert.False(HostCommands.Drag("GlueTool", "GlueTarget"));
        var scissors = World.Active("ScissorTool").transform.position;
        // Powder dropped before the pack is cut, and scissors dropped on the background, make no
        // sound and leave the scissors where they were.
        World.Play("drag PowderTool StarchTarget", "drag ScissorTool bg", "wait 1");
        Assert.Equal(scissors, World.Active("ScissorTool").transform.position);
        Assert.False(World.Printed("[sound] scissors") || World.Printed("[sound] add_powder"));

        World.Play("drag ScissorTool PowderCornerTarget", "wait 3", "drag PowderTool StarchTarget", "wait 9",
            "drag GlueTool GlueTarget", "wait 9", "drag StirSpoonTool StirTarget 4");
        // After the first stir drag the spoon is back on frame 0 and the bowl's particles are
        // stopped. The second drag below finishes the stir.
        Assert.Equal(0, World.Active("Spoon").GetComponent<DisplaySpriteFrames>().displayIndex);
        Assert.False(World.Active("StirBowl").GetComponentInChildren<ParticleSystem>().isPlaying);
        World.Play("wait 1", "drag StirSpoonTool StirTarget 8", "wait 12");
        // Five pastes are poured by the end of the stir. The five small bowls below add five more,
        // giving the ten checked at the end.
        Assert.Equal(5, World.Count("[sound] pour_paste"));

        // Colour 1 and then colour 3 are picked before Next, so the first pour tool showing
        // colorant_3_1 shows that the later pick wins.
        World.Play("tap 1ChooseColorTool", "tap 3ChooseColorTool", "wait 1", "tap NextBtn", "wait 5");
        Assert.Equal("colorant_3_1", World.Active("1PourColorTool").transform.Find("Display").GetComponent<Image>().sprite.name);
        for (int i = 1; i <= 5; i++)
        {
            // Tool i goes to target i, for i from 1 to 5, with four seconds for each.
            World.Play("drag " + i + "PourColorTool PourColorTarget" + i, "wait 4");
        }
        World.Play("wait 2");
        for (int i = 1; i <= 5; i++)
        {
            // The same small bowl tool and target are used five times over.
            World.Play("drag SmallBowlTool SmallBowlTarget", "wait 6");
        }
        World.Play("tap StartBtn", "wait 12");
        foreach (string sound in new[] { "Vo/6", "add_powder", "add_glue", "stir", "Vo/4", "Vo/7_1", "UI/button", "machine_work", "Vo/7_3", "Vo/Level3_Finish_2" })
        {
            Assert.True(World.Printed("[sound] " + sound), sound);
        }
        Assert.Equal(3, World.Count("[sound] scissors"));
        Assert.Equal(5, World.Count("[sound] add_color"));
        Assert.Equal(10, World.Count("[sound] pour_paste"));
        var machine = World.Active("MixMachine").GetComponent<Armature>();
        Assert.Equal("4_open", machine.currentAnimation);
        Assert.Equal(2, machine.GetSlot("rainbow_color_1").displayIndex);
        Assert.Equal(8, RoleManager.Instance.currentShapeIndex);
        Assert.NotNull(World.Active("SlimeInteractionChoosePopup(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void ADraggedToolKeepsTheOffsetItWasGrabbedAt()
    {
        World.Start();
        World.Load("Level3", 3f);
        var scissors = World.Active("ScissorTool").transform;
        // The scissors are grabbed 0.3 right of and 0.2 above their position. A frame passes
        // before the press, and then the pressed pointer moves 3 units right.
        Vector3 start = scissors.position, grab = new Vector3(0.3f, 0.2f, 0);
        Headless.PointerMove(Headless.WorldToScreen(start + grab));
        Headless.Step();
        Headless.PointerDown();
        Headless.PointerMove(Headless.WorldToScreen(start + grab + Vector3.right * 3));
        Headless.Step(2);
        // Only the pointer's movement carries over: x moves by exactly 3 and y stays put. Snapping
        // the tool's position to the pointer would instead give start.x + 3.3 and start.y + 0.2.
        // Both values are compared to three decimal places.
        Assert.Equal(start.x + 3, scissors.position.x, 3);
        Assert.Equal(start.y, scissors.position.y, 3);
    }
}
