using UnityEngine;

/// <summary>
/// The reward shown after a finished level. It offers the first present under presents that has
/// not been taken yet; tapping it takes it (kept in PlayerPrefs) and the pop-up closes to the map.
/// </summary>
public class PresentPopupController : BasePopUp
{
    /// <summary>
    /// One child per present, in the order they are given.
    /// </summary>
    public Transform presents;

    const string PresentCountKey = "PresentCount";
    const string PresentGotKey = "PresentGot_";

    /// <summary>
    /// Sibling index of the present on offer; -1 when every present is taken.
    /// </summary>
    int m_OfferedIndex = -1;

    /// <summary>
    /// True once every present has been taken. The number of presents is stored when the pop-up
    /// first shows, so before that it is false.
    /// </summary>
    public static bool AllPresentGot
    {
        get
        {
            int count = PlayerPrefs.GetInt(PresentCountKey, 0);
            if (count == 0)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                if (!IsPresentGot(i))
                {
                    return false;
                }
            }
            return true;
        }
    }

    static bool IsPresentGot(int index)
    {
        return PlayerPrefs.GetInt(PresentGotKey + index, 0) == 1;
    }

    protected override void OnStart()
    {
        base.OnStart();
        PlayerPrefs.SetInt(PresentCountKey, presents.childCount);
        PlayerPrefs.Save();

        // Only the present on offer is shown.
        m_OfferedIndex = -1;
        for (int i = 0; i < presents.childCount; i++)
        {
            bool offered = m_OfferedIndex < 0 && !IsPresentGot(i);
            if (offered)
            {
                m_OfferedIndex = i;
            }
            presents.GetChild(i).gameObject.SetActive(offered);
        }
    }

    /// <summary>
    /// The present's button: takes the present on offer and closes to the map.
    /// </summary>
    public void OnPresentClick()
    {
        if (!enabled)
            return;
        if (m_OfferedIndex >= 0)
        {
            PlayerPrefs.SetInt(PresentGotKey + m_OfferedIndex, 1);
            PlayerPrefs.Save();
            AudioManager.Instance.PlaySoundEffect("UI/shiny");
        }
        Close();
    }

    protected override void OnClose()
    {
        base.OnClose();
        Loading.Create("MapPage");
    }
}
