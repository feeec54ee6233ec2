// Level 1 through the host's builders, reached from the map: after the start story a player picks a
// glitter and plays on to the finish story and the slime-interaction popup; tools not yet offered refuse,
// a tool dropped away goes back, a stir left halfway keeps its progress, and a tap on the story's role
// skips a line.
using Bone2D;
using UnityEngine;
using Xunit;

public class Level1Tests
{
    [Fact]
    public void PlaysFromTheMapToTheSlimePopup()
    {
        World.Start();
        World.Load("MapPage", 6f);
        World.Play("tap Level1Btn", "wait 11.5");
        Assert.True(World.Printed("[scene] Level1"));
        World.Play("tap 2GlitterTool", "wait 1", "tap NextBtn", "wait 2");
        Assert.NotNull(World.Active("HandUITip"));
        World.Play("drag 2GlitterTool BlenderTarget", "wait 7");
        Assert.Equal(1, RoleManager.Instance.currentShapeIndex);
        Assert.Equal(Color.white, World.Active("bowl_glitter_2").GetComponent<SpriteRenderer>().color);

        var scissor = World.Active("ScissorTool").transform.position;
        World.Play("drag PowderTool SodaTarget", "drag ScissorTool bg", "wait 1");
        Assert.Equal(scissor, World.Active("ScissorTool").transform.position);
        Assert.False(World.Printed("[sound] scissors") || World.Printed("[sound] add_powder"));
        World.Play("drag ScissorTool PowderCornerTarget", "wait 3");
        Assert.Null(World.Active("Corner"));
        World.Play("drag PowderTool SodaTarget", "wait 9", "drag WaterTool WaterTarget", "wait 9", "drag BlenderTool BlenderTarget 4", "wait 1");
        var bowl = World.Active("bowl").GetComponent<Armature>();
        Assert.Equal(0, bowl.GetSlot("step1_glitter2").displayIndex);
        Assert.Equal(0f, bowl.GetSlot("bowl_glitter_2").color.a);
        Assert.False(HostCommands.Drag("EyeWaterTool", "ContactTarget"));

        World.Play("drag BlenderTool BlenderTarget 7", "wait 2", "drag EyeWaterTool ContactTarget", "wait 9", "drag BlenderTool BlenderTarget 11", "wait 6");
        Assert.Equal(-1, bowl.GetSlot("step1_glitter2").displayIndex);
        Assert.Equal(2, bowl.GetSlot("step2_glitter2").displayIndex);
        foreach (string sound in new[] { "squeecolor", "Vo/5", "Vo/6", "add_powder", "pour_soap", "Vo/9", "add_color", "Vo/Level1_Finish_2" })
        {
            Assert.True(World.Printed("[sound] " + sound), sound);
        }
        Assert.NotNull(World.Active("SlimeInteractionChoosePopup(Clone)"));
        Assert.Empty(Headless.Errors);
    }

    [Fact]
    public void TheStartStoryPlaysItsVoicesBeforeTheFirstToolAndATapOnItsRoleSkipsALine()
    {
        World.Start();
        World.Load("Level1");
        Assert.True(World.Printed("[sound] Vo/Level1_Start_1"));
        World.Play("tap Slime");
        Assert.True(World.Printed("[sound] Vo/Level1_Start_2"));
        Assert.False(HostCommands.Tap("2GlitterTool"));
        World.Play("wait 5");
        Assert.True(World.Printed("[sound] Vo/Level1_Start_3"));
        Assert.True(HostCommands.Tap("2GlitterTool"));
    }
}
