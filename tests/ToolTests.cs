/*
 * Sends pointer events straight to tools, the touch panel and a paint checker, and checks which
 * callbacks and messages each one triggers. Target records the ActionToolCharacter hooks it
 * receives, and Probe records the IDs of the messages it registered for, so both lists show the
 * order of events. Targets are placed as objects with a 100-by-100 BoxCollider2D, and a tool is a
 * UI object with ToolBase and UGUIDrag. One Host.Step runs before the events, so every component
 * has finished its setup by then.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ToolTests : GameTest
{
    /// <summary>
    /// Each override appends one entry to calls, so one shared list can interleave with other
    /// recorders.
    /// </summary>
    class Target : ActionToolCharacter
    {
        public List<string> calls = new List<string>();
        protected override void OnHover(GameObject go) { calls.Add("hover " + go.name); }
        protected override void OnCharacterHoverBegin(MsgBase m) { calls.Add("begin"); }
        protected override void OnCharacterHoverOut(MsgBase m) { calls.Add("out"); }
        protected override void OnCharacterDrop(MsgBase m) { calls.Add("drop"); }
        protected override void OnTipTouchPanel_Draging(MsgBase m) { calls.Add("panel " + ((TipsTouchPanel_DragingMsg_CharacterMsg)m).srccenPos.x); }
    }

    /// <summary>
    /// Keeps every message ID as text, plus the last message, so a test can read a message's
    /// fields.
    /// </summary>
    class Probe : CharacterBase { public List<string> got = new List<string>(); public MsgBase last; public override void ProcessEvent(MsgBase m) { got.Add(m.msgID.ToString()); last = m; } }
    /// <summary>
    /// The log field must be set before any message arrives; it is meant to share a list with a
    /// Target.
    /// </summary>
    class UiProbe : UIBase { public List<string> log; public override void ProcessEvent(MsgBase m) { log.Add("ui " + ((TipsTouchPanel_DragingMsg_UIMsg)m).srccenPos.x); } }

    static PointerEventData At(float x, float y) { return new PointerEventData(EventSystem.current) { position = new Vector2(x, y) }; }

    /// <summary>
    /// The 100-unit box around (x, y) is the area in which a dragged tool counts as over this
    /// target.
    /// </summary>
    static Target MakeTarget(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y);
        go.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        return go.AddComponent<Target>();
    }

    static GameObject MakeTool()
    {
        GameObject tool = new GameObject("Soap", typeof(RectTransform), typeof(Image), typeof(ToolBase), typeof(UGUIDrag));
        return tool;
    }

    [Fact]
    public void DraggingAToolHoversTargetsDropsOnThemAndGoesBack()
    {
        Target target = MakeTarget("Hand", 300, 300);
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        probe.RegistSelf(probe, ToolBase_ToolBeginDragMsg.ID, ToolBase_ToolDragingMsg.ID, ToolBase_ToolEndDragMsg.ID);
        GameObject tool = MakeTool();
        Host.Step();

        ExecuteEvents.Execute(tool, At(10, 0), ExecuteEvents.beginDragHandler);
        // The tool keeps its grab offset: grabbed at (10, 0) while at the origin, it lies 10 left
        // of the pointer. At (150, 0) it is at (140, 0), outside; at (290, 300) and (310, 310) it
        // is inside the box spanning 250 to 350; at (0, 100) it is out again; and it ends at (290,
        // 290), inside.
        foreach (Vector2 p in new[] { new Vector2(150, 0), new Vector2(300, 300), new Vector2(320, 310), new Vector2(10, 100), new Vector2(300, 290) })
            ExecuteEvents.Execute(tool, At(p.x, p.y), ExecuteEvents.dragHandler);
        Assert.Equal(new Vector3(290, 290), tool.transform.position);
        ExecuteEvents.Execute(tool, At(300, 290), ExecuteEvents.endDragHandler);

        // A target gets begin only when the tool enters it, a hover for each drag inside, out when
        // the tool leaves, and drop on release inside.
        Assert.Equal(new[] { "begin", "hover Soap", "hover Soap", "out", "begin", "hover Soap", "drop" }, target.calls);
        // One begin-drag message, one per drag call (five), and one end message.
        Assert.Equal(new[] { "15009", "15010", "15010", "15010", "15010", "15010", "15011" }, probe.got);
        // After release the tool returns to its start within 0.3 seconds.
        Host.Run(0.3f);
        Assert.Equal(Vector3.zero, tool.transform.position);

        // Let go away from any target: no drop, and back again.
        ExecuteEvents.Execute(tool, At(0, 0), ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(tool, At(100, 500), ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(tool, At(100, 500), ExecuteEvents.endDragHandler);
        Host.Run(0.3f);
        Assert.Equal(Vector3.zero, tool.transform.position);
        // Released outside any target, no new call is added, so the last entry is still the
        // earlier drop.
        Assert.Equal("drop", target.calls[target.calls.Count - 1]);
    }

    [Fact]
    public void OnlyCharactersOfTheToolsTagTakeItsHoverAndDrop()
    {
        Target other = MakeTarget("Hand", 300, 300);
        // This tag differs from the tool's, so the target should take only the direct hover call.
        other.tiggerTag = TiggerCharacterTag.TiggerCharacterTag_1;
        GameObject tool = MakeTool();
        Host.Step();

        ExecuteEvents.Execute(tool, At(0, 0), ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(tool, At(300, 300), ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(tool, At(300, 300), ExecuteEvents.endDragHandler);

        // The UGUIDrag call reaches the collider's object whatever the tag; the messages do not.
        Assert.Equal(new[] { "hover Soap" }, other.calls);
    }

    [Fact]
    public void TouchPanelCatchesThePointerOnlyWhileActiveAndHandsDragsToUiAndCharacters()
    {
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        GameObject panel = new GameObject("TouchPanel", typeof(RectTransform), typeof(Image), typeof(TipsTouchPanel));
        panel.transform.SetParent(canvas.transform);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(750, 1334);
        List<string> log = new List<string>();
        UiProbe ui = new GameObject("ui").AddComponent<UiProbe>();
        ui.log = log;
        ui.RegistSelf(ui, (ushort)TipsTouchPanelMsgID.DragingMsg_UIMsg);
        // Both targets sit far off at x 5000, away from the pointer, and only the first is
        // switched on to take touch panel messages.
        Target listening = MakeTarget("A", 5000, 0), deaf = MakeTarget("B", 5000, 0);
        Host.Step();
        listening.IsRecvTipPanelMsg = true;
        // The target's calls now share the UI probe's list, so the log shows which of the two
        // handlers ran first.
        listening.calls = log;
        List<RaycastResult> hits = new List<RaycastResult>();
        EventSystem es = new GameObject("EventSystem").AddComponent<EventSystem>();

        // Before activation the panel takes no raycast, so nothing is hit.
        es.RaycastAll(At(10, 10), hits);
        Assert.Empty(hits);
        listening.SendMsg(new TipsTouchPanel_ActiveTouchPanelMsg());
        es.RaycastAll(At(10, 10), hits);
        Assert.Equal(panel, Assert.Single(hits).gameObject);

        ExecuteEvents.Execute(panel, At(40, 50), ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(panel, At(60, 50), ExecuteEvents.dragHandler);
        // The UI message comes before the character one, and both carry the pointer x of the drag
        // call, 60.
        Assert.Equal(new[] { "ui 60", "panel 60" }, log);
        // The target not switched on gets nothing.
        Assert.Empty(deaf.calls);

        // Deactivating the panel stops it taking raycasts again.
        listening.SendMsg(new MsgBase(MessageDefine.MSG_UnActive_TouchPanel));
        es.RaycastAll(At(10, 10), hits);
        Assert.Empty(hits);
    }

    [Fact]
    public void APaintCheckerToolDrawsOnlyOnceDrawingIsOnAndSendsItsTipsScreenPointThenItsEnd()
    {
        // Camera.main must exist, because the checker works out the tip's screen point through it.
        new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        probe.RegistSelf(probe, PaintCheckerCharacter_OnDrawingMsg.ID, PaintCheckerCharacter_OnEndDrawMsg.ID);
        GameObject pen = new GameObject("Pen", typeof(RectTransform), typeof(Image), typeof(UGUIDrag), typeof(PaintCheckerToolBase));
        PaintCheckerToolBase checker = pen.GetComponent<PaintCheckerToolBase>();
        // The tip sits at (1, 2) inside the pen, so its screen point differs from the pen's own
        // position.
        checker.drawPoint = new GameObject("Tip").transform;
        checker.drawPoint.SetParent(pen.transform);
        checker.drawPoint.localPosition = new Vector3(1, 2);
        Host.Step();

        ExecuteEvents.Execute(pen, At(0, 0), ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(pen, At(30, 0), ExecuteEvents.dragHandler);
        // Dragging while isStartDraw is false sends nothing.
        Assert.Empty(probe.got);
        checker.isStartDraw = true;
        ExecuteEvents.Execute(pen, At(50, 20), ExecuteEvents.dragHandler);
        // The drawing message carries the main camera's screen point of the tip's world position.
        Assert.Equal(Camera.main.WorldToScreenPoint(checker.drawPoint.position), ((PaintCheckerCharacter_OnDrawingMsg)probe.last).screenPos);
        ExecuteEvents.Execute(pen, At(50, 20), ExecuteEvents.endDragHandler);
        // Exactly one drawing message and one end message, with the end sent on release.
        Assert.Equal(new[] { "15430", "15431" }, probe.got);
    }
}
