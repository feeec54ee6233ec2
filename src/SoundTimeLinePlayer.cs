using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// A story's voice timeline. It is read from CSV text, one line per row after the header
/// "time,voice,role,animation" (blank rows and rows starting with '#' are skipped):
/// time is seconds from the dialogue start, voice a Resources path played through AudioManager,
/// role a child of the story, animation the clip that role plays. Advance moves the clock and plays
/// each line whose time has come; Skip and SkipAll move the clock forward.
/// </summary>
public class SoundTimeLinePlayer
{
    /// <summary>
    /// One line of the timeline. Empty voice, role or animation means none (an empty role is the
    /// story's main role).
    /// </summary>
    [Serializable]
    public class TimeLineData
    {
        public float time;
        public string voice;
        public string role;
        public string animation;
    }

    readonly List<TimeLineData> m_Lines = new List<TimeLineData>();
    int m_NextIndex;
    float m_Clock;

    /// <summary>
    /// When the last voice has ended: the latest line time plus its clip length.
    /// </summary>
    float m_EndTime;

    public SoundTimeLinePlayer(string csv)
    {
        string[] rows = csv.Split('\n');
        bool headerRead = false;
        foreach (string raw in rows)
        {
            string row = raw.Trim();
            if (row.Length == 0 || row.StartsWith("#"))
                continue;
            if (!headerRead)
            {
                headerRead = true;
                continue;
            }
            string[] cells = row.Split(',');
            float time;
            if (!float.TryParse(cells[0].Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out time))
            {
                Debug.LogError("SoundTimeLinePlayer: bad time in row \"" + row + "\"");
                continue;
            }
            TimeLineData data = new TimeLineData();
            data.time = time;
            data.voice = Cell(cells, 1);
            data.role = Cell(cells, 2);
            data.animation = Cell(cells, 3);
            m_Lines.Add(data);
        }
        // Stable sort, so lines with the same time keep their file order.
        m_Lines = m_Lines.OrderBy(l => l.time).ToList();

        foreach (TimeLineData data in m_Lines)
        {
            float end = data.time;
            if (data.voice.Length > 0)
            {
                AudioClip clip = Resources.Load<AudioClip>(data.voice);
                if (clip)
                {
                    end += clip.length;
                }
            }
            m_EndTime = Mathf.Max(m_EndTime, end);
        }
    }

    static string Cell(string[] cells, int index)
    {
        return index < cells.Length ? cells[index].Trim() : string.Empty;
    }

    /// <summary>
    /// True when every line has played and the last voice has ended.
    /// </summary>
    public bool isFinished
    {
        get { return m_NextIndex >= m_Lines.Count && m_Clock >= m_EndTime; }
    }

    /// <summary>
    /// Moves the clock by deltaTime and plays every line now due, in order: its voice, then
    /// onLine(line).
    /// </summary>
    public void Advance(float deltaTime, Action<TimeLineData> onLine)
    {
        m_Clock += deltaTime;
        while (m_NextIndex < m_Lines.Count && m_Lines[m_NextIndex].time <= m_Clock)
        {
            TimeLineData data = m_Lines[m_NextIndex];
            m_NextIndex++;
            if (data.voice.Length > 0)
            {
                AudioManager.Instance.PlaySoundEffect(data.voice);
            }
            if (onLine != null)
            {
                onLine(data);
            }
        }
    }

    /// <summary>
    /// Moves the clock to the next line's time, or to the end after the last line.
    /// </summary>
    public void Skip()
    {
        float target = m_NextIndex < m_Lines.Count ? m_Lines[m_NextIndex].time : m_EndTime;
        m_Clock = Mathf.Max(m_Clock, target);
    }

    /// <summary>
    /// Drops the lines not yet played and moves the clock to the end.
    /// </summary>
    public void SkipAll()
    {
        m_NextIndex = m_Lines.Count;
        m_Clock = Mathf.Max(m_Clock, m_EndTime);
    }
}
