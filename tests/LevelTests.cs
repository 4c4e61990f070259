/*
 * Drives the level framework and the six levels from start to finish. Place builds objects
 * inactive so that a script's fields are set before it wakes, Begin sends the init and start
 * messages, and Heard listeners kept across scene loads record what the managers send. Each level
 * test works its tools through hover, tap and drag, checks ticks, pages and saved values, and ends
 * through NextGivesTheRewardAndTheMap, which taps next, checks LastLv, CurrLv and NextLv and goes
 * back to the map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests : GameTest
{
    /// <summary>Notes the messages (and their IDs) it is registered for, on any manager.</summary>
    class Heard : UIBase
    {
        /// <summary>
        /// got keeps the IDs in order of arrival; msgs keeps the messages themselves for tests that
        /// read their fields.
        /// </summary>
        public List<ushort> got = new List<ushort>();
        public List<MsgBase> msgs = new List<MsgBase>();
        public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); msgs.Add(m); }
    }

    /// <summary>The level framework with its hooks noted.</summary>
    class Lv : LvBase
    {
        /// <summary>
        /// Each hook appends to log, so tests can compare the exact order of the level's calls.
        /// </summary>
        public List<string> log = new List<string>();
        protected override void CharacterStartAction_0() { log.Add("start"); }
        /// <summary>
        /// The base call runs first, so the framework's own completion work, such as the tick
        /// message, still happens.
        /// </summary>
        protected override void OnToolComplete(int toolIndex) { base.OnToolComplete(toolIndex); log.Add("done " + toolIndex); }
        protected override void ToolAction_1(int point) { log.Add("tool1 " + point); }
        /// <summary>
        /// Exposes the protected FocusingAction, with 3 and 1 as its further arguments, so a test
        /// can start it as a coroutine.
        /// </summary>
        public IEnumerator Focus(Vector2 at) { return FocusingAction(at, 3, 1); }
    }

    /// <summary>
    /// Registers a new listener for the IDs on the given manager and keeps it through scene loads,
    /// so it also hears what a newly loaded level sends.
    /// </summary>
    static Heard Hear(ManagerBase manager, params ushort[] ids)
    {
        Heard heard = new GameObject("Heard").AddComponent<Heard>();
        manager.RegistMsg(heard, ids);
        Object.DontDestroyOnLoad(heard);
        return heard;
    }

    /// <summary>A scene object as the scene holds it: its script's fields are set before it wakes.</summary>
    static T Place<T>(Action<T> setup = null, params Type[] components) where T : Component
    {
        // The object is built inactive, so T's Awake and OnEnable wait until setup has run and the
        // object is turned on. If the components already include T, that instance is used and no
        // second one is added.
        GameObject go = new GameObject(typeof(T).Name, components);
        go.SetActive(false);
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        if (setup != null) setup(c);
        go.SetActive(true);
        return c;
    }

    static void Drag(GameObject go, float fromX, float toX, float seconds)
    {
        // Sends one begin event at fromX, then a drag event at toX each frame until seconds have
        // passed by Time.deltaTime, then the end event at toX.
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = new Vector2(fromX, 0) }, ExecuteEvents.beginDragHandler);
        for (float t = 0; t < seconds; t += Time.deltaTime)
        {
            ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = new Vector2(toX, 0) }, ExecuteEvents.dragHandler);
            Host.Step();
        }
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current) { position = new Vector2(toX, 0) }, ExecuteEvents.endDragHandler);
    }

    static void Begin()
    {
        // Init is sent before start, and one step follows so that the start's work runs.
        CharacterManager.Instance.SendMsg(new LvInitMsg());
        CharacterManager.Instance.SendMsg(new LvStartMsg());
        Host.Step();
    }

    /// <summary>
    /// Adds one mission point to the level's tool toolIndex through CharacterManager.
    /// </summary>
    static void Point(int toolIndex) { CharacterManager.Instance.SendMsg(new SceneCharacter_AddMissionPointMsg(toolIndex)); }

    [Fact]
    public void TheLoadingPanelStartsTheLevelBehindItsLockWithItsMusicAndTheRatePromptOnce()
    {
        Lv lv = null;
        GameObject lk = null;
        SceneManager.sceneContent["LvScene"] = () =>
        {
            // The lock starts inactive, with an Image child, and the level holds it as sceneLock.
            lk = new GameObject("Lock", typeof(Image));
            new GameObject("Item", typeof(Image)).transform.SetParent(lk.transform);
            lk.AddComponent<SceneVideoLock>();
            lk.SetActive(false);
            lv = Place<Lv>(l => { l.sceneLock = lk.GetComponent<SceneVideoLock>(); l.showRateUs = true; });
        };
        // 18010 and 18011 are the IDs expected from AudiosManager, once each and in this order.
        Heard music = Hear(AudiosManager.Instance, 18010, 18011);
        GlobalData.SetInt("ShowRateUs", 1);
        LoadScene.LoadSceneStart("LvScene", "LoadingPanel");

        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadingPanel>() == null, 20f));
        Assert.Equal(new ushort[] { 18010, 18011 }, music.got);
        // Once the loading panel has gone the lock is shown, and for a whole second the level does
        // not start.
        Assert.True(lk.activeSelf);
        Host.Run(1f);
        Assert.Empty(lv.log);

        // Destroying the lock starts the level within 0.2 seconds. Because both the level and
        // GlobalData ask for the rate prompt, RatePanel opens and ShowRateUs is cleared to 0, so
        // the prompt shows only once.
        Object.Destroy(lk);
        Host.Run(0.2f);
        Assert.Equal(new[] { "start" }, lv.log);
        Assert.NotNull(Object.FindObjectOfType<RatePanel>());
        Assert.Equal(0, GlobalData.GetInt("ShowRateUs"));
    }

    [Fact]
    public void EachToolCountsItsPointsAndCompletesOnceWithATickOnItsButton()
    {
        // MissionPoint gives tool 1 two points and tool 2 one point.
        Lv lv = Place<Lv>(l => l.MissionPoint = new[] { 2, 1 });
        Heard ticks = Hear(UIManager.Instance, 3141);
        Host.Step();
        Begin();
        // The log fixes the exact order of hooks for these four points, with one done per tool.
        // 3141, heard on UIManager, comes once for each completed tool.
        Point(1); Point(1); Point(1); Point(2);

        Assert.Equal(new[] { "start", "tool1 1", "done 1", "tool1 2", "tool1 2", "done 2" }, lv.log);
        Assert.Equal(new ushort[] { 3141, 3141 }, ticks.got);
    }

    [Fact]
    public void TheCameraFocusMovesTheCameraInItsOwnPlane()
    {
        Camera camera = new GameObject("Main Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 0, -10);
        Lv lv = Place<Lv>(l => l.MissionPoint = new[] { 1 });
        // Focusing on (1,2) moves the camera's x and y there within 1.5 seconds and keeps its z at
        // -10.
        lv.StartCoroutine(lv.Focus(new Vector2(1, 2)));
        Host.Run(1.5f);
        Assert.Equal(new Vector3(1, 2, -10), camera.transform.position);
    }

    #region level map

    /// <summary>The map scene: the camera, the greeting's characters, the background and six level spots 2 apart.</summary>
    static OpenScene_Weldezo4004 Map(int nextLv)
    {
        // NextLv is set before the map wakes, as the map picks the level to pan to from it.
        GlobalData.SetInt("NextLv", nextLv);
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        new GameObject("Game");
        return Place<OpenScene_Weldezo4004>(m =>
        {
            m.open_Back = new GameObject("Back").AddComponent<Bone2D.Armature>();
            m.open_Character = new GameObject("Lauren").AddComponent<Bone2D.Armature>();
            m.BGSprite = new GameObject("BG", typeof(RectTransform)).AddComponent<OnClickEvent>();
            m.levelTouch = new SpriteTouch[6];
            m.psArr = new Transform[6];
            for (int i = 0; i < 6; i++)
            {
                // Spot i sits at x 2i+1, that is 1, 3, 5, 7, 9 and 11. The spots start disabled,
                // and psArr holds the same transforms.
                m.levelTouch[i] = new GameObject("L" + (i + 1)).AddComponent<SpriteTouch>();
                m.levelTouch[i].transform.position = new Vector3(2 * i + 1, 0);
                m.levelTouch[i].enabled = false;
                m.psArr[i] = m.levelTouch[i].transform;
            }
        });
    }

    [Theory]
    [InlineData(0, 1)]
    [InlineData(3, 3)]
    public void TheMapPansToTheNextLevelShowsItsHintPansOnADragAndLoadsATappedLevel(int nextLv, int shown)
    {
        // For nextLv 0 the shown level is 1, and for 3 it is 3. The arrow tag is
        // ArrowCharacterTag_1 plus shown minus 1, and the camera stops over spot shown at x = 2 ×
        // shown − 1, which is 1 or 5.
        OpenScene_Weldezo4004 map = Map(nextLv);
        Heard arrows = Hear(CharacterManager.Instance, ArrowCharacter_ShowMsg.ID);
        Host.Step();
        Begin();
        Transform cam = Camera.main.transform;

        Assert.True(Host.RunUntil(() => arrows.got.Count > 0, 15f));
        Assert.Equal(ArrowCharacterTag.ArrowCharacterTag_1 + shown - 1, ((ArrowCharacter_ShowMsg)arrows.msgs[0]).arrowTag);
        Assert.Equal(2 * shown - 1, cam.position.x, 3);
        // Once the pan is done the spots are enabled; the last one is checked.
        Assert.True(map.levelTouch[5].enabled);

        // A finger moving right pulls the map the other way, at 10 a second.
        Drag(map.BGSprite.gameObject, 100, 300, 0.1f);
        // Dragging right by 200 over 0.1 seconds moves the camera 1 to the left, from 2 × shown −
        // 1 to 2 × shown − 2, checked to one decimal place.
        Assert.Equal(2 * shown - 2, cam.position.x, 1);

        // The fourth spot leads to level 5, as written.
        map.OnCharacterClick(map.levelTouch[3]);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "Lv5Scene_weldezo4004", 10f));
    }

    [Fact]
    public void TheMapOpensTheStoreOrGoesHomeThroughTheConfirmDialogOneAtATime()
    {
        OpenScene_Weldezo4004 map = Map(1);
        Host.Step();
        // Both buttons are pressed in the same frame, but only the store opens, and the level
        // spots are disabled while it is up.
        map.ShopBtnClick();
        map.HomeBtnClick();
        Host.Run(1.5f);
        Assert.NotNull(Object.FindObjectOfType<StorePanel>());
        Assert.Null(Object.FindObjectOfType<QuitPanel>());
        Assert.False(map.levelTouch[0].enabled);

        // Closing the store re-enables the spots. Home then opens BackHomePanel, whose yes button
        // loads HomeScene.
        Tap(GameObject.Find("StorePanel(Clone)/StorePanelBG/StoreCloseBtn"));
        Host.Run(1.5f);
        Assert.True(map.levelTouch[0].enabled);
        map.HomeBtnClick();
        Host.Run(1.5f);
        Tap(GameObject.Find("BackHomePanel(Clone)/QuitBG/Quit_YesBtn"));
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "HomeScene", 10f));
    }
    #endregion

    #region levels

    /// <summary>A UI object of a level's scene with its components.</summary>
    static T Ui<T>(string name, params Type[] components) where T : Component
    {
        // Every UI object has a RectTransform and an Image. T is taken from the added components
        // when it is among them; otherwise it is added.
        GameObject go = new GameObject(name, typeof(RectTransform), typeof(Image));
        foreach (Type t in components) go.AddComponent(t);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    /// <summary>A sprite object of a level's scene, under its collider, with its script.</summary>
    static T Sprite<T>(string name) where T : Component
    {
        // Unlike Place, this object is active at once, so T wakes as soon as it is added, before
        // any of its fields are set.
        GameObject go = new GameObject(name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        return go.AddComponent<T>();
    }

    /// <summary>A level scene: the "Game" root, its next button and its script, set up before it wakes; then the level starts.</summary>
    static T Level<T>(Action<T> setup, params int[] missionPoints) where T : LvBase
    {
        // The level script is placed inactive. GetField finds only a public field named nextBtn,
        // and without one the SetValue call throws; setup then fills in the rest.
        new GameObject("Game", typeof(Native2DLayerScaler));
        UIBehaivour next = Ui<UIBehaivour>("NextBtn", typeof(Button));
        T lv = Place<T>(l =>
        {
            l.MissionPoint = missionPoints;
            typeof(T).GetField("nextBtn").SetValue(l, next);
            setup(l);
        });
        // One step lets the script start before Begin sends the level messages.
        Host.Step();
        Begin();
        // The next button waits hidden, but for level 2's, there from the start.
        if (!(lv is Lv2Scene_Weldezo4004)) Assert.True(next.transform.localScale == Vector3.zero || !next.gameObject.activeSelf);
        return lv;
    }

    static RectTransform[] Pages(int count)
    {
        RectTransform[] pages = new RectTransform[count];
        // Every page starts hidden at x -1000; a page that is shown moves to x 0, as the asserts
        // check.
        for (int i = 0; i < count; i++) (pages[i] = Ui<RectTransform>("Page" + i)).anchoredPosition = new Vector2(-1000, 0);
        return pages;
    }

    /// <summary>Drops a dragged UI tool on a scene object, as its drag does.</summary>
    static GameObject Hover(Component target, params Type[] components)
    {
        // The tool is a UI object with UGUIDrag. SendMessage calls OnHover, with the tool's
        // GameObject, on every script of the target.
        GameObject go = Ui<UGUIDrag>("Tool", components).gameObject;
        target.SendMessage("OnHover", go);
        return go;
    }

    static void Counts(Action add, int times) { for (int i = 0; i < times; i++) add(); }

    /// <summary>
    /// A completed tool gets a CompleteTick(Clone) child, and that child is what counts as a tick.
    /// </summary>
    static bool Ticked(Component tool) { return tool.transform.Find("CompleteTick(Clone)") != null; }

    /// <summary>The next button, shown, opens the reward and saves the levels; the reward's close loads the map.</summary>
    static void NextGivesTheRewardAndTheMap(Component level, int currLv)
    {
        // Reads the level's public nextBtn by reflection, just as Level set it.
        UIBehaivour next = (UIBehaivour)level.GetType().GetField("nextBtn").GetValue(level);
        Host.Run(1f);
        // A second later the next button must be at full scale; then it is tapped.
        Assert.Equal(Vector3.one, next.transform.localScale);
        Tap(next.gameObject);
        // 3.5 seconds after the tap the levels are saved: for currLv 1 that is LastLv 0, CurrLv 1
        // and NextLv 2, and for 6 it is 5, 6 and 0.
        Host.Run(3.5f);
        // After the last level the map starts over.
        Assert.Equal(new[] { currLv - 1, currLv, (currLv + 1) % 7 }, new[] { GlobalData.GetInt("LastLv"), GlobalData.GetInt("CurrLv"), GlobalData.GetInt("NextLv") });
        RewardPopPanel reward = Object.FindObjectOfType<RewardPopPanel>();
        // Tapping the first box closes the reward, and the map scene loads within 20 seconds.
        Tap(reward.transform.Find("RewardPopPanelBG/Blocks/BoxBlock_1/Box_1").gameObject);
        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "OpeningScene_Weldezo4004", 20f));
    }

    [Fact]
    public void HandSpaSoaksWrapsAndCutsThenGivesTheReward()
    {
        // The basin gets its water, drops and one petal, and stays off until its button starts it.
        Lv1Tool1_Weldezo4004 basin = Sprite<Lv1Tool1_Weldezo4004>("Basin");
        basin.water = new GameObject("Water").transform;
        basin.ps = new GameObject("Drops").AddComponent<ParticleSystem>();
        basin.petal = new GameObject("Petals").AddComponent<Lv1Petal_Weldezo4004>();
        basin.petal.patels = new[] { new GameObject("Petal").AddComponent<Lv1PetalUnit_Weldezo4004>().transform };
        basin.gameObject.SetActive(false);
        UIBehaivour tool6 = Ui<UIBehaivour>("Tool6", typeof(UGUIDrag));
        // With mission points 2 and 1, the basin and the wax are tool 1's two points and the cut
        // is tool 2's one.
        Lv1Scene_Weldezo4004 lv = Level<Lv1Scene_Weldezo4004>(l =>
        {
            l.lv1tool = basin;
            l.Page = Pages(2);
            l.tool6 = tool6;
            l.bottomGroup = Ui<CanvasGroup>("Bottom");
        }, 2, 1);
        // Within 0.7 seconds of the start the first page has slid in.
        Host.Run(0.7f);
        Assert.Equal(0f, lv.Page[0].anchoredPosition.x);

        // The basin fills, soaks and drains; the toolbar waits meanwhile.
        lv.Lv1Tool1Begin(Ui<UGUIDrag>("BasinBtn").transform);
        Host.Run(1f);
        // While the basin runs the bottom group takes no raycasts. Once the basin turns itself off
        // they come back, and the second page is still hidden.
        Assert.False(lv.bottomGroup.blocksRaycasts);
        Assert.True(Host.RunUntil(() => !basin.gameObject.activeSelf, 20f));
        Assert.True(lv.bottomGroup.blocksRaycasts);
        Assert.Equal(-1000f, lv.Page[1].anchoredPosition.x);

        // The wax wrap peels once it is tapped: tool 1 is done and the second page shows.
        Lv1Tool5_Weldezo4004 wax = Sprite<Lv1Tool5_Weldezo4004>("Wax");
        // The step lets the wax start before the hover; its SpriteTouch's onDown does the tap.
        Host.Step();
        Hover(wax);
        Host.Run(0.5f);
        wax.GetComponent<SpriteTouch>().onDown.Invoke();
        Host.Run(3f);
        Assert.Equal(0f, lv.Page[1].anchoredPosition.x);
        Assert.Equal(-1000f, lv.Page[0].anchoredPosition.x);

        // Four uses of tool 6 leave it unticked; the fifth ticks it.
        Counts(lv.AddTool6Count, 4);
        Assert.False(Ticked(tool6));
        lv.AddTool6Count();
        Assert.True(Ticked(tool6));

        // The scissors' cut completes tool 2 and brings the next button.
        Hover(Sprite<Lv1Tool6_Weldezo4004>("Nail"));
        // Hovering the nail with the scissors finishes tool 2, so the next button shows and the
        // level ends as level 1.
        NextGivesTheRewardAndTheMap(lv, 1);
    }

    /// <summary>A UI tool of a level's toolbar that counts towards the level's tool toolIndex.</summary>
    static UIBehaivour Tool(string name, int toolIndex)
    {
        // toolIndex is the level tool this toolbar item counts towards, so several items can feed
        // one level tool.
        UIBehaivour tool = Ui<UIBehaivour>(name, typeof(UGUIDrag), typeof(ToolBase));
        tool.GetComponent<ToolBase>().toolIndex = toolIndex;
        return tool;
    }

    [Fact]
    public void PedicurePeelsTheWaxRunsTheFishSpaCountsTheToolsThenDecoratesTheFoot()
    {
        new GameObject("Random").AddComponent<RandomAudioPlayer>();
        // Each kind's sprite is preloaded as the kind plus its number: color1, tu2, anklet3 and
        // wenshen4. On tab i, button Item(i+1) picks the i-th of them.
        string[] kinds = { "color", "tu", "anklet", "wenshen" };
        Place<PreloadingData>(p =>
        {
            // Preloading is off, so the table holds only these blank sprites, with names and
            // sprites paired by index.
            p.AutoStartPreload = false;
            for (int i = 0; i < 4; i++) { p._objectName.Add(kinds[i] + (i + 1)); p._object.Add(UnityEngine.Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero)); }
        });
        Lv3BottomPanelUp panel = Place<Lv3BottomPanelUp>(b =>
        {
            b.scrollRect = Ui<ScrollRect>("Scroll");
            b.panelUp = Ui<RectTransform>("PanelUp");
            b.other = new GameObject("Other");
            b.other.SetActive(false);
            b.pages = Pages(3);
            b.rectContent = new RectTransform[4];
            b.toggles = new UIBehaivour[4];
            b.tools = new SpriteRenderer[4];
            for (int i = 0; i < 4; i++)
            {
                b.rectContent[i] = Ui<RectTransform>("Content" + i);
                for (int j = 0; j < 5; j++) Ui<UIBehaivour>("Item" + j, typeof(Button)).transform.SetParent(b.rectContent[i]);
                // This gives four tabs, Togg7 to Togg10, four rows of five buttons and four foot
                // renderers named after the kinds.
                b.toggles[i] = Ui<UIBehaivour>("Togg" + (7 + i), typeof(Toggle));
                b.tools[i] = new GameObject(kinds[i]).AddComponent<SpriteRenderer>();
            }
        });
        // All three toolbar items count towards level tool 2. With mission points 1 and 3, the wax
        // is tool 1's single point and the three ticks are tool 2's three.
        UIBehaivour[] tools = { Tool("Tool2", 2), Tool("Tool5", 2), Tool("Tool6", 2) };
        Lv3Scene_Weldezo4004 lv = Level<Lv3Scene_Weldezo4004>(l =>
        {
            l.bottomPanelUp = panel;
            l.tool2 = tools[0]; l.tool5 = tools[1]; l.tool6 = tools[2];
        }, 1, 3);
        Host.Run(1f);
        Assert.Equal(0f, panel.pages[0].anchoredPosition.x);

        // The wax peels off once tapped: tool 1 is done and the tools' page shows.
        Lv3Tool3_Weldezo4004 wax = Sprite<Lv3Tool3_Weldezo4004>("Wax");
        wax.wax = new GameObject("WaxLayer").AddComponent<SpriteRenderer>();
        Host.Step();
        // The hover, then the tap half a second later, as with level 1's wax.
        Hover(wax);
        Host.Run(0.5f);
        wax.GetComponent<SpriteTouch>().onDown.Invoke();
        Host.Run(3f);
        Assert.Equal(0f, panel.pages[1].anchoredPosition.x);

        // The fish spa fills, swims and drains, then says it is done.
        int spaDone = 0;
        Lv3Tool4_Weldezo4004 spa = Place<Lv3Tool4_Weldezo4004>(f =>
        {
            f.Bg = new GameObject("Bg").AddComponent<SpriteRenderer>();
            f.water = new GameObject("Water").AddComponent<SpriteRenderer>();
            f.fishRoot = new GameObject("Fishes").transform;
            f.ps = f.fishRoot.gameObject.AddComponent<ParticleSystem>();
            // The fish uses its own SpriteRenderer as both of its sprites and gets a
            // DOTweenAnimation.
            f.fish = new[] { Place<Lv3Fish_Weldezo4004>(x => { x.sr_1 = x.sr_2 = x.GetComponent<SpriteRenderer>(); x.doTweenAnimation = x.gameObject.AddComponent<DG.Tweening.DOTweenAnimation>(); }, typeof(SpriteRenderer)) };
            f.onComplete.AddListener(() => spaDone++);
        });
        // The spa runs without any input, turns itself off within 15 seconds and fires onComplete
        // exactly once.
        Assert.True(Host.RunUntil(() => !spa.gameObject.activeSelf, 15f));
        Assert.Equal(1, spaDone);

        // Each of the three tools ticks on its fifth use; the third tick finishes tool 2.
        Counts(lv.AddTool2Count, 5);
        Counts(lv.AddTool5Count, 5);
        Assert.True(Ticked(tools[0]) && Ticked(tools[1]) && !Ticked(tools[2]));
        // Two ticks are not enough, so the third page is still hidden.
        Assert.Equal(-1000f, panel.pages[2].anchoredPosition.x);
        // Six uses tick tool 6, the third tick, and 2.5 seconds later the third page and other are
        // shown.
        Counts(lv.AddTool6Count, 6);
        Assert.True(Ticked(tools[2]));
        Host.Run(2.5f);
        Assert.Equal(0f, panel.pages[2].anchoredPosition.x);
        Assert.True(panel.other.activeSelf);

        // A page shown again leaves the open tab's buttons dressing their own slot.
        panel.ShowPage(2);
        Host.Run(1f);
        // Row 0's Item1 puts color1 on the first foot renderer.
        Tap(panel.rectContent[0].Find("Item1").gameObject);
        Assert.Same(PreloadingData.GetPreLoadingData_Sprite("color1"), panel.tools[0].sprite);

        // Each tab's buttons dress the foot with its own kind of sprite.
        for (int i = 0; i < 4; i++)
        {
            panel.toggles[i].SetToggleIsOn(true);
            Host.Run(1f);
            // On tab i, Item(i+1) sets renderer i; for i = 2 that is Item3 and anklet3.
            Tap(panel.rectContent[i].Find("Item" + (i + 1)).gameObject);
            Assert.Same(PreloadingData.GetPreLoadingData_Sprite(kinds[i] + (i + 1)), panel.tools[i].sprite);
        }
        // Item0 of a row clears its renderer.
        Tap(panel.rectContent[3].Find("Item0").gameObject);
        Assert.Null(panel.tools[3].sprite);
        // A tab left while its row slid in, then shown again, clicks once.
        Pick(panel.toggles[1], panel.toggles[2]);
        Pick(panel.toggles[1]);
        OneClick(() => Tap(panel.rectContent[1].Find("Item2").gameObject));
        NextGivesTheRewardAndTheMap(lv, 3);
    }

    /// <summary>The puzzle's layout: each piece over its spot, a slot below each; returns once the pieces have landed in the slots.</summary>
    static Transform LaidOut(Lv5Tool1PopPanel_Weldezo4004 puzzle)
    {
        Transform bg = puzzle.transform.Find("Lv5Tool1PopPanelBG");
        for (int i = 1; i <= 5; i++)
        {
            // Piece i, its copy and its spot all sit at x 100i, with slot i straight below at y
            // -300.
            foreach (string at in new[] { "Orgin/Item", "Other/Item", "Triggers/Item" }) bg.Find(at + i).localPosition = new Vector3(100 * i, 0);
            bg.Find("Bottom/Slot" + i).localPosition = new Vector3(100 * i, -300);
        }
        // The collider of Other/Item5 being enabled marks the landing, and the extra 0.2 seconds
        // lets the rest settle.
        Assert.True(Host.RunUntil(() => bg.Find("Other/Item5").GetComponent<BoxCollider2D>().enabled, 5f));
        Host.Run(0.2f);
        return bg;
    }

    [Fact]
    public void APuzzleSpotTakesOnlyItsOwnPiece()
    {
        // The puzzle panel is opened directly, outside any level.
        Transform bg = LaidOut(PanelBase.OpenPanel<Lv5Tool1PopPanel_Weldezo4004>("Lv5Tool1PopPanel", PanelLayer.Front, 0, null, null, null));
        Transform piece = bg.Find("Other/Item2");
        // Piece 2 placed on spot 4 is refused, so that spot's collider stays enabled.
        piece.position = bg.Find("Triggers/Item4").position;
        Host.Run(0.5f);
        Assert.True(bg.Find("Triggers/Item4").GetComponent<BoxCollider2D>().enabled);

        // On its own spot the piece is taken, which turns spot 2's collider off and leaves spot 4
        // free.
        piece.position = bg.Find("Triggers/Item2").position;
        Host.Run(0.5f);
        Assert.False(bg.Find("Triggers/Item2").GetComponent<BoxCollider2D>().enabled);
        Assert.True(bg.Find("Triggers/Item4").GetComponent<BoxCollider2D>().enabled);
    }

    [Fact]
    public void MedicalTreatmentMendsThePuzzleClearsTheWoundThenTreatsIt()
    {
        // The toolbar's Tool1 counts towards level tool 2. With mission points 2 and 1, the x-ray
        // puzzle and the tongs are tool 1's points.
        UIBehaivour tool1 = Tool("Tool1", 2);
        Lv5Scene_Weldezo4004 lv = Level<Lv5Scene_Weldezo4004>(l =>
        {
            l.bottomPanel = Place<Lv5BottomPanel_Weldezo4004>(b => b.pages = Pages(2));
            l.Tool1 = tool1;
        }, 2, 1);

        // The x-ray over the finger opens the puzzle; its pieces fly to the strip, then go back onto their spots.
        Lv5Tool1_Weldezo4004 xray = Place<Lv5Tool1_Weldezo4004>(x => x.XGameObject = new GameObject("XRay"), typeof(CanvasGroup), typeof(UGUIDrag));
        int done = 0;
        xray.OnComplete.AddListener(() => done++);
        // This OnHover takes the colliders under the tool, here a single finger sprite.
        xray.SendMessage("OnHover", new Collider2D[] { Sprite<BoxCollider2D>("Finger") });
        Lv5Tool1PopPanel_Weldezo4004 puzzle = null;
        Assert.True(Host.RunUntil(() => (puzzle = Object.FindObjectOfType<Lv5Tool1PopPanel_Weldezo4004>()) != null, 2f));
        Transform bg = LaidOut(puzzle);
        // A y of -300 on the last piece shows that it sits in its slot.
        Assert.Equal(-300f, bg.Find("Other/Item5").localPosition.y, 1);
        // Each piece is put on its own spot. Within 2.5 seconds they have faded out, then the
        // puzzle closes and OnComplete has fired once.
        for (int i = 1; i <= 5; i++) bg.Find("Other/Item" + i).position = bg.Find("Triggers/Item" + i).position;
        Host.Run(2.5f);
        Assert.Equal(0f, bg.Find("Other/Item3").GetComponent<Image>().color.a, 2);
        Assert.True(Host.RunUntil(() => puzzle == null, 3f));
        Assert.Equal(1, done);

        // The tongs take the gauze off and drop it on the plate: tool 1 is done and the second page shows.
        Lv5Tool3_Weldezo4004 tongs = Place<Lv5Tool3_Weldezo4004>(t =>
        {
            t.tary = Ui<Lv5Tary_Weldezo4004>("Tray");
            t.point = new GameObject("Point").transform;
        }, typeof(UGUIDrag));
        BoxCollider2D gauze = Sprite<BoxCollider2D>("Gauze"), plate = Sprite<BoxCollider2D>("Plate");
        // The tongs tell the gauze from the plate by their tags.
        gauze.gameObject.tag = "Tool3";
        plate.gameObject.tag = "Plate";
        tongs.SendMessage("OnHover", new Collider2D[] { gauze });
        Host.Run(0.5f);
        // The gauze goes under the tongs. On the plate it is destroyed, the tray slides to x -600
        // and the second page shows.
        Assert.Same(tongs.transform, gauze.transform.parent);
        tongs.SendMessage("OnHover", new Collider2D[] { plate });
        Host.Run(1.5f);
        Assert.True(gauze == null);
        Assert.Equal(-600f, ((RectTransform)tongs.tary.transform).anchoredPosition.x, 1);
        Assert.Equal(0f, lv.bottomPanel.pages[1].anchoredPosition.x);

        // Ice, scissors and cream each count a use of tool 1 of the page; the third ticks it and finishes the level's tool 2.
        Lv5Tool2_Weldezo4004 ice = Sprite<Lv5Tool2_Weldezo4004>("Swelling");
        ice.particle = new GameObject("IceParticle", typeof(ParticleSystem));
        Lv5Tool4_Weldezo4004 scissors = Place<Lv5Tool4_Weldezo4004>(t =>
        {
            t.image = Ui<Image>("Snip", typeof(CanvasGroup));
            t.movePointBegin = t.movePointEnd = new GameObject("Cut").transform;
        }, typeof(RectTransform), typeof(Image), typeof(UGUIDrag));
        Lv5Tool5_Weldezo4004 cream = Sprite<Lv5Tool5_Weldezo4004>("Scar");
        cream.too1_1 = new GameObject("Cream").AddComponent<SpriteRenderer>();
        Lv5Tool6_Weldezo4004 pour = Sprite<Lv5Tool6_Weldezo4004>("Cup");
        pour.end = pour.transform;
        pour.Tool6_1 = pour.Tool6_2 = pour.GetComponent<SpriteRenderer>();
        // Ice, scissors and cream feed AddTool1Count, and all four tools, the cup included, add to
        // done: 1 from the x-ray plus 4 makes 5.
        foreach (UnityEngine.Events.UnityEvent e in new[] { ice.onComplete, scissors.onCompelte, cream.onComplete })
            e.AddListener(lv.AddTool1Count);
        foreach (UnityEngine.Events.UnityEvent e in new[] { ice.onComplete, scissors.onCompelte, cream.onComplete, pour.onComplete })
            e.AddListener(() => done++);
        // The step lets the four tools start before they are used.
        Host.Step();
        // The ice is hovered with a tool that also has OnUGUIDragChangeImage, and the scissors get
        // a bandage collider.
        Hover(ice, typeof(OnUGUIDragChangeImage));
        scissors.SendMessage("OnHover", new Collider2D[] { Sprite<BoxCollider2D>("Bandage") });
        Hover(cream);
        Hover(pour);
        // Six seconds let all four finish. The third AddTool1Count ticks Tool1, and the level ends
        // as level 4.
        Host.Run(6f);
        Assert.Equal(5, done);
        Assert.True(Ticked(tool1));
        NextGivesTheRewardAndTheMap(lv, 4);
    }

    static UnityEngine.Sprite Sp(string name) { return PreloadingData.GetPreLoadingData_Sprite(name); }

    /// <summary>
    /// A size-by-size texture of one colour, made into a sprite pivoted on its centre.
    /// </summary>
    static UnityEngine.Sprite Solid(Color c, int size)
    {
        Texture2D t = new Texture2D(size, size);
        t.SetPixels(Enumerable.Repeat(c, size * size).ToArray());
        return UnityEngine.Sprite.Create(t, new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f));
    }

    /// <summary>The scene's sprite table: blank sprites under these names, and the given ones.</summary>
    static void Preload(IEnumerable<string> names, params (string, UnityEngine.Sprite)[] given)
    {
        Place<PreloadingData>(p =>
        {
            p.AutoStartPreload = false;
            // The blank 4 by 4 sprites come first, then the given pairs; each name and its sprite
            // go into the two lists at the same index.
            foreach (var (n, sp) in names.Select(n => (n, Solid(Color.clear, 4))).Concat(given)) { p._objectName.Add(n); p._object.Add(sp); }
        });
    }

    /// <summary>A bottom panel's row of buttons Item0 to Item9, off to the left.</summary>
    static RectTransform Row(string name)
    {
        RectTransform row = Ui<RectTransform>(name);
        for (int j = 0; j < 10; j++) Ui<UIBehaivour>("Item" + j, typeof(Button)).transform.SetParent(row);
        return row;
    }

    static RectTransform Tabs(params int[] numbers)
    {
        RectTransform tabs = Ui<RectTransform>("Tabs");
        foreach (int n in numbers) Ui<UIBehaivour>("Page" + n, typeof(Toggle)).transform.SetParent(tabs);
        return tabs;
    }

    /// <summary>
    /// Turns tab Page&lt;number&gt; on and waits a second for its row.
    /// </summary>
    static void Tab(RectTransform tabs, int number) { tabs.Find("Page" + number).GetComponent<UIBehaivour>().SetToggleIsOn(true); Host.Run(1f); }

    static UIBehaivour Page(RectTransform tabs, int number) { return tabs.Find("Page" + number).GetComponent<UIBehaivour>(); }

    /// <summary>Picks these tabs one after another in one frame (each switched off first, so that it fires), as a quick tap while a row slides in.</summary>
    static void Pick(params UIBehaivour[] tabs)
    {
        foreach (UIBehaivour tab in tabs) { tab.SetToggleIsOn(false); tab.SetToggleIsOn(true); }
        Host.Run(1f);
    }

    /// <summary>A button pressed once clicks once: a row left while it slid in and shown again is wired once.</summary>
    static void OneClick(Action press)
    {
        // Listens for audio play requests. Exactly one of the messages heard during the press must
        // be BtnSound; other sounds may come too.
        Heard sounds = Hear(AudiosManager.Instance, (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO);
        press();
        Assert.Single(sounds.msgs, m => ((PlayAudioMsg)m).audioname == "BtnSound");
    }

    static SpriteRenderer[] Renderers(string name, int count)
    {
        // Each renderer's object also carries SaveSpriteToGlobal and is named name plus its index.
        return Enumerable.Range(0, count).Select(i => new GameObject(name + i, typeof(SaveSpriteToGlobal)).AddComponent<SpriteRenderer>()).ToArray();
    }

    /// <summary>
    /// The finger names in nail order 0 to 4, used to build the preloaded names; index 2 is zhong
    /// and index 4 is xiao.
    /// </summary>
    static readonly string[] fingers = { "da", "shi", "zhong", "wuming", "xiao" };

    /// <summary>
    /// Level 2's scene: the bottom panel with its background and nail-shape rows, its three tabs, the
    /// background, the hand, the five nails with their shapes and highlights; the nail mask of shape 2
    /// leaves out the left fifth. Then the level starts.
    /// </summary>
    static Lv2Scene_Weldezo4004 Manicure()
    {
        new GameObject("Random").AddComponent<RandomAudioPlayer>();
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        UnityEngine.Sprite mask = Solid(Color.white, 100);
        // The 100 by 100 mask is white with its left 20 columns cleared, 20 × 100 = 2000 pixels,
        // which is the left fifth.
        mask.texture.SetPixels(0, 0, 20, 100, Enumerable.Repeat(Color.clear, 2000).ToArray());
        // Preloads da_2 to xiao_2, their _l_2 highlights, Tool1_3, hand_2 and the mask as mask_2.
        Preload(fingers.Select(f => f + "_2").Concat(fingers.Select(f => f + "_l_2")).Concat(new[] { "Tool1_3", "hand_2" }), ("mask_2", mask));
        Lv2BottomPanel_Weldezo4004 panel = Place<Lv2BottomPanel_Weldezo4004>(b =>
        {
            b.scrollRect = Ui<ScrollRect>("Scroll");
            b.panelUp = Ui<RectTransform>("PanelUp");
            b.other = new GameObject("Other");
            b.other.SetActive(false);
            b.rectContent = new[] { Row("Backgrounds"), Row("Shapes") };
            b.page = Tabs(1, 2, 3);
            b.bg_1 = new GameObject("Background").AddComponent<SpriteRenderer>();
            b.hand = new GameObject("Hand").AddComponent<SpriteRenderer>();
            b.nailStyleSprite = Renderers("Shape", 5);
            b.nailLight = Renderers("Light", 5);
            b.nailSpriteRenderer = Renderers("Nail", 5);
        });
        // The level's nail sprites are the panel's nail renderers, the same array.
        return Level<Lv2Scene_Weldezo4004>(l => { l.bottomPanel = panel; l.nailSprite = panel.nailSpriteRenderer; });
    }

    [Fact]
    public void ManicurePicksTheBackgroundSkinToneAndNailShapeOpensThePhotoBoothThenGivesTheReward()
    {
        Lv2Scene_Weldezo4004 lv = Manicure();
        Lv2BottomPanel_Weldezo4004 panel = lv.bottomPanel;
        // After 1.5 seconds other is shown, and row 0's Item3 sets the background to Tool1_3.
        Host.Run(1.5f);
        Assert.True(panel.other.activeSelf);
        Tap(panel.rectContent[0].Find("Item3").gameObject);
        Assert.Same(Sp("Tool1_3"), panel.bg_1.sprite);

        // The skin tone comes from the hand picker.
        Tab(panel.page, 2);
        Tap(GameObject.Find("SelectHandPanel(Clone)/SelectHandPanelBG/HandBtn_2"));
        Assert.Same(Sp("hand_2"), panel.hand.sprite);

        // A nail shape dresses the nails and their highlights, keeps them for later levels and drops the designs.
        panel.nailSpriteRenderer[0].sprite = Sp("Tool1_3");
        // Tabs 3 and 1 are picked in one frame, then 3 alone, and row 1's buttons must still click
        // once.
        Pick(Page(panel.page, 3), Page(panel.page, 1));
        Pick(Page(panel.page, 3));
        OneClick(() => Tap(panel.rectContent[1].Find("Item2").gameObject));
        // Shape 2 puts zhong_2 on nail 2 and saves xiao_l_2, nail 4's highlight, as Light4 along
        // with nailIndex 2. The design on nail 0 is gone, and nail 4's material masks with mask_2.
        Assert.Same(Sp("zhong_2"), panel.nailStyleSprite[2].sprite);
        Assert.Same(Sp("xiao_l_2"), GlobalData.GetSprite("Light4"));
        Assert.Equal(2, GlobalData.GetInt("nailIndex"));
        Assert.Null(panel.nailSpriteRenderer[0].sprite);
        Assert.Same(Sp("mask_2").texture, panel.nailSpriteRenderer[4].material.GetTexture("_MaskTex"));

        // The camera button opens one photo booth, with the nail shape.
        lv.OpenShotCameraPanel();
        // A second call while one booth is open adds no second booth.
        lv.OpenShotCameraPanel();
        Host.Step();
        // The booth's first mask image shows mask_2, the chosen shape.
        Assert.Same(Sp("mask_2"), Assert.Single(Object.FindObjectsOfType<CameraShotPanel>()).maskImage[0].sprite);
        NextGivesTheRewardAndTheMap(lv, 2);
    }

    /// <summary>Picks a button of one of the nail designer's tabs.</summary>
    static void Design(Lv4_Weldezo4002_NaliPanel designer, int tab, int button)
    {
        // Turns tab number tab on, then taps Btn_button in view tab − 1, so tab 1 uses view 0.
        designer.bottomPanelRoot.Find("ToggleBtn_" + tab).GetComponent<UIBehaivour>().SetToggleIsOn(true);
        Tap(designer.viewRectTranform[tab - 1].Find("View/Item/Btn_" + button).gameObject);
    }

    /// <summary>A finger stroke across the design area, at this height from its middle.</summary>
    static void Stroke(Component surface, float y)
    {
        ExecuteEvents.Execute(surface.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(-45, y) }, ExecuteEvents.beginDragHandler);
        // Nineteen drag events run from x -45 to 45 in steps of 5 at height y; the end event
        // carries no position.
        for (int x = -45; x <= 45; x += 5) ExecuteEvents.Execute(surface.gameObject, new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(surface.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.endDragHandler);
    }

    [Fact]
    public void TheNailDesignerPaintsItsLayersIntoTheSpriteItGivesTheTappedNailOrEveryNail()
    {
        // The tu, zhuangshi and tiezhi big sprites are solid squares, green 60, blue 40 and yellow
        // 20 pixels wide; nail_2_1 is gray and 10 wide.
        Preload(new string[0], ("tu_big_1", Solid(Color.green, 60)), ("zhuangshi_big_1", Solid(Color.blue, 40)), ("tiezhi_big_1", Solid(Color.yellow, 20)), ("nail_2_1", Solid(Color.gray, 10)));
        Lv2BottomPanel_Weldezo4004 panel = Manicure().bottomPanel;
        SpriteRenderer[] nails = panel.nailSpriteRenderer;
        // Shape 2 is chosen first, so the designer works with mask_2; nail 1 is the one opened.
        panel.OnNailSpriteBtnClick(2);
        panel.OpenSingleNailPanel(nails[1]);
        Host.Run(2f);
        Lv4_Weldezo4002_NaliPanel designer = Object.FindObjectOfType<Lv4_Weldezo4002_NaliPanel>();

        // Colour 2 of the view's palette (red) strokes the top and the henna pen the bottom, inside
        // the nail's mask; the pattern, the glitter and a sticker lie on the middle, each over the
        // one before.
        Design(designer, 1, 2);
        Stroke(designer.drawCharacter, 40);
        Design(designer, 2, 1);
        Stroke(designer.drawCharacter, -40);
        Design(designer, 3, 1);
        Design(designer, 5, 1);
        Design(designer, 4, 1);
        Tap(designer.transform.Find("Lv4_Weldezo4002_NaliPanelBG/Lv4_Nali_YesBtn").gameObject);
        Texture2D made = nails[1].sprite.texture;
        // In the made texture, (10,90) lies in the mask's cleared left fifth, (60,90) on the red
        // top stroke and (60,10) on the gray bottom stroke. Layers 60, 40 and 20 wide, centred,
        // put x 25 only in the green pattern, x 35 in the blue glitter over it and x 50 in the
        // yellow sticker over both.
        Assert.Equal(new[] { Color.clear, Color.red, Color.gray, Color.green, Color.blue, Color.yellow },
            new[] { (10, 90), (60, 90), (60, 10), (25, 50), (35, 50), (50, 50) }.Select(p => made.GetPixel(p.Item1, p.Item2)));
        // Only the tapped nail takes the sprite, which is also saved as Nail1; nail 0 stays empty.
        Assert.Same(nails[1].sprite, GlobalData.GetSprite("Nail1"));
        Assert.Null(nails[0].sprite);

        // Once it has closed, another nail opens it again; yes-all gives every nail the made sprite.
        Host.Run(1f);
        // The designer closes within a second of yes; only then is it opened again for nail 0.
        panel.OpenSingleNailPanel(nails[0]);
        Host.Run(2f);
        // A sticker, then the henna pen: touches over the sticker reach the painter.
        designer = Object.FindObjectOfType<Lv4_Weldezo4002_NaliPanel>();
        Design(designer, 4, 1);
        Design(designer, 2, 1);
        Assert.False(designer.trimmingParent.GetChild(0).GetComponent<Image>().raycastTarget);
        Tap(GameObject.Find("Lv4_Nali_YesAllBtn"));
        // Yes-all gives all five nails one and the same non-null sprite, and a second later the
        // designer is gone.
        Assert.NotNull(Assert.Single(nails.Select(n => n.sprite).Distinct()));
        Host.Run(1f);
        Assert.Null(Object.FindObjectOfType<Lv4_Weldezo4002_NaliPanel>());
    }

    [Fact]
    public void TheNailDesignersStickersStayWhereTheyAreDraggedAndOneDraggedOffTheNailIsDeleted()
    {
        // Two 10-pixel stickers, yellow and blue, so they can be told apart in the made texture.
        Preload(new string[0], ("tiezhi_big_1", Solid(Color.yellow, 10)), ("tiezhi_big_2", Solid(Color.blue, 10)));
        Lv2BottomPanel_Weldezo4004 panel = Manicure().bottomPanel;
        // The scene's camera shows a unit a pixel, as the design area is laid out here.
        Camera.main.orthographicSize = Screen.height / 2f;
        panel.OnNailSpriteBtnClick(2);
        panel.OpenSingleNailPanel(panel.nailSpriteRenderer[1]);
        Host.Run(2f);
        Lv4_Weldezo4002_NaliPanel designer = Object.FindObjectOfType<Lv4_Weldezo4002_NaliPanel>();
        Transform stickers = designer.trimmingParent;

        Design(designer, 4, 1);
        Host.Step();
        // Each new sticker becomes the next child of trimmingParent, so GetChild follows the order
        // in which they were picked.
        DragBy(stickers.GetChild(0), new Vector2(-25, 25));
        Design(designer, 4, 2);
        Host.Step();
        DragBy(stickers.GetChild(1), new Vector2(25, -25));
        Design(designer, 4, 1);
        Host.Step();
        // The third sticker is dragged 200 up, off the nail, and is deleted within 1.5 seconds,
        // leaving two.
        DragBy(stickers.GetChild(2), new Vector2(0, 200));
        Host.Run(1.5f);
        Assert.Equal(2, stickers.childCount);

        Tap(designer.transform.Find("Lv4_Weldezo4002_NaliPanelBG/Lv4_Nali_YesBtn").gameObject);
        Texture2D made = panel.nailSpriteRenderer[1].sprite.texture;
        // From the middle (50,50), an offset of -25,25 puts the yellow sticker at (25,75) and
        // 25,-25 puts the blue one at (75,25); the middle itself stays clear.
        Assert.Equal(new[] { Color.yellow, Color.blue, Color.clear },
            new[] { (25, 75), (75, 25), (50, 50) }.Select(p => made.GetPixel(p.Item1, p.Item2)));
    }

    [Fact]
    public void RingDesignCountsItsToolsShakesBuildsTheRingSavesItsStyleAndBringsTheHand()
    {
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        // nailIndex 2 makes the level load mask_2 into its mask material.
        GlobalData.SetInt("nailIndex", 2);
        Preload(new[] { "mask_2", "yanse3", "dabaoshi2", "xiaobaoshi1", "kuanshi_5", "caihui_1" });
        Lv4BottomPanel_Weldezo4004 panel = Place<Lv4BottomPanel_Weldezo4004>(b =>
        {
            b.scrollRect = Ui<ScrollRect>("Scroll");
            b.pages = new[] { Ui<RectTransform>("Intro"), Tabs(4, 5, 6), Tabs(7, 8, 9) };
            // The rows are Tool4 to Tool9, so rectContent[k] is row Tool(k+4); after the intro,
            // the pages hold tabs 4 to 6 and 7 to 9.
            b.rectContent = Enumerable.Range(4, 6).Select(i => Row("Tool" + i)).ToArray();
            b.tools = Renderers("Tool", 6);
            b.otherRing = Renderers("Ring", 3);
            b.panelUp = Ui<RectTransform>("PanelUp");
            b.other = new GameObject("Other");
            b.ringBtn = Ui<Image>("RingBtn");
            b.lookPoint = new GameObject("LookPoint").AddComponent<CameraScale>();
        });
        // All three toolbar items count towards level tool 1, the level's only tool, which needs 3
        // points.
        UIBehaivour[] tools = { Tool("Tool1", 1), Tool("Tool2", 1), Tool("Tool3", 1) };
        SpriteRenderer ring = Renderers("RingBox", 1)[0], hand = Renderers("Hand", 1)[0];
        // The hand starts clear and inactive; next fades it in, as checked below.
        hand.color = Color.clear;
        hand.gameObject.SetActive(false);
        Lv4Scene_Weldezo4004 lv = Level<Lv4Scene_Weldezo4004>(l =>
        {
            l.tool1 = tools[0]; l.tool2 = tools[1]; l.tool3 = tools[2];
            l.bottomPanel = panel;
            l.ringBox = ring.gameObject;
            l.hand = hand.gameObject;
            // A mask material without a shader, used only to receive _MaskTex.
            l.maskMate = new[] { new Material((Shader)null) };
        }, 3);
        Host.Run(1f);
        Assert.Equal(0f, panel.pages[0].anchoredPosition.x);
        Assert.Same(Sp("mask_2").texture, lv.maskMate[0].GetTexture("_MaskTex"));

        // The shaking tool shakes one at a time, also after a spot left mid-shake, then fades its spot out and counts once.
        Lv4Tool2_Weldezo4004 gone = Sprite<Lv4Tool2_Weldezo4004>("Gone");
        Host.Step();
        Hover(gone);
        Host.Run(0.5f);
        // The first spot is destroyed mid-shake. The second must still shake, and only once
        // although it is hovered twice.
        Object.Destroy(gone.gameObject);
        Lv4Tool2_Weldezo4004 spot = Sprite<Lv4Tool2_Weldezo4004>("Spot");
        spot.onComplete.AddListener(lv.AddTool2Count);
        Host.Step();
        Hover(spot);
        Hover(spot);
        Host.Run(3f);
        Assert.Equal(0f, spot.GetComponent<SpriteRenderer>().color.a, 2);
        // The spot's completion plus two more uses make three uses of tool 2, one short of its
        // tick.
        Counts(lv.AddTool2Count, 2);
        Assert.False(Ticked(tools[1]));

        // Each tool ticks on its fourth use; the third tick finishes tool 1, and the ring page shows.
        Counts(lv.AddTool1Count, 4);
        // This fourth use ticks tool 2.
        Counts(lv.AddTool2Count, 1);
        Counts(lv.AddTool3Count, 4);
        Assert.True(Ticked(tools[1]));
        Host.Run(2f);
        Assert.Equal(0f, panel.pages[1].anchoredPosition.x);
        // Row 0's Item3 gives yanse3, row 1's Item2 gives dabaoshi2 after the quick tab picks, and
        // row 2's Item1 gives xiaobaoshi1. The ring's three renderers hold them as dabaoshi2,
        // xiaobaoshi1 and yanse3.
        Tap(panel.rectContent[0].Find("Item3").gameObject);
        Pick(Page(panel.pages[1], 5), Page(panel.pages[1], 6));
        Pick(Page(panel.pages[1], 5));
        OneClick(() => Tap(panel.rectContent[1].Find("Item2").gameObject));
        Pick(Page(panel.pages[1], 6));
        Tap(panel.rectContent[2].Find("Item1").gameObject);

        // Next brings the hand in and the style page with the ring as made.
        Tap(lv.nextBtn.gameObject);
        Host.Run(2f);
        // The ring box fades to alpha 0 and the hand to 1, the ring button shows yanse3 and the
        // camera's orthographic size becomes 3.
        Assert.Equal((0f, 1f), (ring.color.a, hand.color.a));
        Assert.Equal(new[] { Sp("dabaoshi2"), Sp("xiaobaoshi1"), Sp("yanse3") }, panel.otherRing.Select(r => r.sprite));
        Assert.Same(Sp("yanse3"), panel.ringBtn.sprite);
        Assert.Equal(3f, Camera.main.orthographicSize);

        // The style saves the ring type level 6 reads: the plain ring 0, a style 1, none 2.
        foreach (var (item, type) in new[] { (9, 0), (0, 2), (5, 1) })
        {
            // Row 3 is Tool7: Item9 saves 0, Item0 saves 2, and Item5 saves 1 and keeps kuanshi_5
            // as Tool3.
            Tap(panel.rectContent[3].Find("Item" + item).gameObject);
            Assert.Equal(type, GlobalData.GetInt("RingType"));
        }
        Assert.Same(Sp("kuanshi_5"), GlobalData.GetSprite("Tool3"));
        // Tab 8 fills row 4, Tool8, whose Item1 puts caihui_1 on tool renderer 4.
        Tab(panel.pages[2], 8);
        Tap(panel.rectContent[4].Find("Item1").gameObject);
        Assert.Same(Sp("caihui_1"), panel.tools[4].sprite);
        NextGivesTheRewardAndTheMap(lv, 5);
    }

    [Theory]
    [InlineData(0, true, false)]
    [InlineData(1, false, true)]
    [InlineData(2, false, false)]
    public void GloveDesignShowsTheSavedRingGrowsTheGloveWithTheSwayThenShapesDrawsAndDressesIt(int ringType, bool ring0, bool ring1)
    {
        // RingType 0 shows Ring0, 1 shows Ring1 and 2 shows neither, as the theory's rows check.
        GlobalData.SetInt("RingType", ringType);
        GlobalData.SetInt("nailIndex", 2);
        Preload(new[] { "mask_2", "Hand_2", "HandTex_1", "T_1" });
        Lv6Body_Weldezo4004 body = Sprite<Lv6Body_Weldezo4004>("Body");
        body.leftHand = new GameObject("LeftArm").transform;
        body.rightHand = new GameObject("RightArm").transform;
        body.tool1 = new GameObject("Glove").transform;
        // The glove starts at scale 0 and grows with the sways.
        body.tool1.localScale = Vector3.zero;
        UGUIDrawCharacter draw = Ui<UGUIDrawCharacter>("Draw");
        // There is one red pen; the main and temp painters are the same RenderTexturePainter under
        // the drawing surface.
        draw.penColors = new[] { Color.red };
        draw.mainPainter = draw.tempPainter = Ui<RenderTexturePainter>("Painter");
        draw.mainPainter.transform.SetParent(draw.transform);
        Lv6BottomPanel_Weldezo4004 panel = Place<Lv6BottomPanel_Weldezo4004>(b =>
        {
            b.scrollRect = Ui<ScrollRect>("Scroll");
            b.page = new[] { Ui<RectTransform>("Top"), Tabs(1, 2, 3, 4) };
            b.topContent = Enumerable.Range(1, 4).Select(i => Row("Tool" + i)).ToArray();
            b.upPanel = Ui<RectTransform>("UpPanel");
            b.other = new GameObject("Other");
            b.tool1 = Renderers("Shape", 1)[0];
            b.tool3 = Renderers("Texture", 1)[0];
            b.tool4 = Sprite<SpriteRenderer>("Sticker");
            b.tool4Parent = new GameObject("Stickers").transform;
            b.tool2Draw = draw;
            b.tool2PanelGo = draw.gameObject;
        });
        // The panel stays off until the glove has grown, when its other object shows.
        panel.gameObject.SetActive(false);
        SpriteRenderer hand = Renderers("Hand", 1)[0];
        hand.color = Color.clear;
        hand.gameObject.SetActive(false);
        Lv6Scene_Weldezo4004 lv = Level<Lv6Scene_Weldezo4004>(l =>
        {
            l.body = body.transform;
            l.tool1 = body.tool1;
            l.tool1PanelGO = new GameObject("SwayPanel");
            l.tool1PanelGO.SetActive(false);
            l.hand = hand;
            l.bottomPanel = panel;
            l.maskMate = new[] { new Material((Shader)null) };
            l.RingType_0 = new GameObject("Ring0");
            l.RingType_1 = new GameObject("Ring1");
        });
        // This is wired after the level exists, so the body's completion reaches the level's
        // Tool1Complete.
        body.onTool1Complete.AddListener(lv.Tool1Complete);
        Assert.Equal((ring0, ring1), (lv.RingType_0.activeSelf, lv.RingType_1.activeSelf));
        Assert.Same(Sp("mask_2").texture, lv.maskMate[0].GetTexture("_MaskTex"));
        // Starting the level turns the sway panel on.
        Assert.True(lv.tool1PanelGO.activeSelf);

        // Each sway turns the arms and grows the glove; grown, the body gives way to the hand and the tools.
        body.PlayAction();
        // A single sway already turns the left arm.
        Assert.NotEqual(0f, body.leftHand.localRotation.eulerAngles.z);
        // Up to 1000 sways, one step each, until the glove reaches scale 1. Then 2.5 seconds let
        // the body fade out, the hand fade in and the glove rise to y 1.
        for (int i = 0; i < 1000 && body.tool1.localScale.x < 1; i++) { body.PlayAction(); Host.Step(); }
        Host.Run(2.5f);
        Assert.Equal((0f, 1f, 1f), (body.GetComponent<SpriteRenderer>().color.a, hand.color.a, body.tool1.position.y));
        Assert.False(lv.tool1PanelGO.activeSelf);
        Assert.True(panel.other.activeSelf);

        // The tabs shape the hand, draw on the glove, lay a texture on it and stick stickers, each row's 0 clearing.
        Tap(panel.topContent[0].Find("Item2").gameObject);
        Assert.Same(Sp("Hand_2"), panel.tool1.sprite);
        Tab(panel.page[1], 2);
        Tap(panel.topContent[1].Find("Item1").gameObject);
        Stroke(draw, 40);
        // Stroking at height 40 paints red at (50,90), and row 1's Item0 clears it to alpha 0.
        Assert.Equal(Color.red, CommonFunction.RenderTextureToTexture2D(draw.mainPainter.renderTexture).GetPixel(50, 90));
        Tap(panel.topContent[1].Find("Item0").gameObject);
        Assert.Equal(0f, CommonFunction.RenderTextureToTexture2D(draw.mainPainter.renderTexture).GetPixel(50, 90).a);
        Tab(panel.page[1], 3);
        Tap(panel.topContent[2].Find("Item1").gameObject);
        Assert.Same(Sp("HandTex_1"), panel.tool3.sprite);
        // Choosing a texture hides the drawing surface.
        Assert.False(draw.gameObject.activeSelf);
        Pick(Page(panel.page[1], 4), Page(panel.page[1], 1));
        Pick(Page(panel.page[1], 4));
        // Item1 adds one T_1 sticker under tool4Parent, and Item0 removes it within half a second.
        Tap(panel.topContent[3].Find("Item1").gameObject);
        Assert.Equal(1, panel.tool4Parent.childCount);
        Assert.Same(Sp("T_1"), panel.tool4Parent.GetChild(0).GetComponent<SpriteRenderer>().sprite);
        Tap(panel.topContent[3].Find("Item0").gameObject);
        Host.Run(0.5f);
        Assert.Equal(0, panel.tool4Parent.childCount);
        // Level 6 is the last, so NextLv wraps to (6 + 1) % 7 = 0.
        NextGivesTheRewardAndTheMap(lv, 6);
    }
    #endregion
}
