// The "Level5" page: the GameView (container, bg and the start story, whose "Slime" role is an
// armature) and the in-game canvas.
public static class Level5Scene
{
    public static void Build()
    {
        LevelKit.Page<Level5.LevelPageManager>("Level5Page");
        var view = LevelKit.View<Level5.GameViewController>();
        view.story = Builder.Add<Level5.LevelStartStory>(Builder.Node("LevelStartStory", view.container));
        Builder.Armature("Slime", view.story.transform, 0, 0, "body");
        LevelKit.Canvas<Level5.GameUIController>();
    }
}
