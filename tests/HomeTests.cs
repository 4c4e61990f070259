/*
 * Drives the home screen: the intro in which HomePanel pops its buttons in, the music toggle, the
 * privacy, rate, shop and start buttons, the intro's order once the loading panel has closed, and
 * the bouncing more-games icon. Home builds the panel's hierarchy under the names the asserts look
 * up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class HomeTests : GameTest
{
    /// <summary>
    /// Each child gets an Image and a UIBehaivour before the requested component T, which is
    /// returned.
    /// </summary>
    static T Child<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.AddComponent<Image>();
        go.AddComponent<UIBehaivour>();
        return go.AddComponent<T>();
    }

    /// <summary>The home screen as HomeScene holds it: the panel over its named buttons, the idle effects off.</summary>
    static HomePanel Home()
    {
        GameObject root = new GameObject("HomePanel");
        root.AddComponent<RectTransform>();
        foreach (string name in new[] { "StartBtn", "ShopBtn", "FaceBookBtn", "PrvacyPolicyBtn", "TitleIma" })
        {
            Button b = Child<Button>(root.transform, name);
            // Only the start and privacy buttons carry the breathing scale, and only the start
            // button has the snake loop. Both stay off until the intro ends.
            if (name == "StartBtn" || name == "PrvacyPolicyBtn") b.gameObject.AddComponent<BreathingScale>().enabled = false;
            if (name == "StartBtn") b.gameObject.AddComponent<LoopSnake>().enabled = false;
        }
        Child<Toggle>(root.transform, "MuiscTog");
        // The root is inactive while HomePanel is added, so its Awake waits for reactivation, by
        // which time the URL and the particle are set.
        root.SetActive(false);
        HomePanel home = root.AddComponent<HomePanel>();
        home.PrvacyPolicyURL = "https://example.org/privacy";
        home.ps = new GameObject("ps").AddComponent<Particle2DUGUI>();
        root.SetActive(true);
        return home;
    }

    static Transform Find(HomePanel home, string name) { return home.transform.Find(name); }

    [Fact]
    public void TheIntroPopsTheButtonsInAndEachButtonDoesItsJob()
    {
        HomePanel home = Home();
        // Before the intro the start button has scale 0, and the panel has already stored 1 for
        // ShowRateUs and AudioOpen.
        Host.Step();
        Assert.Equal(0f, Find(home, "StartBtn").localScale.x);
        Assert.Equal(1, GlobalData.GetInt("ShowRateUs"));
        Assert.Equal(1, GlobalData.GetInt("AudioOpen"));

        // This message starts the intro. Three seconds later the title is at full size and the
        // start button's idle effects are on.
        UIManager.Instance.SendMsg(new MsgBase(MessageDefine.MSG_UI_AG_SHOW_COMPLETE));
        Host.Run(3f);
        Assert.Equal(1f, Find(home, "TitleIma").localScale.x, 2);
        Assert.True(Find(home, "StartBtn").GetComponent<BreathingScale>().enabled);
        Assert.True(Find(home, "StartBtn").GetComponent<LoopSnake>().enabled);

        Toggle music = Find(home, "MuiscTog").GetComponent<Toggle>();
        // Each tap flips AudioOpen, from 1 to 0 and then back to 1.
        Tap(music);
        Assert.Equal(0, GlobalData.GetInt("AudioOpen"));
        Tap(music);
        Assert.Equal(1, GlobalData.GetInt("AudioOpen"));

        Tap(Find(home, "PrvacyPolicyBtn"));
        // The privacy button opens its URL after a short wait, within half a second.
        Host.Run(0.5f);
        Assert.Contains("https://example.org/privacy", Application.openedURLs);

        Tap(Find(home, "FaceBookBtn"));
        Tap(Find(home, "ShopBtn"));
        // One step lets the rate panel and the store appear. The start button then plays the
        // particle and loads the map scene within ten seconds.
        Host.Step();
        Assert.NotNull(GameObject.Find("RateUsPanel_Why(Clone)"));
        Assert.NotNull(Object.FindObjectOfType<StorePanel>());

        Tap(Find(home, "StartBtn"));
        Assert.True(home.ps.isPlaying);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "OpeningScene_Weldezo4004", 10f));
    }

    [Fact]
    public void OnceTheLoadingPanelHasClosedTheHomeScreenPopsItsButtonsInOneAfterAnother()
    {
        HomePanel home = null;
        // This content runs when HomeScene loads. It builds the panel and a HomeStartAction on an
        // Animator object; here no show-complete message is sent by hand.
        SceneManager.sceneContent["HomeScene"] = () =>
        {
            home = Home();
            new GameObject("StartAction", typeof(Animator)).AddComponent<HomeStartAction>();
        };
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel");
        Assert.True(Host.RunUntil(() => home != null, 5f));
        // The intro is checked only after the loading panel has gone.
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadingPanel>() == null, 20f));

        // The frame at which each grows from nothing, in the order of the intro.
        string[] order = { "FaceBookBtn", "MuiscTog", "ShopBtn", "PrvacyPolicyBtn", "StartBtn", "TitleIma" };
        int[] shown = new int[order.Length];
        // The condition never returns true, so this runs the full three seconds and notes the
        // first frame at which each element's scale rises above 0.
        Host.RunUntil(() =>
        {
            for (int i = 0; i < order.Length; i++)
                if (shown[i] == 0 && Find(home, order[i]).localScale.x > 0) shown[i] = Time.frameCount;
            return false;
        }, 3f);
        // Each element must have appeared, and in a strictly later frame than the one before it.
        for (int i = 1; i < order.Length; i++) Assert.True(shown[i - 1] > 0 && shown[i] > shown[i - 1], order[i]);
        Assert.Equal(1f, Find(home, "TitleIma").localScale.x, 2);
        Assert.True(Find(home, "StartBtn").GetComponent<LoopSnake>().enabled);
    }

    [Fact]
    public void ATapOnTheMoreGamesIconBouncesIt()
    {
        GameObject cam = new GameObject("Main Camera");
        // The tag makes this camera Camera.main. The mouse positions below come from its
        // WorldToScreenPoint.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        GameObject icon = new GameObject("MoreGame");
        icon.transform.position = new Vector3(2, 1, 0);
        icon.AddComponent<BoxCollider2D>();
        icon.AddComponent<MoreGameAnim>();
        Host.Step();

        // A tap elsewhere does nothing; a tap on the icon grows it and brings it back.
        Input.mousePosition = cam.GetComponent<Camera>().WorldToScreenPoint(new Vector3(-2, -1, 0));
        Input.SetMouseButton(0, true);
        Host.Step(3);
        Assert.Equal(1f, icon.transform.localScale.x);
        Input.SetMouseButton(0, false);
        // A press over the icon: within 0.2 seconds it grows past 1.05, and by 0.5 seconds it is
        // back to 1.
        Input.mousePosition = cam.GetComponent<Camera>().WorldToScreenPoint(new Vector3(2, 1, 0));
        Input.SetMouseButton(0, true);
        Host.Run(0.2f);
        Assert.True(icon.transform.localScale.x > 1.05f);
        Host.Run(0.3f);
        Assert.Equal(1f, icon.transform.localScale.x, 3);
        // The bounce also leaves an [AudioManager] object in the scene.
        Assert.NotNull(GameObject.Find("[AudioManager]"));
    }
}
