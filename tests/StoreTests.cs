/*
 * Runs the store and mini store panels through the stepped host, and checks purchases, restores
 * and closing against the lock state that LockManager saves. Each product sets one bit, as the
 * cases show: AllLevels 1, CharacterPack 2, AllTools 4 and NoAds 8, while FullVersion saves 13,
 * that is 1 + 4 + 8. A tap buys a product only after StoreBilling.Approve has been called for it.
 * Panels are opened with OpenPanel and given 1.5 seconds to finish appearing before they are
 * tapped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// The tint a bought button's PBG image takes, RGB 170/255 each; buttons not bought stay white.
    /// </summary>
    static readonly Color Grey = new Color(170f / 255f, 170f / 255f, 170f / 255f);

    static void Click(Component panel, string path)
    {
        Tap(panel.transform.Find(path).gameObject);
    }

    static StorePanel OpenStore()
    {
        // The 1.5-second run lets the panel finish opening, so its buttons are ready to take taps.
        StorePanel store = PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);
        Host.Run(1.5f);
        return store;
    }

    [Theory]
    [InlineData("AllLevelsBtn", IapManager.AllLevelsID, 1)]
    [InlineData("CharacterPackBtn", IapManager.CharacterPackID, 2)]
    [InlineData("FullVersionBtn", IapManager.FullVersionID, 13)]
    [InlineData("AllToolsBtn", IapManager.AllToolsID, 4)]
    [InlineData("NoAdsBtn", IapManager.NoAdsID, 8)]
    public void EachBuyButtonSavesItsFlagOnlyWhenPaidAndThenCloses(string button, string product, int flag)
    {
        StorePanel store = OpenStore();
        Click(store, "StorePanelBG/" + button);
        // An unapproved tap saves nothing and leaves the store open.
        Host.Run(1f);
        Assert.Equal(0, LockManager.GetLockState());
        Assert.True(store != null);

        StoreBilling.Approve(product);
        Click(store, "StorePanelBG/" + button);
        // The flag is saved and the button disabled on the same tap, while the store closes only
        // after the following 1.5 seconds.
        Assert.Equal(flag, LockManager.GetLockState());
        Assert.False(store.transform.Find("StorePanelBG/" + button).GetComponent<Button>().interactable);
        Host.Run(1.5f);
        Assert.True(store == null);
        Assert.False(StoreBilling.IsOpen);
    }

    /// <summary>
    /// 5 = 1 + 4 greys levels and tools; 13 also greys the full version and no-ads; 15 = 1 + 2 + 4
    /// + 8 greys every pack but not the full version, as the saved bits alone decide it.
    /// </summary>
    [Theory]
    [InlineData(5, new[] { "AllLevelsBtn", "AllToolsBtn" })]
    [InlineData(13, new[] { "AllLevelsBtn", "FullVersionBtn", "AllToolsBtn", "NoAdsBtn" })]
    [InlineData(15, new[] { "AllLevelsBtn", "CharacterPackBtn", "AllToolsBtn", "NoAdsBtn" })]
    public void TheStoreGreysExactlyTheBoughtButtons(int state, string[] greyed)
    {
        LockManager.SaveLockState((StorePanelState)state);
        StorePanel store = OpenStore();
        foreach (string name in new[] { "AllLevelsBtn", "CharacterPackBtn", "FullVersionBtn", "AllToolsBtn", "NoAdsBtn" })
        {
            Transform btn = store.transform.Find("StorePanelBG/" + name);
            bool bought = System.Array.IndexOf(greyed, name) >= 0;
            Assert.Equal(!bought, btn.GetComponent<Button>().interactable);
            Assert.Equal(bought ? Grey : Color.white, btn.Find("PBG").GetComponent<Image>().color);
        }
    }

    [Fact]
    public void RestoreSavesAgainWhatTheAccountBoughtAndTheStoreStaysOpenUntilClosed()
    {
        StorePanel store = OpenStore();
        StoreBilling.Approve(IapManager.AllToolsID);
        Click(store, "StorePanelBG/AllToolsBtn");
        Host.Run(1.5f);
        // Clears only the saved state, so the billing side still holds the tools purchase for the
        // restore to find.
        LockManager.ResetLockState();

        store = OpenStore();
        Assert.True(store.transform.Find("StorePanelBG/AllToolsBtn").GetComponent<Button>().interactable);
        Click(store, "StorePanelBG/ReStoreBtn");
        // The restore saves 4 again and greys the button, yet the store stays open until its close
        // button is tapped.
        Assert.Equal(4, LockManager.GetLockState());
        Assert.False(store.transform.Find("StorePanelBG/AllToolsBtn").GetComponent<Button>().interactable);
        Host.Run(1.5f);
        Assert.True(store != null);

        Click(store, "StorePanelBG/StoreCloseBtn");
        Host.Run(1.5f);
        Assert.True(store == null);
    }

    /// <summary>
    /// The type given to OpenPanel decides what MiniChangeBtn sells: 0 tools, 1 levels, 2
    /// characters; MiniFullBtn sells the full version, saving 13.
    /// </summary>
    [Theory]
    [InlineData("MiniFullBtn", 0, IapManager.FullVersionID, 13)]
    [InlineData("MiniChangeBtn", 0, IapManager.AllToolsID, 4)]
    [InlineData("MiniChangeBtn", 1, IapManager.AllLevelsID, 1)]
    [InlineData("MiniChangeBtn", 2, IapManager.CharacterPackID, 2)]
    public void TheMiniStoreSellsTheFullVersionOrItsPack(string button, int type, string product, int flag)
    {
        MiniStorePanel mini = PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, null, type);
        Host.Run(1.5f);
        Click(mini, "MiniStoreBG/" + button);
        Host.Run(1f);
        Assert.Equal(0, LockManager.GetLockState());

        StoreBilling.Approve(product);
        Click(mini, "MiniStoreBG/" + button);
        Host.Run(1f);
        Assert.Equal(flag, LockManager.GetLockState());
        // A paid purchase closes the mini store within a second, unlike the full store, which is
        // given 1.5 seconds in the other tests.
        Assert.True(mini == null);
    }

    [Fact]
    public void TheMiniStoreGoesToTheStoreOrRunsTheFreeOfferOrCloses()
    {
        int free = 0;
        // The action passed to OpenPanel is what GetItForFreeBtn runs; the counter shows how many
        // times it ran.
        MiniStorePanel mini = PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, new UnityAction(() => free++));
        Host.Run(1.5f);
        Click(mini, "MiniStoreBG/MiniGoStoreBtn");
        Host.Run(1.5f);
        Assert.True(mini == null);
        Assert.NotNull(Object.FindObjectOfType<StorePanel>());

        mini = PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, new UnityAction(() => free++));
        Host.Run(1.5f);
        Click(mini, "MiniStoreBG/GetItForFreeBtn");
        Host.Run(1.5f);
        Assert.Equal(1, free);
        Assert.True(mini == null);

        mini = PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0, new UnityAction(() => free++));
        Host.Run(1.5f);
        // Close runs neither the free action nor any purchase, so the counter stays at 1 and the
        // lock state stays 0.
        Click(mini, "MiniStoreBG/MiniCloseBtn");
        Host.Run(1.5f);
        Assert.True(mini == null);
        Assert.Equal(1, free);
        Assert.Equal(0, LockManager.GetLockState());
    }
}
