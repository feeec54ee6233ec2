// Stand-in for the in-app billing SDK behind PluginManager.iapPlugin (headless: no store; every
// product is unpaid unless a test marks it owned with IapPlugin.MarkOwned).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Billing SDK. Each request is raised through PluginManager synchronously: start, the answer,
/// end. A purchase fails and a restore finds nothing, except for products a test marked owned.
/// </summary>
public class IapPlugin
{
    static readonly List<string> m_owned = new List<string>();

    static IapPlugin()
    {
        Headless.OnReset += () => m_owned.Clear();
    }

    /// <summary>
    /// Test-only: records productId as paid in the store, so a later purchase of it succeeds and a
    /// restore reports it. Nothing in the game calls this; Headless.Reset forgets it.
    /// </summary>
    public static void MarkOwned(string productId)
    {
        if (!string.IsNullOrEmpty(productId) && !m_owned.Contains(productId))
        {
            m_owned.Add(productId);
        }
    }

    public void PurchaseById(string productId, SkuType type)
    {
        PluginManager plugin = PluginManager.Instance;
        plugin.NotifyStartIap();
        if (productId != null && m_owned.Contains(productId))
        {
            Debug.Log("[iap] purchase " + productId + ": paid");
            plugin.NotifyPurchaseSuccess(productId);
        }
        else
        {
            Debug.Log("[iap] purchase " + productId + ": not paid");
            plugin.NotifyPurchaseFailed(productId);
        }
        plugin.NotifyEndIap();
    }

    public void RestoreAllPurchases()
    {
        PluginManager plugin = PluginManager.Instance;
        plugin.NotifyStartIap();
        string[] owned = m_owned.ToArray();
        Debug.Log("[iap] restore: " + (owned.Length > 0 ? string.Join(", ", owned) : "nothing"));
        plugin.NotifyRestoreQuerySuccess(owned);
        plugin.NotifyEndIap();
    }
}
