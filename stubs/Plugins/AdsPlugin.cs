// Stand-in for the ads SDK behind PluginManager.adsPlugin (headless: shows nothing; reports each
// ad as shown and at once taken down, and never reports a reward video as completed unless a test
// says so).
using UnityEngine;

/// <summary>
/// Ads SDK. Each ad is raised through PluginManager synchronously: show, then (for a reward
/// video) the reward, then remove.
/// </summary>
public class AdsPlugin
{
    /// <summary>
    /// Test-only switch: when true, a reward video reports completed = true. False by default and
    /// after Headless.Reset, so no run earns a reward by itself.
    /// </summary>
    public static bool CompleteRewardVideos;

    static AdsPlugin()
    {
        Headless.OnReset += () => CompleteRewardVideos = false;
    }

    /// <summary>
    /// Shows the interstitial ad with this placement id.
    /// </summary>
    public void ShowAd(int id)
    {
        Debug.Log("[ad] " + AdType.Interstitial + " " + id);
        PluginManager.Instance.NotifyAdShow(AdType.Interstitial);
        PluginManager.Instance.NotifyAdRemove(AdType.Interstitial);
    }

    /// <summary>
    /// Plays a reward video for itemName: raises show, the reward (amount 1, completed only when
    /// CompleteRewardVideos is set), then remove.
    /// </summary>
    public void ShowRewardVideo(string itemName)
    {
        bool completed = CompleteRewardVideos;
        Debug.Log("[ad] " + AdType.RewardVideo + " " + itemName + (completed ? " completed" : " not completed"));
        PluginManager.Instance.NotifyAdShow(AdType.RewardVideo);
        PluginManager.Instance.NotifyAdReward(itemName, 1, completed);
        PluginManager.Instance.NotifyAdRemove(AdType.RewardVideo);
    }

    /// <summary>
    /// Test-only: raises a banner ad being shown (true) or taken down (false), as the SDK would.
    /// Nothing in the game calls this.
    /// </summary>
    public static void RaiseBanner(bool shown)
    {
        Debug.Log("[ad] " + AdType.AderBanner + (shown ? " shown" : " removed"));
        if (shown)
        {
            PluginManager.Instance.NotifyAdShow(AdType.AderBanner);
        }
        else
        {
            PluginManager.Instance.NotifyAdRemove(AdType.AderBanner);
        }
    }
}
