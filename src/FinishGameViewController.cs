/*
 * Plays the closing story and then the summary screen, and finally reports level completion to the
 * Level6 FinishPageManager. ShowStory waits 0.1 s, starts the story, and when it ends runs the
 * caller's callback and then ShowNextSummary. Finishing or skipping the summary both lead to
 * OnGameDone.
 */
using UnityEngine;

public class FinishGameViewController : BaseView
{
    [Space]
    public Level6.LevelStartStory story;
    public SummaryDisplayUI nextSummary;
    // Use this for initialization
    void Start()
    {

    }

    public void ShowStory(System.Action callBack)
    {
        StartCoroutine(DelayCallBack(0.1f, () =>
        {
            story.StartStory();
            // The end handler is added after StartStory returns, so it relies on the story not
            // ending synchronously inside StartStory.
            story.OnStoryEnd += () =>
             {
                 callBack?.Invoke();
                 ShowNextSummary();

             };
        }));
    }

    void ShowNextSummary()
    {
        // Both summary outcomes end the game the same way, so the user cannot get stuck on the
        // summary.
        nextSummary.OnFinished += () =>
        {
            OnGameDone();
        };
        nextSummary.OnSkiped += () =>
        {
            OnGameDone();
        };
        nextSummary.gameObject.SetActive(true);
        nextSummary.Show();
    }

    protected override void PreLoadComplete()
    {
        base.PreLoadComplete();
    }

    
    void ShowMagicParticle()
    {
        var obj = Resources.Load<Transform>("MagicParticle");
        var particle = Instantiate(obj);
        particle.gameObject.SetActive(true);
    }

    public void OnGameDone()
    {
        Level6.FinishPageManager.Instance.SetLevelComplete();
    }


}
