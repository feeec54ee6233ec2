using UnityEngine;

/// <summary>
/// What the player has unlocked, kept in PlayerPrefs so it survives relaunches: the purchased
/// full version and all-content pack, the unlocked role (level) index, the number of completed
/// levels and whether the rating prompt was used. Purchases are saved only by the shop, after the
/// store has reported them.
/// </summary>
public class UnlockManager
{
    // Store product ids.
    public const string full_version = "full_version";
    public const string all_content = "all_content";
    public const string no_ads = "no_ads";

    const string FullVersionKey = "unlock_full_version";
    const string AllContentKey = "unlock_all_content";
    const string RoleIndexKey = "unlock_role_index";
    const string LvCompleteCountKey = "lv_complete_count";
    const string RateUsedKey = "rate_used";

    /// <summary>
    /// Role index at first launch: levels 1 to 4 are open. The map loads Level1 to Level3 from its
    /// buttons and Level4 from the slime choice with no lock check, so they are free; only the
    /// Level5 and Level6 pages ask ShowSceneLock and find themselves locked. Finishing level N
    /// raises the index to N + 1 (GamePageManager.ShowLevelComplete), which opens level N + 1.
    /// </summary>
    const int FirstLaunchRoleIndex = 4;

    static UnlockManager m_instance;
    public static UnlockManager instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new UnlockManager();
            }
            return m_instance;
        }
    }

    public bool GetUnlockFullVersion()
    {
        return GetFlag(FullVersionKey);
    }

    public void SaveUnlockFullVersion()
    {
        SetFlag(FullVersionKey);
    }

    public bool GetUnlockAllContent()
    {
        return GetFlag(AllContentKey);
    }

    public void SaveUnlockAllContent()
    {
        SetFlag(AllContentKey);
    }

    /// <summary>
    /// True for "LevelN" when the full version or all content is owned, or when N is not above
    /// the unlocked role index. An id that is not "Level" plus a number stays locked.
    /// </summary>
    public bool GetMapRoleUnlockStatus(string roleId)
    {
        if (GetUnlockFullVersion() || GetUnlockAllContent())
        {
            return true;
        }
        const string prefix = "Level";
        int level;
        if (roleId == null || !roleId.StartsWith(prefix) || !int.TryParse(roleId.Substring(prefix.Length), out level))
        {
            return false;
        }
        return level <= GetUnlockRoleIndex();
    }

    public int GetUnlockRoleIndex()
    {
        return PlayerPrefs.GetInt(RoleIndexKey, FirstLaunchRoleIndex);
    }

    public void SetUnlockRoleIndex(int index)
    {
        PlayerPrefs.SetInt(RoleIndexKey, index);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Counts one more completed level.
    /// </summary>
    public void SaveLvCompleteCount()
    {
        PlayerPrefs.SetInt(LvCompleteCountKey, GetLvCompleteCount() + 1);
        PlayerPrefs.Save();
    }

    public int GetLvCompleteCount()
    {
        return PlayerPrefs.GetInt(LvCompleteCountKey, 0);
    }

    public bool GetRateused()
    {
        return GetFlag(RateUsedKey);
    }

    /// <summary>
    /// Marks the rating prompt as used, so the map stops offering it.
    /// </summary>
    public void SaveRateused()
    {
        SetFlag(RateUsedKey);
    }

    bool GetFlag(string key)
    {
        return PlayerPrefs.GetInt(key, 0) == 1;
    }

    void SetFlag(string key)
    {
        PlayerPrefs.SetInt(key, 1);
        PlayerPrefs.Save();
    }
}
