// The "Level5" page: the GameView (container, bg and the start and finish stories, whose "Slime" roles
// are armatures) and the in-game canvas.
public static class Level5Scene
{
    public static void Build()
    {
        LevelKit.Page<Level5.LevelPageManager>("Level5Page");
        var view = LevelKit.View<Level5.GameViewController>();
        view.finishStory = LevelKit.Story<Level5.LevelFinishStory>(view.container, -5, -1.5f);
        view.story = LevelKit.Story<Level5.LevelStartStory>(view.container, 0, 0);
        LevelKit.Canvas<Level5.GameUIController>();
    }
}
