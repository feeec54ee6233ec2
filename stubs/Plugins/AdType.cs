// Stand-in for the ads SDK's ad kind enum, as reported through PluginManager's ad events.

/// <summary>
/// Kind of ad an ads SDK event is about.
/// </summary>
public enum AdType
{
    AderBanner,
    Interstitial,
    RewardVideo
}
