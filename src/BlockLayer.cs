using System.Collections;
using UnityEngine;

/// <summary>
/// Full-screen input blocker. Show puts the Resources prefab it names on top of the
/// "Canvas"-tagged object; shows nest, and the blocker goes only when every Show has had its
/// Remove. There is one counted layer: the name only picks the prefab when a blocker is made.
/// The count lives on a hidden object kept across scene loads; if a scene change destroyed the
/// blocker while the count is up, the Shows that scene left open are dropped and the next Show
/// makes a new one.
/// </summary>
public class BlockLayer : MonoBehaviour
{
    static BlockLayer m_instance;

    int m_count;
    int m_pendingRemoves;
    GameObject m_blocker;

    static BlockLayer Instance
    {
        get
        {
            if (m_instance == null)
            {
                var temp = new GameObject("[BlockLayer]");
                m_instance = temp.AddComponent<BlockLayer>();
                DontDestroyOnLoad(temp);
            }
            return m_instance;
        }
    }

    public static void Show(string prefabName)
    {
        BlockLayer layer = Instance;
        if (!ReferenceEquals(layer.m_blocker, null) && !layer.m_blocker)
        {
            layer.StopAllCoroutines();
            layer.m_count = layer.m_pendingRemoves = 0;
        }
        layer.m_count++;
        if (layer.m_blocker)
        {
            // Kept above anything opened since it was shown.
            layer.m_blocker.transform.SetAsLastSibling();
        }
        else
        {
            layer.m_blocker = CreateBlocker(prefabName);
        }
    }

    /// <summary>
    /// Releases one Show, after delay seconds of real time (a paused game does not hold it up).
    /// Removes beyond the number of Shows still open do nothing.
    /// </summary>
    public static void Remove(float delay = 0f)
    {
        if (m_instance == null)
        {
            return;
        }
        BlockLayer layer = m_instance;
        if (layer.m_count - layer.m_pendingRemoves <= 0)
        {
            return;
        }
        if (delay > 0f)
        {
            layer.m_pendingRemoves++;
            layer.StartCoroutine(layer.RemoveLater(delay));
        }
        else
        {
            layer.Release();
        }
    }

    IEnumerator RemoveLater(float delay)
    {
        yield return new WaitForSecondsRealtime(delay);
        m_pendingRemoves--;
        Release();
    }

    void Release()
    {
        if (m_count <= 0)
        {
            return;
        }
        m_count--;
        if (m_count == 0 && m_blocker)
        {
            // Hidden at once so it stops blocking in this frame; Destroy happens at frame end.
            m_blocker.SetActive(false);
            Destroy(m_blocker);
            m_blocker = null;
        }
    }

    static GameObject CreateBlocker(string prefabName)
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        if (!prefab)
        {
            Debug.LogWarning("BlockLayer: no prefab at Resources path \"" + prefabName + "\"");
            return null;
        }
        GameObject blocker = Instantiate(prefab);
        blocker.name = prefabName;
        Transform t = blocker.transform;
        GameObject canvas = GameObject.FindWithTag("Canvas");
        if (canvas)
        {
            t.SetParent(canvas.transform);
        }
        t.SetAsLastSibling();
        // Reset after SetParent, which keeps the world transform, as ShowSceneLock does.
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        return blocker;
    }
}
