using System;
using UnityEngine;

/// <summary>
/// Bridge between the game and the native SDKs: ads (adsPlugin), in-app billing (iapPlugin) and
/// native dialogs (internalSDk). The SDKs report back through the Notify methods, which raise the
/// events below on the main thread, synchronously.
/// </summary>
public class PluginManager
{
    const string AdRemovedKey = "ad_removed_by_iap";

    static PluginManager m_instance;
    public static PluginManager Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new PluginManager();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Whether the device has a network connection (the store needs one).
    /// </summary>
    public static bool netAvailable
    {
        get { return Application.internetReachability != NetworkReachability.NotReachable; }
    }

    public AdsPlugin adsPlugin { get; private set; }
    public IapPlugin iapPlugin { get; private set; }
    public InternalSDK internalSDk { get; private set; }

    // Ads: an ad of a type was shown / taken down; a reward video reports (itemName, amount, completed).
    public event Action<AdType> OnAdsShowHandler;
    public event Action<AdType> OnAdsRemoveHandler;
    public event Action<string, int, bool> OnAdsRewardHandler;

    // Billing: each request is framed by OnStartIapEvent and OnEndIapEvent.
    public event Action<string> OnPurchaseSuccessEvent;
    public event Action<string> OnPurchaseFailedEvent;
    public event Action<string> OnPurchaseCancelledEvent;
    public event Action<string> OnRestoreFailedEvent;
    public event Action<string[]> OnRestoreQuerySuccessEvent;
    public event Action OnStartIapEvent;
    public event Action OnEndIapEvent;
    public event Action OnProductsNotReadyEvent;

    PluginManager()
    {
        adsPlugin = new AdsPlugin();
        iapPlugin = new IapPlugin();
        internalSDk = new InternalSDK();
    }

    /// <summary>
    /// True once ad removal was bought (alone or with the full version); kept across launches.
    /// </summary>
    public bool IsAdRemovedByIAP
    {
        get { return PlayerPrefs.GetInt(AdRemovedKey, 0) == 1; }
        set
        {
            PlayerPrefs.SetInt(AdRemovedKey, value ? 1 : 0);
            PlayerPrefs.Save();
        }
    }

    // Callbacks from the SDKs. Internal: only the SDK side reports ads and purchases.

    internal void NotifyAdShow(AdType type)
    {
        if (OnAdsShowHandler != null)
        {
            OnAdsShowHandler(type);
        }
    }

    internal void NotifyAdRemove(AdType type)
    {
        if (OnAdsRemoveHandler != null)
        {
            OnAdsRemoveHandler(type);
        }
    }

    internal void NotifyAdReward(string itemName, int amount, bool completed)
    {
        if (OnAdsRewardHandler != null)
        {
            OnAdsRewardHandler(itemName, amount, completed);
        }
    }

    internal void NotifyStartIap()
    {
        if (OnStartIapEvent != null)
        {
            OnStartIapEvent();
        }
    }

    internal void NotifyEndIap()
    {
        if (OnEndIapEvent != null)
        {
            OnEndIapEvent();
        }
    }

    internal void NotifyPurchaseSuccess(string productId)
    {
        if (OnPurchaseSuccessEvent != null)
        {
            OnPurchaseSuccessEvent(productId);
        }
    }

    internal void NotifyPurchaseFailed(string productId)
    {
        if (OnPurchaseFailedEvent != null)
        {
            OnPurchaseFailedEvent(productId);
        }
    }

    internal void NotifyRestoreQuerySuccess(string[] productIds)
    {
        if (OnRestoreQuerySuccessEvent != null)
        {
            OnRestoreQuerySuccessEvent(productIds);
        }
    }
}
