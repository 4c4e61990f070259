/*
 * Tests the level UI panels: the left tool strip sliding in and out on its show and hide messages,
 * the completion tick flying onto a tool frame, the bottom tool panel's fade-in with its shown
 * message and close callback, and the level marker. Each scene is built from named RectTransforms
 * under UIManager's canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class LevelPanelTests : GameTest
{
    /// <summary>
    /// Records the IDs of the messages it is registered for, in order of arrival.
    /// </summary>
    class UiProbe : UIBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }

    static RectTransform Ui(string name, Transform parent, params System.Type[] components)
    {
        GameObject go = new GameObject(name, components);
        go.transform.SetParent(parent, false);
        // The RectTransform comes from the listed components when one is given; otherwise it is
        // added.
        return go.GetComponent<RectTransform>() ?? go.AddComponent<RectTransform>();
    }

    /// <summary>A level's left tool strip as the scene holds it: two frames, two tools, off screen.</summary>
    static LeftPanelBase PlaceLeftPanel()
    {
        RectTransform root = Ui("LeftPanel", UIManager.Instance.Canvas.transform);
        RectTransform content = Ui("LeftPanelContent", root);
        // The content starts at x -300, the hidden position that the hide message returns it to.
        content.anchoredPosition = new Vector2(-300, 0);
        RectTransform bg = Ui("LeftPanelBG", content);
        Transform frames = Ui("BackFrames", bg);
        Transform tools = Ui("Tools", content);
        for (int i = 1; i <= 2; i++)
        {
            Ui("Frame_" + i, frames, typeof(UIBehaivour));
            Ui("Tool_" + i, tools, typeof(UIBehaivour));
        }
        // The panel is added after its children exist, and one step lets it start.
        LeftPanelBase panel = root.gameObject.AddComponent<LeftPanelBase>();
        Host.Step();
        return panel;
    }

    [Fact]
    public void TheLeftStripSlidesInOnItsShowMessageAndOutOnItsHideMessage()
    {
        LeftPanelBase panel = PlaceLeftPanel();
        RectTransform content = (RectTransform)panel.transform.Find("LeftPanelContent");
        UiProbe shown = new GameObject("probe").AddComponent<UiProbe>();
        LockManager.Instance.RegistMsg(shown, 24004);

        // 3135 slides the strip in. Partway through, it blocks no raycasts. Once in, the content,
        // the background and the second tool rest at x 0, raycasts are blocked again and 24004
        // reaches LockManager's listener once.
        UIManager.Instance.SendMsg(new MsgBase(3135));
        Host.Run(0.2f);
        Assert.False(panel.GetComponent<CanvasGroup>().blocksRaycasts);
        Host.Run(2f);
        Assert.Equal(0f, content.anchoredPosition.x);
        Assert.Equal(0f, ((RectTransform)content.Find("LeftPanelBG")).anchoredPosition.x);
        Assert.Equal(0f, ((RectTransform)content.Find("Tools/Tool_2")).anchoredPosition.x, 3);
        Assert.True(panel.GetComponent<CanvasGroup>().blocksRaycasts);
        Assert.Equal(new ushort[] { 24004 }, shown.got);

        // 3136 slides the strip back to -300, and a LeftPanel_ShowLeftPanelMsg brings it in again
        // within half a second.
        UIManager.Instance.SendMsg(new MsgBase(3136));
        Host.Run(1.2f);
        Assert.Equal(-300f, content.anchoredPosition.x);
        UIManager.Instance.SendMsg(new LeftPanel_ShowLeftPanelMsg(0));
        Host.Run(0.5f);
        Assert.Equal(0f, content.anchoredPosition.x);
    }

    [Fact]
    public void ATickMessageFliesTheCompletionTickOntoTheToolButtonWhenTicksAreShown()
    {
        LeftPanelBase panel = PlaceLeftPanel();
        Transform frame = panel.transform.Find("LeftPanelContent/LeftPanelBG/BackFrames/Frame_2");
        Transform popPos = Ui("PopPos", UIManager.Instance.Canvas.transform);

        // With ShowTick off, the tick message leaves the frame empty.
        UIManager.Instance.SendMsg(new LeftPanel_AddTickToBtnMsg(2, popPos));
        Assert.Equal(0, frame.childCount);

        panel.ShowTick = true;
        // The message for tool 2 puts the tick under Frame_2, at the pop position, with its
        // particle playing.
        UIManager.Instance.SendMsg(new LeftPanel_AddTickToBtnMsg(2, popPos));
        Transform tick = frame.Find("CompleteImage(Clone)");
        Assert.Equal(popPos.position, tick.position);
        Assert.True(tick.GetComponentInChildren<ParticleSystem>().isPlaying);

        // After 2.5 seconds the tick sits under LeftPanelContent, its child canvas no longer
        // overrides sorting and the particle has stopped.
        Host.Run(2.5f);
        Assert.Same(panel.transform.Find("LeftPanelContent"), tick.parent);
        Assert.False(tick.GetChild(0).GetComponent<Canvas>().overrideSorting);
        Assert.False(tick.GetComponentInChildren<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void TheBottomToolPanelFadesInReportsItHasShownAndClosesWithItsCallback()
    {
        UiProbe probe = new GameObject("probe").AddComponent<UiProbe>();
        probe.RegistSelf(probe, MessageDefine.MSG_Tool_BottomPanel_Showed);
        int closed = 0;
        // The last argument is the close callback. The panel opens at alpha 0 and has sent nothing
        // yet.
        BottomPanelBase panel = PanelBase.OpenPanel<BottomPanelBase>("BottomToolPanel", PanelLayer.Front, 0, null, new UnityAction(() => closed++));
        Assert.Equal(0f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Empty(probe.got);

        Host.Run(0.5f);
        Assert.Equal(1f, panel.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(new[] { MessageDefine.MSG_Tool_BottomPanel_Showed }, probe.got);

        // Closing destroys the panel within two seconds, runs the callback exactly once and logs
        // no exception.
        panel.Close();
        Assert.True(Host.RunUntil(() => panel == null, 2f));
        Assert.Equal(1, closed);
        Assert.DoesNotContain(Host.log, line => line.StartsWith("Exception"));
    }

    [Fact]
    public void TheLevelMarkerShowsTheCurrentLevel()
    {
        GlobalData.SetInt("CurrLv", 2);
        RectTransform mid = Ui("Mid", Ui("LevelShow", UIManager.Instance.Canvas.transform));
        for (int i = 1; i <= 3; i++) Ui("Lv" + i, mid, typeof(Image)).gameObject.SetActive(false);
        // midRoot is set before the first step. CurrLv 2 leaves only the second marker, Lv2,
        // active.
        mid.parent.gameObject.AddComponent<LevelShowPanel>().midRoot = mid;
        Host.Step();

        Assert.Equal(new[] { false, true, false }, new[] { mid.GetChild(0).gameObject.activeSelf, mid.GetChild(1).gameObject.activeSelf, mid.GetChild(2).gameObject.activeSelf });
    }
}
