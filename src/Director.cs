using DG.Tweening;

/// <summary>
/// Pauses and resumes the game on the Messenger events EVENT_PAUSE and EVENT_RESUME (sent by the
/// modal tip pop-up). The first pause stops the tweens running then (DOTween.PauseAll), so the
/// pop-up's own tweens, started after it, still play; the last resume plays them again. Game time
/// (Time.timeScale) is left alone: at 0 the pop-up could neither open nor close.
/// </summary>
public static class Director
{
    // The names are static readonly fields rather than consts on purpose: a const would be copied
    // into the caller at compile time, while reading a field runs the static constructor below.
    // Senders write Messenger.DispatchEvent(Director.EVENT_PAUSE), so the argument is read (and
    // Director subscribed) before the dispatch itself runs.
    public static readonly string EVENT_PAUSE = "event_pause";
    public static readonly string EVENT_RESUME = "event_resume";

    static int m_pauseCount;

    static Director()
    {
        Messenger.AddListener(EVENT_PAUSE, OnPause);
        Messenger.AddListener(EVENT_RESUME, OnResume);
    }

    static void OnPause()
    {
        if (m_pauseCount++ == 0)
        {
            DOTween.PauseAll();
        }
    }

    static void OnResume()
    {
        // A resume without a matching pause is ignored.
        if (m_pauseCount > 0 && --m_pauseCount == 0)
        {
            DOTween.PlayAll();
        }
    }
}
