using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses copies of a prefab instead of creating and destroying them. CreatePool makes inactive
/// copies up front, Spawn hands out an active copy under a parent, Recycle deactivates it and puts
/// it back. Copies belong to the scene they were made in; those destroyed with it are dropped.
/// </summary>
public static class ObjectPool
{
    static readonly Dictionary<Transform, List<Transform>> m_pooled = new Dictionary<Transform, List<Transform>>();
    static readonly Dictionary<Transform, Transform> m_spawned = new Dictionary<Transform, Transform>();

    /// <summary>
    /// Makes sure the pool of prefab holds at least initialSize inactive copies.
    /// </summary>
    public static void CreatePool(Transform prefab, int initialSize)
    {
        if (prefab == null)
        {
            return;
        }
        List<Transform> list = GetPool(prefab);
        while (list.Count < initialSize)
        {
            Transform copy = Object.Instantiate(prefab);
            copy.gameObject.SetActive(false);
            list.Add(copy);
        }
    }

    /// <summary>
    /// Returns an active copy of prefab under parent, taken from the pool when one is free.
    /// </summary>
    public static Transform Spawn(Transform prefab, Transform parent)
    {
        if (prefab == null)
        {
            return null;
        }
        List<Transform> list = GetPool(prefab);
        Transform obj;
        if (list.Count > 0)
        {
            obj = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        else
        {
            obj = Object.Instantiate(prefab);
        }
        obj.SetParent(parent, false);
        obj.gameObject.SetActive(true);
        m_spawned[obj] = prefab;
        return obj;
    }

    /// <summary>
    /// Deactivates a spawned copy and returns it to its pool. An object the pool did not spawn is
    /// destroyed; one already recycled is left alone.
    /// </summary>
    public static void Recycle(Transform obj)
    {
        if (obj == null)
        {
            return;
        }
        Transform prefab;
        if (m_spawned.TryGetValue(obj, out prefab))
        {
            m_spawned.Remove(obj);
            obj.gameObject.SetActive(false);
            GetPool(prefab).Add(obj);
        }
        else if (!IsPooled(obj))
        {
            Object.Destroy(obj.gameObject);
        }
    }

    static bool IsPooled(Transform obj)
    {
        foreach (List<Transform> list in m_pooled.Values)
        {
            if (list.Contains(obj))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The pool of prefab, without the copies destroyed since (e.g. by a scene change).
    /// </summary>
    static List<Transform> GetPool(Transform prefab)
    {
        List<Transform> list;
        if (!m_pooled.TryGetValue(prefab, out list))
        {
            list = new List<Transform>();
            m_pooled[prefab] = list;
        }
        list.RemoveAll(t => t == null);
        return list;
    }
}
