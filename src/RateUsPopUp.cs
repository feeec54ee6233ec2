using UnityEngine;

/// <summary>
/// Rating prompt shown on the map. Rating sets the rate-used flag, so the prompt never comes
/// back, and opens the store page; "later" only closes it.
/// </summary>
public class RateUsPopUp : BasePopUp
{
    /// <summary>
    /// Store page opened by the rate button (a placeholder).
    /// </summary>
    public string storeUrl = "https://example.com/store/slime";

    /// <summary>
    /// The rate button.
    /// </summary>
    public void OnClickRate()
    {
        if (!enabled)
            return;
        AudioManager.Instance.PlaySoundEffect("UI/button_common", 1);
        UnlockManager.instance.SaveRateused();
        Application.OpenURL(storeUrl);
        Close();
    }

    /// <summary>
    /// The later button.
    /// </summary>
    public void OnClickLater()
    {
        if (!enabled)
            return;
        AudioManager.Instance.PlaySoundEffect("UI/button_common", 1);
        Close();
    }
}
