using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Check points of a drawing or foam zone, in the local space of the container they belong to.
/// A point counts as reached when the tool comes within gridSize.x / 100 of it (gridSize is in
/// pixels).
/// </summary>
[Serializable]
public class ScribbleCheckData
{
    public List<Vector2> checkPoints = new List<Vector2>();
    public Vector2 gridSize;
}
