// The "Level6" finish page: the GameView with the start story (its "Slime" role a Spine skeleton)
// and the canvas with the next-level summary (hidden until the story ends) and its skip button.
public static class Level6Scene
{
    public static void Build()
    {
        LevelKit.Page<Level6.FinishPageManager>("Level6Page");
        var view = LevelKit.View<FinishGameViewController>();
        view.story = LevelKit.Story<Level6.LevelStartStory>(view.transform, 0, 0, true);
        var canvas = LevelKit.Canvas<FinishUIController>();
        view.nextSummary = Builder.Add<SummaryDisplayUI>(Builder.Image("NextSummary", canvas, 0, 0, 900, 500));
        Builder.Button("SkipBtn", view.nextSummary.transform, 380, -180, view.nextSummary.OnSkipClick);
        view.nextSummary.gameObject.SetActive(false);
    }
}
