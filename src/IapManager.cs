using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// In-app purchase: each store product goes to the billing, and only a paid purchase saves its
/// bought flag with LockManager and calls back. Restore saves again the flag of every product the
/// account owns. A flag that holds No Ads removes the ads.
/// </summary>
public static class IapManager
{
    #region 商品
    public const string AllLevelsID = "all_levels";
    public const string CharacterPackID = "character_pack";
    public const string FullVersionID = "full_version";
    public const string AllToolsID = "all_tools";
    public const string NoAdsID = "no_ads";

    /// <summary>
    /// The bought flag of each product
    /// </summary>
    private static readonly Dictionary<string, StorePanelState> products = new Dictionary<string, StorePanelState>
    {
        { AllLevelsID, StorePanelState.Level },
        { CharacterPackID, StorePanelState.Character },
        { FullVersionID, StorePanelState.Full },
        { AllToolsID, StorePanelState.Tool },
        { NoAdsID, StorePanelState.NoAds },
    };
    #endregion

    #region 连接
    public static void OpenIap()
    {
        StoreBilling.Open();
    }

    public static void CloseIap()
    {
        StoreBilling.Close();
    }
    #endregion

    #region 购买
    public static void PurchaseAllLevels(UnityAction onSuccess)
    {
        Purchase(AllLevelsID, onSuccess);
    }

    public static void PurchaseCharacterPack(UnityAction onSuccess)
    {
        Purchase(CharacterPackID, onSuccess);
    }

    public static void PurchaseFullVersion(UnityAction onSuccess)
    {
        Purchase(FullVersionID, onSuccess);
    }

    public static void PurchaseAllTools(UnityAction onSuccess)
    {
        Purchase(AllToolsID, onSuccess);
    }

    public static void PurchaseNoAds(UnityAction onSuccess)
    {
        Purchase(NoAdsID, onSuccess);
    }

    /// <summary>
    /// 恢复购买: the callback runs once the owned products are saved again.
    /// </summary>
    public static void PurchaseReStore(UnityAction onRestored)
    {
        StoreBilling.Restore(Save);
        if (onRestored != null)
        {
            onRestored();
        }
    }

    /// <summary>
    /// Saves the product's bought flag; once the flags hold No Ads, the ad SDK is told that ads are
    /// removed.
    /// </summary>
    private static void Save(string productId)
    {
        LockManager.SaveLockState(products[productId]);
        if (LockManager.IsNoAdsUnlock())
        {
            PluginManager.Instance.IsAdRemovedByIAP = true;
        }
    }

    private static void Purchase(string productId, UnityAction onSuccess)
    {
        StoreBilling.Purchase(productId, paid =>
        {
            if (!paid)
            {
                return;
            }
            Save(productId);
            if (onSuccess != null)
            {
                onSuccess();
            }
        });
    }
    #endregion
}
