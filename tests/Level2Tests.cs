// Level 2 through the host's builders, loaded while the map's intro still blocks input: a player plays it
// from the glue to the slime-interaction popup.
using System.Linq;
using Bone2D;
using UnityEngine;
using Xunit;

public class Level2Tests
{
    [Fact]
    public void PlaysFromTheGlueToTheSlimePopup()
    {
        World.Start();
        World.Load("MapPage", 0.5f);
        // HostCommands.Load leaves the map half a second after it loaded. The 9.5 seconds that
        // follow are enough for Level 2's first voice, Vo/6, to be printed.
        HostCommands.Load("Level2");
        Headless.Wait(9.5f);
        Assert.True(World.Printed("[sound] Vo/6"));
        // The foam is refused before any glue is in, so Drag reports false.
        Assert.False(HostCommands.Drag("ShaveFoamTool", "CreamTarget"));
        var glue = World.Active("GlueTool").transform.position;
        // Glue dropped on the background must go back to the position recorded above and must not
        // print its add_glue sound.
        World.Play("drag GlueTool bg", "wait 1");
        Assert.Equal(glue, World.Active("GlueTool").transform.position);
        Assert.False(World.Printed("add_glue"));

        // The whole recipe runs as one script. The stir is split: its first drag ends on the
        // number 3 and a later one ends on 5, so the bowl can be checked partway through.
        World.Play("drag GlueTool GlueTarget", "wait 8", "drag ShaveFoamTool CreamTarget", "wait 8", "tap StartMachineBtn",
            "tap CloseMachineBtn", "wait 2", "tap StartMachineBtn", "wait 5", "drag 1ColorTool ColorTarget",
            "tap 2ColorTool", "wait 1", "tap 3ColorTool", "wait 1", "tap NextBtn", "wait 2", "drag 3ColorTool ColorTarget",
            "wait 9", "tap StartMachineBtn", "wait 5", "drag EyeWaterTool EyeWaterTarget", "wait 8", "drag OilTool OilTarget",
            "wait 10", "drag PowderTool PowderTarget", "drag ScissorTool PowderCornerTarget", "wait 4",
            "drag PowderTool PowderTarget", "wait 8", "drag WaterTool BowlWaterTarget", "wait 10",
            "drag StirSpoonTool SpoonTarget 3", "wait 1");
        var stirred = World.Active("Bowl").GetComponent<Armature>();
        // Halfway through the stir, the mix slot is only partly faded in. Its particles and the
        // spoon frame are at rest, no pour tool exists yet, and a colour tool takes no tap.
        Assert.InRange(stirred.GetSlot("mix").color.a, 0.2f, 0.8f);
        Assert.False(stirred.GetComponentInChildren<ParticleSystem>().isPlaying);
        Assert.Equal(0, World.Active("Spoon").GetComponent<DisplaySpriteFrames>().displayIndex);
        Assert.Null(World.Active("BowlPourTool"));
        Assert.False(HostCommands.Tap("1ColorTool"));

        World.Play("drag StirSpoonTool SpoonTarget 5", "wait 3", "drag BowlPourTool MixLastTarget", "wait 7", "tap StartMachineBtn", "wait 10.5");
        foreach (string sound in new[] { "add_glue", "add_cream", "machine", "Vo/10", "Vo/7_1", "Vo/5", "add_powder", "pour_soap", "Vo/9", "stir", "pour_paste", "Vo/Level2_Finish_3" })
        {
            Assert.True(World.Printed("[sound] " + sound), sound);
        }
        // These sounds are counted, not just looked for. StartMachineBtn is tapped four times in
        // all across both scripts, yet exactly three machine_work sounds are expected.
        Assert.Equal(3, World.Count("[sound] machine_work"));
        Assert.Equal(3, World.Count("[sound] add_color"));
        Assert.Equal(3, World.Count("[sound] scissors"));
        var machine = World.Active("Machine").GetComponent<Armature>();
        Assert.Equal("5_mix3", machine.currentAnimation);
        Assert.All(machine.slots.Where(slot => slot.name.Contains("colors")), slot => Assert.Equal(2, slot.displayIndex));
        Assert.Equal(5, RoleManager.Instance.currentShapeIndex);
        Assert.NotNull(World.Active("SlimeInteractionChoosePopup(Clone)"));
        Assert.Empty(Headless.Errors);
    }
}
