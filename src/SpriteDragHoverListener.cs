using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts a tool in "hover mode": one drag can work through several targets, and the job is done
/// when none is left. The targets are the GameObjects of the target colliders of the
/// CollisionTriggerTool on the same object, taken when the listener is first used (the colliders
/// are linked after the scene starts). CommonToolLogicManager removes each finished target.
/// </summary>
public class SpriteDragHoverListener : MonoBehaviour
{
    List<GameObject> m_targets;
    int m_totalCount;

    /// <summary>
    /// How many targets there were at first, finished ones included.
    /// </summary>
    public int TotalSpecifiedTargetCount
    {
        get
        {
            CollectTargets();
            return m_totalCount;
        }
    }

    public int targetCount()
    {
        CollectTargets();
        return m_targets.Count;
    }

    /// <summary>
    /// Takes a finished target out of the listener and out of the tool's targets, so it is not
    /// hovered again. With destroyCollider the target's GameObject is destroyed, as
    /// CollisionTriggerTool.RemoveTargetCollider does.
    /// </summary>
    public void RemoveSpecifiedTarget(GameObject target, bool destroyCollider)
    {
        CollectTargets();
        if (!m_targets.Remove(target))
        {
            return;
        }
        CollisionTriggerTool tool = GetComponent<CollisionTriggerTool>();
        Collider2D col = target.GetComponent<Collider2D>();
        if (tool && col)
        {
            tool.RemoveTargetCollider(col, null, destroyCollider);
        }
        else if (destroyCollider)
        {
            Destroy(target);
        }
    }

    void CollectTargets()
    {
        if (m_targets != null)
        {
            return;
        }
        m_targets = new List<GameObject>();
        CollisionTriggerTool tool = GetComponent<CollisionTriggerTool>();
        if (tool && tool.colliders != null)
        {
            foreach (Collider2D col in tool.colliders)
            {
                if (col && !m_targets.Contains(col.gameObject))
                {
                    m_targets.Add(col.gameObject);
                }
            }
        }
        m_totalCount = m_targets.Count;
    }
}
