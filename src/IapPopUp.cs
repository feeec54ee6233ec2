/*
 * Shows the in-app purchase popup. It greys out items already owned, starts store purchases or a
 * restore through PluginManager, and applies unlocks when PluginManager reports success. A reward
 * video can also unlock an item, after which the callback from SetVideoUnlockCallback runs once
 * the popup closes. Store listeners are added in OnStart and removed in OnDestroy. Each button
 * handler first checks enabled, then, outside the editor, checks ownership and network before
 * asking the store; owning the full version counts as owning all content and no ads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Bone2D;
using UnityEngine.Events;
using DG.Tweening;

public class IapPopUp : BasePopUp {
    /// <summary>
    /// Points at the most recently awakened popup.
    /// </summary>
    public static IapPopUp Instance;
    /// <summary>
    /// Any shop type other than All makes a successful full-version or all-content unlock close the
    /// popup; All keeps it open so the greyed buttons can be seen.
    /// </summary>
    public enum IapShopType
    {
        All,
        Full_Level,
        Full_Decora,
    }
    public IapShopType shopType;
    public Button btnFullVersion;
    public Button btnAllLevel;
    public Button btnAllContent;
    public Button btnNoAds;
    public Button btnRestore;
    public Button btnVideo;
    public Image bg;
    public Image bottomImg;
    public Image centerImg;
    public Image topImg;
    public Image miniMainShop;
    public Image miniLvAndDecoa;
    public Image miniPartTitle;
    string m_Alert;
    string m_videoId;
    /// <summary>
    /// Set by SetVideoUnlockCallback; it runs once after a completed reward video has closed the
    /// popup and is then cleared.
    /// </summary>
    Action callBack;

    private void Awake()
    {
        Instance = this;
    }
    protected override void OnStart()
    {
        base.OnStart();
        AddIapListener();
        InitBtns();
    }
    void InitBtns()
    {
        // Buttons are only ever greyed here, never restored, so running this again after an unlock
        // just adds the newly owned items.
        bool unlockFullVer = UnlockManager.instance.GetUnlockFullVersion();
        if (unlockFullVer)
        {
            // The button is disabled, the DOTween animations on its transform are stopped, and any
            // Armature child is tinted grey.
            btnFullVersion.enabled = unlockFullVer == false;
            btnFullVersion.GetComponent<Image>().color = Color.gray;
            btnFullVersion.transform.DOKill();
            Armature sk = btnFullVersion.GetComponentInChildren<Armature>();
            if (sk)
            {
                sk.color = Color.gray;
            }
        }
        // The full version covers everything, so it also disables the all-content and no-ads
        // buttons.
        if (unlockFullVer || UnlockManager.instance.GetUnlockAllContent())
        {
            btnAllContent.enabled = false;
            btnAllContent.GetComponent<Image>().color = Color.gray;
            Armature sk = btnAllContent.GetComponentInChildren<Armature>();
            if (sk)
            {
                sk.color = Color.gray;
            }
        }
        if (unlockFullVer || PluginManager.Instance.IsAdRemovedByIAP)
        {
            btnNoAds.enabled = false;
            btnNoAds.GetComponent<Image>().color = Color.gray;
            Armature sk = btnNoAds.GetComponentInChildren<Armature>();
            if (sk)
            {
                sk.color = Color.gray;
            }
        }
    }

    public void OnClickGetFullVersion()
    {
        if (!enabled)
            return;
        // In the editor the store is skipped and the unlock is applied at once.
        if (Application.isEditor)
        {
            UnlockedFullVersion();
            return;
        }
        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            // popup: already purchased
            PluginManager.Instance.internalSDk.popAlertDialog("You've already purchased all items.");
            return;
        }
        // Purchases are requested as non-consumable. The result arrives later through
        // OnPurchaseSuccess or the failure events, not from this call.
        if (PluginManager.netAvailable)
        {
            // iap: pay for full version
            PluginManager.Instance.iapPlugin.PurchaseById(UnlockManager.full_version, SkuType.NonConsumable);
        }
        else
        {
            // popup: Network is unavailable
            PluginManager.Instance.internalSDk.popAlertDialog("Network is NOT available.");
        }
    }

    public void OnClickGetAllContent()
    {
        if (!enabled)
            return;
        if (Application.isEditor)
        {
            UnlockAllContent();
            return;
        }
        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            // popup: already purchased
            PluginManager.Instance.internalSDk.popAlertDialog("You've already purchased all items.");
            return;
        }
        // This check comes after the full-version check, so a full-version owner gets the
        // all-items message instead.
        if (UnlockManager.instance.GetUnlockAllContent())
        {
            // popup: already purchased
            PluginManager.Instance.internalSDk.popAlertDialog("You've already purchased this item.");
            return;
        }
        if (PluginManager.netAvailable)
        {
            // iap: pay for all content
            PluginManager.Instance.iapPlugin.PurchaseById(UnlockManager.all_content, SkuType.NonConsumable);
        }
        else
        {
            // popup: Network is unavailable
            PluginManager.Instance.internalSDk.popAlertDialog("Network is NOT available.");
        }
    }

    public void OnClickGetAllLevel()
    {

    }

    public void OnClickGetNoAds()
    {
        if (!enabled)
            return;
        if (Application.isEditor)
        {
            UnlockNoAds();
            return;
        }
        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            // popup: already purchased
            PluginManager.Instance.internalSDk.popAlertDialog("You've already purchased all items.");
            return;
        }
        if (PluginManager.Instance.IsAdRemovedByIAP)
        {
            // popup: already purchased
            PluginManager.Instance.internalSDk.popAlertDialog("You've already purchased this item.");
            return;
        }
        if (PluginManager.netAvailable)
        {
            // iap: pay for ad removal
            PluginManager.Instance.iapPlugin.PurchaseById(UnlockManager.no_ads, SkuType.NonConsumable);
        }
        else
        {
            // popup: Network is unavailable
            PluginManager.Instance.internalSDk.popAlertDialog("Network is NOT available.");
        }
    }

    /// <summary>
    /// There is no editor shortcut here; restored ids come back through OnRestoreQuerySuccess.
    /// </summary>
    public void OnClickRestore()
    {
        if (!enabled)
            return;
        if (UnlockManager.instance.GetUnlockFullVersion())
        {
            // popup: already purchased
            PluginManager.Instance.internalSDk.popAlertDialog("You've already purchased all items.");
            return;
        }
        if (PluginManager.netAvailable)
        {
            // iap: restore
            PluginManager.Instance.iapPlugin.RestoreAllPurchases();
        }
        else
        {
            // popup: Network is unavailable
            PluginManager.Instance.internalSDk.popAlertDialog("Network is NOT available.");
        }
    }

    public void SetVideoUnlockCallback(string id , Action callBack)
    {
        this.callBack = callBack;
        m_videoId = id;
    }

    public void OnClickVideo()
    {
        if (!enabled)
            return;
        // Both handlers are added on each click and are both removed in RemoveAllVideoListeners
        // once a reward arrives or a reward video is reported removed.
        PluginManager.Instance.OnAdsRewardHandler += OnAdsRewardHandler;
        PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemovedHandler;
        PluginManager.Instance.adsPlugin.ShowRewardVideo(m_videoId);
    }

    void OnAdsRewardHandler(string itemName, int amount, bool completed)
    {
        RemoveAllVideoListeners();
        // A video that is not completed removes the listeners but unlocks nothing.
        if (completed)
        {
            OnUnlocked();
        }
    }
    void OnAdsRemovedHandler(AdType adType)
    {
        if (adType == AdType.RewardVideo)
        {
            RemoveAllVideoListeners();
        }
    }
    void RemoveAllVideoListeners()
    {
        PluginManager.Instance.OnAdsRewardHandler -= OnAdsRewardHandler;
        PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
    }
    void OnUnlocked()
    {
        // The video callback is attached to onCloseEvent, so it runs from the close path rather
        // than here.
        onCloseEvent.AddListener(OnUnlockedVideoCallBack);
        Close();
    }
    void OnUnlockedVideoCallBack()
    {
        // Destroy takes effect at the end of the frame, so the callback below still runs. Clearing
        // callBack afterwards stops it from firing twice.
        Destroy(gameObject);
        if (callBack != null)
        {
            callBack();
        }
        callBack = null;
    }
    #region store
    public void OnClickStore()
    {
        if (!enabled)
            return;
        // After closing, this popup is destroyed and a new one is opened through BasePopUp.Show
        // with the name IapPopUp.
        onCloseEvent.AddListener(() =>
        {
            Destroy(gameObject);
            BasePopUp.Show<IapPopUp>("IapPopUp", null);
        });
        Close();
    }
#endregion
    void AddIapListener()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent += OnPurchaseSuccess;
        PluginManager.Instance.OnPurchaseFailedEvent += OnPurchaseFailed;
        PluginManager.Instance.OnRestoreFailedEvent += OnRestoreFailed;
        PluginManager.Instance.OnRestoreQuerySuccessEvent += OnRestoreQuerySuccess;
        PluginManager.Instance.OnPurchaseCancelledEvent += OnPurchaseCancelled;
        PluginManager.Instance.OnStartIapEvent += OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent += OnProductRequestEnd;
        PluginManager.Instance.OnProductsNotReadyEvent += OnProductsNotReady;
    }
    void RemoveIapListener()
    {
        PluginManager.Instance.OnPurchaseSuccessEvent -= OnPurchaseSuccess;
        PluginManager.Instance.OnPurchaseFailedEvent -= OnPurchaseFailed;
        PluginManager.Instance.OnRestoreFailedEvent -= OnRestoreFailed;
        PluginManager.Instance.OnRestoreQuerySuccessEvent -= OnRestoreQuerySuccess;
        PluginManager.Instance.OnPurchaseCancelledEvent -= OnPurchaseCancelled;
        PluginManager.Instance.OnStartIapEvent -= OnProductRequestBegin;
        PluginManager.Instance.OnEndIapEvent -= OnProductRequestEnd;
        PluginManager.Instance.OnProductsNotReadyEvent -= OnProductsNotReady;
    }
    /// <summary>
    /// Ids that match none of the three known products are ignored.
    /// </summary>
    void OnPurchaseSuccess(string iapId)
    {
        if (iapId.Equals(UnlockManager.full_version))
        {
            UnlockedFullVersion();
        }
        else if (iapId.Equals(UnlockManager.all_content))
        {
            UnlockAllContent();
        }
        else if (iapId.Equals(UnlockManager.no_ads))
        {
            UnlockNoAds();
        }
    }
    void OnPurchaseFailed(string iapId)
    {

    }
    void OnPurchaseCancelled(string iapId)
    {

    }
    void OnRestoreFailed(string iapId)
    {

    }
    void OnRestoreQuerySuccess(string[] iapIds)
    {
        if (iapIds != null && iapIds.Length > 0)
        {
            for (int i = 0; i < iapIds.Length; i++)
            {
                string id = iapIds[i];
                // The full version already covers the other items, so the loop stops on it; any
                // other id is applied as it is reached.
                if (id.Equals(UnlockManager.full_version))
                {
                    UnlockedFullVersion();
                    break;
                }
                else if (id.Equals(UnlockManager.all_content))
                {
                    UnlockAllContent();
                }
                else if (id.Equals(UnlockManager.no_ads))
                {
                    UnlockNoAds();
                }
            }
        }
    }
    void OnProductRequestBegin()
    {
        // A blocking layer is shown while a store request is in progress and removed when the
        // request ends.
        BlockLayer.Show("BlockLayer");
    }
    void OnProductRequestEnd()
    {
        BlockLayer.Remove(0.5f);
    }
    void OnProductsNotReady()
    {

    }
    void UnlockedFullVersion()
    {
        // The guard saves the unlock and raises the unlock events only once, even if both a
        // purchase and a restore report it; the buttons are refreshed either way.
        if (!UnlockManager.instance.GetUnlockFullVersion())
        {
            UnlockManager.instance.SaveUnlockFullVersion();
            // The full version also removes ads.
            PluginManager.Instance.IsAdRemovedByIAP = true;
            Messenger.DispatchEvent("event_unlock_content");
            Messenger.DispatchEvent("event_unlock_level");
        }
        InitBtns();
        if (shopType != IapShopType.All)
            Close();
    }

    void UnlockAllContent()
    {
        if (!UnlockManager.instance.GetUnlockAllContent())
        {
            UnlockManager.instance.SaveUnlockAllContent();
            Messenger.DispatchEvent("event_unlock_content");
        }
        InitBtns();
        if (shopType != IapShopType.All)
            Close();
    }
    void UnlockNoAds()
    {
        // No-ads only sets the ad flag and never closes the popup, whatever the shopType.
        PluginManager.Instance.IsAdRemovedByIAP = true;
        InitBtns();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Listeners are removed here so that PluginManager stops calling into a destroyed popup.
        RemoveIapListener();
        RemoveAllVideoListeners();
    }
}
