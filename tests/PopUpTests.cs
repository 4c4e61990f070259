/*
 * Tests the pop-up panels: the shared fade-and-pop show and close with their sounds and callbacks,
 * and the hand picker, confirm dialog, second pop-up, rate prompts, reward chest, talk line and
 * info box. The Sounds probe listens on the audio block and records each sound name asked for, so
 * the tests can check which sounds a panel played and in what order. Each test opens a panel with
 * OpenPanel, gives the animation time with Host.Run, taps a button by its path under the panel,
 * and checks the callbacks and that the panel was destroyed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PopUpTests : GameTest
{
    /// <summary>Stands on the audio block and notes the name of each sound asked for.</summary>
    class Sounds : AudioBase
    {
        public List<string> names = new List<string>();
        /// <summary>
        /// Registering in Awake, which runs inside AddComponent, means the probe listens before any
        /// panel in the test opens.
        /// </summary>
        void Awake() { RegistSelf(this, (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO); }
        public override void ProcessEvent(MsgBase m) { names.Add(((PlayAudioMsg)m).audioname); }
    }

    readonly Sounds sounds;

    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with an empty list of sound
    /// names.
    /// </summary>
    public PopUpTests() { sounds = new GameObject("Sounds").AddComponent<Sounds>(); }

    static void Click(Component panel, string path)
    {
        Tap(panel.transform.Find(path).gameObject);
    }

    [Fact]
    public void APopUpFadesItsBackdropPopsItsBoxAndClosesWithItsCallbacks()
    {
        List<string> calls = new List<string>();
        // After the 0 delay come the show callback, the close callback and null for the hand
        // callback.
        SelectHandPanel panel = PanelBase.OpenPanel<SelectHandPanel>("SelectHandPanel", PanelLayer.Front, 0,
            new UnityAction(() => calls.Add("show")), new UnityAction(() => calls.Add("close")), null);
        Transform bg = panel.transform.Find("SelectHandPanelBG");
        Host.Step();
        // One step in, the box is still scaled to (0, 0, 1). By 1.2 seconds the backdrop is at
        // alpha 0.6, the box is at full size, "Pop" has played and the show callback has run once.
        Assert.Equal(new Vector3(0, 0, 1), bg.localScale);

        Host.Run(1.2f);
        Assert.Equal(0.6f, panel.GetComponent<Image>().color.a, 3);
        Assert.Equal(Vector3.one, bg.localScale);
        Assert.Equal(new[] { "Pop" }, sounds.names);
        Assert.Equal(new[] { "show" }, calls);

        // Closing twice plays "Closebtn" once and runs the close callback once. The box shrinks
        // back to (0, 0, 1) before the panel is destroyed.
        panel.Close();
        panel.Close();
        Host.Run(1f);
        Assert.True(panel == null);
        Assert.Equal(new Vector3(0, 0, 1), bg.localScale);
        Assert.Equal(new[] { "Pop", "Closebtn" }, sounds.names);
        Assert.Equal(new[] { "show", "close" }, calls);
    }

    [Fact]
    public void TheHandPickerCallsBackWithTheChosenHandAndCloses()
    {
        int chosen = 0;
        // The last argument receives the chosen hand; tapping HandBtn_3 must pass 3 and close the
        // picker.
        SelectHandPanel panel = PanelBase.OpenPanel<SelectHandPanel>("SelectHandPanel", PanelLayer.Front, 0, null, null, new UnityAction<int>(i => chosen = i));
        Host.Run(1.2f);
        Click(panel, "SelectHandPanelBG/HandBtn_3");
        Host.Run(1f);

        Assert.Equal(3, chosen);
        Assert.True(panel == null);
    }

    [Theory]
    [InlineData("BackHomePanel", "Quit_YesBtn", "yes")]
    [InlineData("SelectCheckPanel", "Quit_NoBtn", "no")]
    public void TheConfirmDialogRunsTheChosenActionOnceAndCloses(string view, string button, string expected)
    {
        List<string> calls = new List<string>();
        // The yes and no actions follow the delay. Each row checks that only the action for the
        // tapped button runs, once.
        QuitPanel panel = PanelBase.OpenPanel<QuitPanel>(view, PanelLayer.Tips, 0,
            new UnityAction(() => calls.Add("yes")), new UnityAction(() => calls.Add("no")));
        Host.Run(1.2f);
        Click(panel, "QuitBG/" + button);
        Host.Run(1f);

        Assert.Equal(new[] { expected }, calls);
        Assert.True(panel == null);
    }

    [Fact]
    public void TheSecondPopUpClosesOnItsMessage()
    {
        int closed = 0;
        SecondPopPanel panel = PanelBase.OpenPanel<SecondPopPanel>("SecondPopPanel", PanelLayer.Front, 0,
            null, new UnityAction(() => closed++), null, new UnityAction<MonoBehaviour>(m => { }));
        Host.Run(1f);
        UIManager.Instance.SendMsg(new MsgBase(MsgIDDefine.PopPanelClose));
        Host.Run(1f);

        Assert.Equal(1, closed);
        Assert.True(panel == null);
    }

    [Fact]
    public void RateCallsTheStoreAndNotNowOpensTheFollowUpWhoseNotNowJustCloses()
    {
        // RateUsCount counts calls to the store. SureBtn adds one and leaves the prompt open.
        // NotNow closes the first prompt and opens the RateUsPanel_NotNow follow-up, whose own
        // NotNow simply closes it.
        int before = PluginManager.Instance.RateUsCount;
        RatePanel why = PanelBase.OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips);
        Host.Run(1.5f);
        Click(why, "RateusBg/SureBtn");
        Assert.Equal(before + 1, PluginManager.Instance.RateUsCount);

        Click(why, "RateusBg/NotNowBtn");
        Host.Run(1.5f);
        Assert.True(why == null);
        RatePanel notNow = GameObject.Find("RateUsPanel_NotNow(Clone)").GetComponent<RatePanel>();

        Click(notNow, "RateusBg/NotNowBtn");
        Host.Run(1.5f);
        Assert.True(notNow == null);
        Assert.Empty(Object.FindObjectsOfType<RatePanel>());
    }

    [Fact]
    public void TheRateCloseCallbackRunsOnceWhenNotNowLeadsToTheFollowUp()
    {
        int closed = 0;
        RatePanel why = PanelBase.OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips, 0, new UnityAction(() => closed++));
        Host.Run(1.5f);
        Click(why, "RateusBg/NotNowBtn");
        Host.Run(1.5f);
        // The close callback is held back while the follow-up is open, staying at 0, and runs once
        // when the follow-up closes.
        Assert.Equal(0, closed);
        Click(GameObject.Find("RateUsPanel_NotNow(Clone)").GetComponent<RatePanel>(), "RateusBg/NotNowBtn");
        Host.Run(1.5f);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void ShowRateUsPanelOpensThePromptWhenItsKeySaysSoOnce()
    {
        ShowRateUsPanel show = new GameObject("ShowRateUs").AddComponent<ShowRateUsPanel>();
        // With the key at 1 the prompt opens. After it is closed the key reads 2, and a second
        // call opens nothing.
        GlobalData.SetInt("ShowRateUs", 1);
        show.ShowRatePanel();
        Host.Run(1.5f);
        RatePanel prompt = Object.FindObjectOfType<RatePanel>();
        Assert.Equal("RateUsPanel_Why(Clone)", prompt.name);

        Click(prompt, "RateusBg/CloseBtn");
        Host.Run(1.5f);
        show.ShowRatePanel();
        Host.Run(0.5f);
        Assert.Equal(2, GlobalData.GetInt("ShowRateUs"));
        Assert.Empty(Object.FindObjectsOfType<RatePanel>());
    }

    [Fact]
    public void TheRewardChestOpensOnATapAndItsCloseRunsTheAction()
    {
        int loaded = 0;
        RewardPopPanel panel = PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Front, 0, null, new UnityAction(() => loaded++));
        // The chest needs 3.5 seconds before it takes a tap. The tapped box switches to its open
        // sprite, and the panel then closes by itself within 5 seconds, running the load action
        // exactly once.
        Host.Run(3.5f);
        Click(panel, "RewardPopPanelBG/Blocks/BoxBlock_2/Box_2");
        Host.Run(1f);
        Assert.Equal("BoxOpen_2", GameObject.Find("Box_2").GetComponent<Image>().sprite.name);
        Assert.Equal(0, loaded);

        Assert.True(Host.RunUntil(() => panel == null, 5f));
        Assert.Equal(1, loaded);
    }

    [Fact]
    public void TheTalkPanelShowsALineWithItsIconAndHidesOnItsCloseMessage()
    {
        TalkPanel panel = PanelBase.OpenPanel<TalkPanel>("TalkPanel", PanelLayer.Front);
        Sprite face = Resources.Load<Sprite>("Lauren");
        Host.Run(0.5f);
        int typed = 0;
        // The message carries the line, the icon and a callback, which runs once the line has been
        // typed, here within half a second.
        UIManager.Instance.SendMsg(new TalkPanel_SayMsg("Pick a colour!", face) { onPlayComplete = () => typed++ });
        Host.Run(0.5f);
        Assert.Equal(1, typed);
        Assert.Equal("Pick a colour!", panel.transform.Find("Text").GetComponent<Text>().text);
        Assert.Same(face, panel.transform.Find("IconFrame/Icon").GetComponent<Image>().sprite);

        // The close message alone destroys the panel.
        UIManager.Instance.SendMsg(new TalkPanel_CloseMsg());
        Host.Run(0.5f);
        Assert.True(panel == null);
    }

    [Fact]
    public void TheInfoPanelShowsItsTextAndAnswersYesOrNo()
    {
        // The box does not close itself: its caller closes it from the answer, after which its close
        // callback runs.
        List<string> calls = new List<string>();
        foreach (string button in new[] { "YesBtn", "NoBtn" })
        {
            InfoPanel panel = null;
            // panel is declared first so the answer callback can close the very box it belongs to.
            panel = PanelBase.OpenPanel<InfoPanel>("InfoPanel", PanelLayer.Tips, 0, null, new UnityAction(() => calls.Add("closed")),
                new UnityAction<bool>(yes => { calls.Add(yes ? "yes" : "no"); panel.Close(); }), "Go home?");
            Assert.Equal("Go home?", panel.transform.Find("InfoPanelBG/Text").GetComponent<Text>().text);
            Host.Run(1.2f);
            // A second show leaves one answer to a click.
            panel.Show();
            Host.Run(1.2f);
            Click(panel, "InfoPanelBG/" + button);
            // Each round must end with the box destroyed within 2 seconds. The recorded order is
            // the answer first, then the close callback.
            Assert.True(Host.RunUntil(() => panel == null, 2f));
        }
        Assert.Equal(new[] { "yes", "closed", "no", "closed" }, calls);
    }
}
