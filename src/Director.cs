using UnityEngine;

/// <summary>
/// Pauses and resumes the game on the Messenger events EVENT_PAUSE and EVENT_RESUME (sent by the
/// modal tip pop-up). While any pause is on, game time stands still (Time.timeScale 0); the last
/// resume restores the timeScale that was in force before the first pause.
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
    static float m_timeScaleBeforePause = 1f;

    static Director()
    {
        Messenger.AddListener(EVENT_PAUSE, OnPause);
        Messenger.AddListener(EVENT_RESUME, OnResume);
    }

    static void OnPause()
    {
        // A pause that finds time running starts afresh: whatever set timeScale meanwhile (e.g.
        // the banner handler of GamePageManager) has ended the earlier pauses.
        if (m_pauseCount == 0 || Time.timeScale != 0)
        {
            m_pauseCount = 0;
            m_timeScaleBeforePause = Time.timeScale;
        }
        m_pauseCount++;
        Time.timeScale = 0;
    }

    static void OnResume()
    {
        // A resume without a matching pause is ignored.
        if (m_pauseCount == 0)
        {
            return;
        }
        m_pauseCount--;
        if (m_pauseCount == 0)
        {
            Time.timeScale = m_timeScaleBeforePause;
        }
    }
}
