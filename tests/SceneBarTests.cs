/*
 * Drives the scene bars, scene ad requests and start animations through a stepped host, and checks
 * the results via the records that ModuleManager, GlobalData and the active scene keep. The
 * helpers build a panel over named child buttons, or a GAAds object of a given scene type, before
 * a frame runs. Each test then taps buttons, sends LvInitMsg or loads a scene, and advances the
 * host by fixed times or until a condition holds. Ad requests are read from
 * ModuleManager.Instance.entered, a list of name/flag pairs; only entries whose flag is true count
 * as a request.
 */
using System.Collections.Generic;
using AdSdk;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SceneBarTests : GameTest
{
    /// <summary>A bar as the scene has it: the panel over its named buttons.</summary>
    static T Bar<T>(params string[] buttons) where T : PanelBase
    {
        GameObject bar = new GameObject(typeof(T).Name);
        foreach (string name in buttons)
        {
            GameObject b = new GameObject(name);
            b.transform.SetParent(bar.transform);
            b.AddComponent<Image>();
            b.AddComponent<Button>();
            b.AddComponent<UIBehaivour>();
        }
        T panel = bar.AddComponent<T>();
        Host.Step();
        return panel;
    }

    /// <summary>
    /// Sets the type only after AddComponent, so any setup that reads the type has to wait for a
    /// later frame.
    /// </summary>
    static GAAds Ads(SceneType type)
    {
        GAAds ads = new GameObject("GAAds").AddComponent<GAAds>();
        ads.type = type;
        return ads;
    }

    static List<KeyValuePair<string, bool>> Entered { get { return ModuleManager.Instance.entered; } }

    [Fact]
    public void AHomeSceneLoadAsksForTheHomeAdAndPlaysTheStartAnimation()
    {
        Animator door = null;
        // The scene's content is built by this callback when HomeScene loads, so the GAAds and the
        // door exist only in the loaded scene.
        SceneManager.sceneContent["HomeScene"] = () =>
        {
            Ads(SceneType.Home);
            door = new GameObject("Door").AddComponent<Animator>();
            door.gameObject.AddComponent<HomeStartAction>();
        };
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel");

        // Waits up to 20 seconds for the loading panel to go away, then one more second so the ad
        // request and the start animation can run.
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadingPanel>() == null, 20f));
        Host.Run(1f);
        // Exactly one entry is expected: the home placement, with its flag true.
        Assert.Equal(new[] { new KeyValuePair<string, bool>("tabtale_home", true) }, Entered);
        Assert.True(door.GetBool("IsOpen"));
    }

    /// <summary>Whether HomeScene, loaded through the loading panel, asks for its ad.</summary>
    static bool TheHomeSceneAsksForItsAd()
    {
        SceneManager.sceneContent["HomeScene"] = () => Ads(SceneType.Home);
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel");
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadingPanel>() == null, 20f));
        // The extra 1.5 seconds lets the ad request land before Entered is read; any entry with a
        // true flag counts as asking.
        Host.Run(1.5f);
        return Entered.Exists(e => e.Value);
    }

    /// <summary>
    /// The third case taps NoAdsBtn without approving the purchase, so the home ad must still be
    /// requested.
    /// </summary>
    [Theory]
    [InlineData("NoAdsBtn", true)]
    [InlineData("FullVersionBtn", true)]
    [InlineData("NoAdsBtn", false)]
    public void APaidNoAdsOrFullVersionRemovesTheHomeAdEvenAfterARestart(string button, bool paid)
    {
        StorePanel store = PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);
        Host.Run(1.5f);
        // Approving before the tap makes the store's purchase succeed; without it the tap leaves
        // the ads in place.
        if (paid) StoreBilling.Approve(button == "FullVersionBtn" ? IapManager.FullVersionID : IapManager.NoAdsID);
        Tap(store.transform.Find("StorePanelBG/" + button).gameObject);
        Host.Run(1.5f);

        Assert.Equal(!paid, TheHomeSceneAsksForItsAd());
        // Boot(true) restarts the game, so the second check shows that the choice survived the
        // restart.
        Boot(true);
        Assert.Equal(!paid, TheHomeSceneAsksForItsAd());
    }

    [Fact]
    public void OtherScenesShowTheirAdOnlyBackFromTheStoreAndNoSceneDoesOnceAdsAreRemoved()
    {
        // The Select scene object has backShowAds set, and the Map one below has mapAds set; each
        // LvInitMsg makes the GAAds present at that time record an entry.
        GAAds select = Ads(SceneType.Select);
        select.backShowAds = true;
        Host.Step();
        CharacterManager.Instance.SendMsg(new LvInitMsg());
        Host.Run(1.5f);
        Object.Destroy(select.gameObject);
        Ads(SceneType.Map).mapAds = true;
        Host.Step();
        CharacterManager.Instance.SendMsg(new LvInitMsg());
        Host.Run(1.5f);
        // A second LvInitMsg in the Map scene records the map entry again, this time with a false
        // flag.
        CharacterManager.Instance.SendMsg(new LvInitMsg());
        Host.Run(1.5f);
        Assert.Equal(new[]
        {
            new KeyValuePair<string, bool>("tabtale_selector", false),
            new KeyValuePair<string, bool>("tabtale_map", true),
            new KeyValuePair<string, bool>("tabtale_map", false),
        }, Entered);

        // Once ads are removed, neither a Home GAAds nor BackShowAds set to 1 adds an entry, so
        // the count stays at 3.
        PluginManager.Instance.IsAdRemovedByIAP = true;
        Ads(SceneType.Home);
        GlobalData.SetInt("BackShowAds", 1);
        Host.Step();
        CharacterManager.Instance.SendMsg(new LvInitMsg());
        Host.Run(1.5f);
        Assert.Equal(3, Entered.Count);
    }

    [Fact]
    public void TheMapBarOpensTheStoreAndGoesHomeThroughTheConfirmDialog()
    {
        MapTopPanel bar = Bar<MapTopPanel>("HomeBtn", "ShopBtn");
        // The store opens at once, with no frame run between the tap and the check.
        Tap(bar.transform.Find("ShopBtn").gameObject);
        Assert.NotNull(Object.FindObjectOfType<StorePanel>());

        Tap(bar.transform.Find("HomeBtn").gameObject);
        // The Home button only opens the confirm dialog, so the active scene is unchanged (still
        // unnamed here) until Yes is tapped.
        Host.Run(1.2f);
        Assert.Equal("", SceneManager.GetActiveScene().name);
        Tap(GameObject.Find("BackHomePanel(Clone)/QuitBG/Quit_YesBtn"));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "HomeScene", 10f));
    }

    [Fact]
    public void TheSelectBarGoesHomeAtOnce()
    {
        SelectSceneBtnPanel bar = Bar<SelectSceneBtnPanel>("HomeBtn", "ShopBtn");
        Tap(bar.transform.Find("HomeBtn").gameObject);
        // With no dialog, one tap is enough to reach HomeScene.
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "HomeScene", 10f));
    }

    [Fact]
    public void PickingACharacterConfirmsThenLoadsTheLevelAndALockedOneOpensTheMiniStore()
    {
        // Six heads (0 to 5) but only five locks (1 to 5), so head 0 has no lock.
        string[] names = { "CharacterHead_0", "CharacterHead_1", "CharacterHead_2", "CharacterHead_3", "CharacterHead_4", "CharacterHead_5",
            "CharacterLock_1", "CharacterLock_2", "CharacterLock_3", "CharacterLock_4", "CharacterLock_5" };
        SelectPanel panel = Bar<SelectPanel>(names);
        Transform locked = panel.transform.Find("CharacterLock_2");
        // The lock gets an Item image child and a CharacterVideoLock before the next frame, which
        // CharacterVideoLock relies on during its setup.
        new GameObject("Item").AddComponent<Image>().transform.SetParent(locked);
        locked.gameObject.AddComponent<CharacterVideoLock>();
        Host.Step();

        // The lock's button, as SelectPanel wires it.
        locked.GetComponent<Button>().onClick.Invoke();
        Host.Run(1.5f);
        // Exactly one mini store opens, and the lock object is still there afterwards.
        Assert.Single(Object.FindObjectsOfType<MiniStorePanel>());
        Assert.True(locked != null);

        Tap(panel.transform.Find("CharacterHead_3").gameObject);
        // The index is saved on the tap itself, before the confirm dialog appears.
        Assert.Equal(3, GlobalData.GetInt("CharacterIndex"));
        Host.Run(1.2f);
        Tap(GameObject.Find("SelectCheckPanel(Clone)/QuitBG/Quit_YesBtn"));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Lv0Scene", 10f));
    }

    [Fact]
    public void TheStartButtonSwingsToEachSideAndBackThenRests()
    {
        // Each of 10, then 350 (that is, minus 10) and then 0 degrees must be reached within 1.1
        // seconds of the one before.
        Transform btn = new GameObject("StartBtn").AddComponent<LoopSnake>().transform;
        foreach (float z in new[] { 10f, 350f, 0f })
            Assert.True(Host.RunUntil(() => Mathf.Abs(btn.localEulerAngles.z - z) < 0.1f, 1.1f));
        // After the swing the button rests at 0 for 3.8 seconds, then starts again and reaches 10
        // within 1.5 seconds.
        Host.Run(3.8f);
        Assert.Equal(0f, btn.localEulerAngles.z, 1);
        Assert.True(Host.RunUntil(() => Mathf.Abs(btn.localEulerAngles.z - 10f) < 0.1f, 1.5f));
    }
}
