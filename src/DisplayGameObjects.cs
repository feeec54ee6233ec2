using UnityEngine;

/// <summary>
/// Shows one child at a time: the child at displayIndex is active, the others are not. An index
/// outside the children hides them all.
/// </summary>
public class DisplayGameObjects : MonoBehaviour
{
    [SerializeField]
    int m_displayIndex;

    public int displayIndex
    {
        get
        {
            return m_displayIndex;
        }
        set
        {
            m_displayIndex = value;
            for (int i = 0; i < transform.childCount; i++)
            {
                transform.GetChild(i).gameObject.SetActive(i == value);
            }
        }
    }

    /// <summary>
    /// The object's place among its siblings.
    /// </summary>
    public static int GetIndexInParent(GameObject go)
    {
        return go.transform.GetSiblingIndex();
    }
}
