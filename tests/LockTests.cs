/*
 * Tests the video locks that cover a character, a scene or a tool until a granted rewarded ad or a
 * bought pack opens them. Each test builds a lock with MakeLock, steps the host so the lock's
 * start-up runs, opens the mini-store by tapping the lock (a scene lock opens it unasked), then
 * presses one of the store's buttons through TapMini. A lock that opens destroys its own object,
 * which the tests detect with Unity's overloaded == null. PluginManager rewards an ad only after
 * GrantNextReward, and StoreBilling.Approve lets the purchase of the named product go through.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LockTests : GameTest
{
    /// <summary>A lock as the scene has it: its image over the item, and the "Item" child.</summary>
    static T MakeLock<T>(string lockID) where T : VideoLock
    {
        GameObject go = new GameObject("Lock");
        go.AddComponent<Image>();
        GameObject item = new GameObject("Item");
        item.AddComponent<Image>();
        item.transform.SetParent(go.transform);
        // The lock is added last, after its Image and the "Item" child exist. Awake runs inside
        // AddComponent, so lockID, set afterwards, is only seen from Start on. That is why every
        // test steps the host before it taps.
        T lk = go.AddComponent<T>();
        lk.lockID = lockID;
        return lk;
    }

    static MiniStorePanel MiniStore()
    {
        // Running 1.5 seconds lets the mini-store open and finish showing before it is looked up.
        // FindObjectOfType returns null when no store is open.
        Host.Run(1.5f);
        return Object.FindObjectOfType<MiniStorePanel>();
    }

    static void TapMini(MiniStorePanel mini, string button)
    {
        // The button path is relative to the store's root, and another 1.5 seconds lets the press
        // take effect.
        Tap(mini.transform.Find("MiniStoreBG/" + button).gameObject);
        Host.Run(1.5f);
    }

    [Fact]
    public void ALockedCharacterOpensTheMiniStoreAndOnlyAGrantedAdUnlocksIt()
    {
        Button head = new GameObject("CharacterHead_1").AddComponent<Button>();
        head.interactable = false;
        CharacterVideoLock lk = MakeLock<CharacterVideoLock>("1");
        lk.LockButton = head;
        Host.Step();

        // The first round has no reward granted. The ad is asked for once, but the lock stays and
        // the head button stays non-interactable.
        Tap(lk.gameObject);
        TapMini(MiniStore(), "GetItForFreeBtn");
        Host.Run(3f);
        Assert.True(lk != null);
        Assert.False(head.interactable);
        Assert.Equal(1, PluginManager.Instance.AdsAsked);

        // With the next reward granted, the same taps destroy the lock and hand the head back its
        // interactable state. The unlock is saved under "CharacterVideoLock" plus the lockID, here
        // "CharacterVideoLock1".
        PluginManager.Instance.GrantNextReward();
        Tap(lk.gameObject);
        TapMini(MiniStore(), "GetItForFreeBtn");
        Host.Run(3f);
        Assert.True(lk == null);
        Assert.True(head.interactable);
        Assert.True(PlayerPrefs.HasKey("CharacterVideoLock1"));
    }

    [Fact]
    public void BuyingTheCharacterPackInTheMiniStoreOpensTheLock()
    {
        CharacterVideoLock lk = MakeLock<CharacterVideoLock>("2");
        Host.Step();
        Tap(lk.gameObject);
        MiniStorePanel mini = MiniStore();

        // The purchase is approved before MiniChangeBtn is pressed, so the store buys the
        // character pack, the lock goes and LockManager reports the characters unlocked.
        StoreBilling.Approve(IapManager.CharacterPackID);
        TapMini(mini, "MiniChangeBtn");
        Assert.True(lk == null);
        Assert.True(LockManager.IsCharacterUnlock());
    }

    [Fact]
    public void ALockedSceneOffersTheLevelsByItselfAndOpensWhenTheyAreBought()
    {
        int opened = 0;
        SceneVideoLock lk = MakeLock<SceneVideoLock>("Scene");
        lk.onUnlock.AddListener(() => opened++);
        Host.Step();
        MiniStorePanel mini = null;
        // A scene lock needs no tap. RunUntil polls for up to 4 seconds, and the predicate stores
        // the found store in mini as it tests it.
        Assert.True(Host.RunUntil(() => (mini = Object.FindObjectOfType<MiniStorePanel>()) != null, 4f));
        Host.Run(1.5f);

        // The first press comes with no approved purchase and must leave the lock. Only after
        // AllLevelsID is approved does the second press open it, firing onUnlock exactly once and
        // setting the lock state to 1.
        TapMini(mini, "MiniChangeBtn");
        Assert.True(lk != null);
        StoreBilling.Approve(IapManager.AllLevelsID);
        TapMini(mini, "MiniChangeBtn");
        Assert.True(lk == null);
        Assert.Equal(1, opened);
        Assert.Equal(1, LockManager.GetLockState());
    }

    [Fact]
    public void ALockedToolTakesItsButtonOverUntilAGrantedAdOpensIt()
    {
        GameObject tool = new GameObject("ToolBtn");
        Button toolBtn = tool.AddComponent<Button>();
        int used = 0;
        toolBtn.onClick.AddListener(() => used++);
        ToolVideoLock lk = MakeLock<ToolVideoLock>("Tool");
        lk.mainTool_Btn = tool.AddComponent<UIBehaivour>();
        Host.Step();

        // While locked, a tap on the tool's own button opens the mini-store instead of reaching
        // its onClick, so used stays 0. Without a granted reward the free button only raises the
        // connection alert.
        Tap(tool);
        TapMini(MiniStore(), "GetItForFreeBtn");
        Assert.Equal("Please connect to Internet and try again!", PluginManager.Instance.internalSDk.lastAlert);
        Tap(tool);
        MiniStorePanel mini = MiniStore();
        Assert.NotNull(mini);
        Assert.Equal(0, used);

        // Once a reward is granted the lock goes away, and the next tap reaches the button's own
        // listener exactly once.
        PluginManager.Instance.GrantNextReward();
        TapMini(mini, "GetItForFreeBtn");
        Host.Run(3f);
        Assert.True(lk == null);
        Tap(tool);
        Assert.Equal(1, used);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void AToolSceneOrCharacterLockOpensTheMiniStoreOnItsPacksPictureAndPrice(int type)
    {
        // The pictures that the mini-store swaps in, preloaded as the scene holds them.
        PreloadingData table = new GameObject("PreloadingData").AddComponent<PreloadingData>();
        // With AutoStartPreload off, the table holds only the three sprites added here. Their
        // order is what lets _object[type] stand for the expected picture: 0 tools, 1 levels, 2
        // characters.
        table.AutoStartPreload = false;
        foreach (string name in new[] { "MiniTools", "MiniLevels", "MiniCharacters" })
        {
            Sprite picture = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            picture.name = name;
            table._objectName.Add(name);
            table._object.Add(picture);
        }
        if (type == 0)
        {
            GameObject tool = new GameObject("ToolBtn", typeof(Button));
            MakeLock<ToolVideoLock>("Tool").mainTool_Btn = tool.AddComponent<UIBehaivour>();
            Host.Step();
            Tap(tool);
        }
        else if (type == 1) MakeLock<SceneVideoLock>("Scene");
        else
        {
            CharacterVideoLock lk = MakeLock<CharacterVideoLock>("1");
            Host.Step();
            Tap(lk.gameObject);
        }
        MiniStorePanel mini = null;
        Assert.True(Host.RunUntil(() => (mini = Object.FindObjectOfType<MiniStorePanel>()) != null, 4f));
        Host.Run(0.5f);

        Transform pack = mini.transform.Find("MiniStoreBG/MiniChangeBtn");
        Assert.Same(table._object[type], pack.GetComponent<Image>().sprite);
        // Exactly one Price_i child is active, the one matching the lock type. For example, type 1
        // gives {false, true, false}.
        Assert.Equal(new[] { type == 0, type == 1, type == 2 }, new[] { 0, 1, 2 }.Select(i => pack.Find("Price_" + i).gameObject.activeSelf));
        // No line in the host log may start with "Exception".
        Assert.DoesNotContain(Host.log, line => line.StartsWith("Exception"));
    }

    [Theory]
    [InlineData(23, true)]
    [InlineData(25, false)]
    public void AnAdUnlockLastsTwentyFourHoursFromItsSavedTime(int hoursAgo, bool open)
    {
        // The saved value is DateTime ticks written as a string. At 23 hours ago the unlock is
        // still inside its 24 hours and the lock removes itself (open is true). At 25 hours it has
        // run out and the lock stays.
        PlayerPrefs.SetString("CharacterVideoLock7", DateTime.Now.AddHours(-hoursAgo).Ticks.ToString());
        CharacterVideoLock lk = MakeLock<CharacterVideoLock>("7");
        Host.Run(0.5f);
        Assert.Equal(open, lk == null);
    }
}
