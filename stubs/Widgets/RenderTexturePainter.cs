// Stand-in for the RenderTexturePainter widget (paints or erases on a render texture; headless it keeps the strokes).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ready (isInited) from its Start. Each Drawing call adds a screen point to the open stroke,
/// starting one if none is open; EndDraw closes it. No pixels are painted.
/// </summary>
public class RenderTexturePainter : MonoBehaviour
{
    readonly List<List<Vector3>> m_Strokes = new List<List<Vector3>>();
    readonly List<Vector3> m_Points = new List<Vector3>();
    List<Vector3> m_OpenStroke;

    public bool isInited { get; private set; }

    /// <summary>Every stroke drawn so far, each its screen points in order.</summary>
    public List<List<Vector3>> strokes
    {
        get { return m_Strokes; }
    }

    /// <summary>Every screen point drawn so far, in order.</summary>
    public List<Vector3> points
    {
        get { return m_Points; }
    }

    void Start()
    {
        isInited = true;
    }

    /// <summary>Draws at screenPos (a screen position; camera null means the main camera; drawOutside is not modelled).</summary>
    public void Drawing(Vector3 screenPos, Camera camera = null, bool drawOutside = false)
    {
        if (m_OpenStroke == null)
        {
            m_OpenStroke = new List<Vector3>();
            m_Strokes.Add(m_OpenStroke);
        }
        m_OpenStroke.Add(screenPos);
        m_Points.Add(screenPos);
    }

    /// <summary>Ends the stroke being drawn.</summary>
    public void EndDraw()
    {
        m_OpenStroke = null;
    }
}
