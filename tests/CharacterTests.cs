/*
 * Tests the character components that react to messages: arrow and finger hints, bubble and pop
 * tips, a lotion that fades layer by layer as it is rubbed, and an audio box that sounds while
 * soap or a towel touches it. Two probes record what reaches them. AudioProbe registers for the
 * play and stop audio IDs and turns each message into a short text, and Probe keeps message IDs.
 * Make builds a character whose named children carry the renderer, image and UIBehaivour
 * components. Drags go straight to handlers through ExecuteEvents, with Host stepping frames in
 * between.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CharacterTests : GameTest
{
    /// <summary>
    /// Anything that is not a PlayAudioMsg is cast to StopAudioMsg, so only those two types may
    /// reach the probe. A play by name records the name, and otherwise the number.
    /// </summary>
    class AudioProbe : AudioBase { public List<string> got = new List<string>(); public override void ProcessEvent(MsgBase m) { got.Add(m is PlayAudioMsg p ? "play " + (p.audioname ?? p.audioNumber.ToString()) : "stop " + ((StopAudioMsg)m).audioNumber); } }
    class Probe : CharacterBase { public List<ushort> got = new List<ushort>(); public override void ProcessEvent(MsgBase m) { got.Add(m.msgID); } }

    /// <summary>
    /// The component is added only after the children exist, so its setup can find them.
    /// </summary>
    static T Make<T>(string name, params string[] children) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        foreach (string c in children) new GameObject(c, typeof(RectTransform), typeof(SpriteRenderer), typeof(Image), typeof(UIBehaivour)).transform.SetParent(go.transform);
        return go.AddComponent<T>();
    }

    static AudioProbe Audio()
    {
        AudioProbe audio = new GameObject("audio").AddComponent<AudioProbe>();
        // Because only these two IDs are registered, the probe sees just the play and stop audio
        // messages that characters send.
        audio.RegistSelf(audio, (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO, (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO);
        return audio;
    }

    [Fact]
    public void ArrowAndFingerHintsShowAndHideForTheirTag()
    {
        ArrowCharacter arrow = Make<ArrowCharacter>("Arrow9", "Arrow");
        arrow.arrowTag = ArrowCharacterTag.ArrowCharacterTag_9;
        FingerCharacter finger = Make<FingerCharacter>("Index", "Finger");
        finger.fingerTag = FingerTag.L_Index;
        Host.Step();
        GameObject arrowGo = arrow.transform.GetChild(0).gameObject, fingerGo = finger.transform.GetChild(0).gameObject;
        // After the first frame, both hints are expected to start hidden.
        Assert.False(arrowGo.activeSelf || fingerGo.activeSelf);

        // Messages for other tags, arrow 1 and the right index, must leave both hints hidden. The
        // finger messages are sent through arrow yet are expected to reach finger.
        arrow.SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_1));
        arrow.SendMsg(new ShowFingerMsg(FingerTag.R_Index));
        Assert.False(arrowGo.activeSelf || fingerGo.activeSelf);
        arrow.SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_9));
        // ALL is expected to show every finger, including L_Index.
        arrow.SendMsg(new ShowFingerMsg(FingerTag.ALL));
        Assert.True(arrowGo.activeSelf && fingerGo.activeSelf);
        arrow.SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_9));
        arrow.SendMsg(new HideFingerMsg(FingerTag.L_Index));
        Assert.False(arrowGo.activeSelf || fingerGo.activeSelf);
    }

    [Fact]
    public void BubbleTipsPopInAndOutOnceAndPopTipsSlideAndChangeSprite()
    {
        BubbleTipsCharacter bubble = Make<BubbleTipsCharacter>("Bubble", "finger");
        bubble.roteteSpeed = 30;
        PopTipsCharacter pop = Make<PopTipsCharacter>("PopTipsCharacter", "PopTips");
        Host.Step();
        Transform finger = bubble.transform.GetChild(0);
        // The bubble's finger child starts at zero scale, so it is not visible.
        Assert.Equal(Vector3.zero, finger.localScale);

        bubble.SendMsg(new MsgBase(MessageDefine.MSG_CharacterCloseEyesShow));
        pop.SendMsg(new ShowPopTips());
        Host.Run(1.0f);
        Assert.Equal(Vector3.one, finger.localScale);
        // With roteteSpeed set, the bubble is expected to have turned by the end of the second.
        Assert.True(bubble.transform.eulerAngles.z > 0);
        // Once shown, the pop tip sits at (-81, 198) tilted by 20 degrees. Hiding moves it back to
        // x 0 at 340 degrees, which is the same as -20.
        Assert.Equal(new Vector2(-81, 198), ((RectTransform)pop.transform).anchoredPosition);
        Assert.Equal(20f, pop.transform.eulerAngles.z, 3);

        bubble.SendMsg(new MsgBase(MessageDefine.MSG_CharacterCloseEyesHide));
        pop.SendMsg(new HidePopTips());
        Sprite sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        pop.SendMsg(new ChangePopTipsSripteMsg(sprite));
        Host.Run(1.0f);
        Assert.Equal(Vector3.zero, finger.localScale);
        Assert.Equal(new Vector2(0, 198), ((RectTransform)pop.transform).anchoredPosition);
        Assert.Equal(340f, pop.transform.eulerAngles.z, 3);
        Assert.Same(sprite, pop.transform.GetChild(0).GetComponent<Image>().sprite);

        // Once hidden, the bubble never shows again.
        bubble.SendMsg(new MsgBase(MessageDefine.MSG_CharacterCloseEyesShow));
        Host.Run(1.0f);
        Assert.Equal(Vector3.zero, finger.localScale);
    }

    [Fact]
    public void LotionDroppedAndRubbedFadesItsLayersInTurnThenSwitchesThePanelOff()
    {
        AudioProbe audio = Audio();
        Probe eyes = new GameObject("eyes").AddComponent<Probe>();
        eyes.RegistSelf(eyes, MessageDefine.MSG_CharacterCloseEyesShow, MessageDefine.MSG_CharacterCloseEyesHide, MessageDefine.MSG_RubSuds);
        LotionCharacter lotion = Make<LotionCharacter>("Hand", "lotion1", "lotion2", "lotion3");
        // The 100 by 100 collider around the origin is the drop area, and the tool starts outside
        // it at (0, 300).
        lotion.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(100, 100);
        SpriteRenderer[] layers = lotion.GetComponentsInChildren<SpriteRenderer>();
        // All three layers start invisible; the drop must raise the first layer to full alpha.
        foreach (SpriteRenderer r in layers) r.color = new Color(1, 1, 1, 0);
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        GameObject panel = new GameObject("TouchPanel", typeof(RectTransform), typeof(Image), typeof(TipsTouchPanel));
        panel.transform.SetParent(canvas.transform);
        // ToolBase with UGUIDrag makes this the lotion tool; the drag below carries it from (0,
        // 300) onto the hand.
        GameObject tool = new GameObject("Lotion", typeof(RectTransform), typeof(Image), typeof(ToolBase), typeof(UGUIDrag));
        tool.transform.position = new Vector3(0, 300);
        Host.Step();

        PointerEventData data = new PointerEventData(null) { position = new Vector2(0, 300) };
        ExecuteEvents.Execute(tool, data, ExecuteEvents.beginDragHandler);
        data.position = Vector2.zero;
        ExecuteEvents.Execute(tool, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(tool, data, ExecuteEvents.endDragHandler);
        Host.Run(0.6f);
        Assert.Equal(1f, layers[0].color.a, 3);
        // After the drop, the touch panel takes raycasts, so rubbing reaches it.
        Assert.True(panel.GetComponent<Image>().raycastTarget);

        float[] stageEnds = new float[3];
        for (int frame = 1; frame <= 200; frame++)
        {
            // x swings between 10 and 0 on alternate frames, giving a 10 unit rub each frame.
            data.position = new Vector2(frame % 2 * 10, 0);
            ExecuteEvents.Execute(panel, data, ExecuteEvents.dragHandler);
            Host.Step();
            // stageEnds records the first frame at which each stage finishes: layer 1 fully white
            // with layer 0 clear, then layer 2 white with layer 1 clear, and finally the panel no
            // longer taking raycasts. The assertion below needs these frames to come in that
            // order.
            if (stageEnds[0] == 0 && layers[1].color == Color.white) { stageEnds[0] = frame; Assert.Equal(0f, layers[0].color.a, 3); }
            if (stageEnds[1] == 0 && layers[2].color == Color.white) { stageEnds[1] = frame; Assert.Equal(0f, layers[1].color.a, 3); }
            if (stageEnds[2] == 0 && !panel.GetComponent<Image>().raycastTarget) stageEnds[2] = frame;
        }
        Assert.True(0 < stageEnds[0] && stageEnds[0] < stageEnds[1] && stageEnds[1] < stageEnds[2], string.Join(",", stageEnds));
        Assert.True(layers[2].color.a < 0.05f);
        // The rub sound and suds come at most every 2 s of rubbing.
        Assert.Equal(new[] { "play CatchTool", "play PlaySoundEffect_011" }, audio.got.GetRange(0, 2));
        Assert.InRange(audio.got.FindAll(s => s == "play PlaySoundEffect_003").Count, 3, 4);
        // The eyes probe must receive the close-eyes show first and the hide last, with any
        // MSG_RubSuds messages in between.
        Assert.Equal(MessageDefine.MSG_CharacterCloseEyesShow, eyes.got[0]);
        Assert.Equal(MessageDefine.MSG_CharacterCloseEyesHide, eyes.got[eyes.got.Count - 1]);
    }

    [Fact]
    public void SoapOrTowelTouchingTheAudioBoxPlaysItsSoundUntilItLeavesOrIsDropped()
    {
        AudioProbe audio = Audio();
        AudioBoxCharacter box = Make<AudioBoxCharacter>("Basin");
        box.audioNumber1 = AudioNumber.PlaySoundEffect_001;
        box.audioNumber2 = AudioNumber.PlaySoundEffect_002;
        // A trigger collider, so objects placed over the box count as touching it.
        box.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        GameObject soap = new GameObject("Soap", typeof(BoxCollider2D)) { tag = "Soap" };
        GameObject towel = new GameObject("Towel", typeof(BoxCollider2D)) { tag = "Towel" };
        // The cup has no tag, so moving it onto the box together with the soap must add nothing to
        // the list.
        GameObject cup = new GameObject("Cup", typeof(BoxCollider2D));
        soap.transform.position = towel.transform.position = cup.transform.position = new Vector3(5, 0);
        Host.Step();

        soap.transform.position = Vector3.zero;
        cup.transform.position = Vector3.zero;
        Host.Step();
        // The soap leaving stops sound 1; the towel arriving then starts sound 2.
        soap.transform.position = new Vector3(5, 0);
        Host.Step();
        towel.transform.position = Vector3.zero;
        Host.Step();
        // A drop message for Basin with tag None is expected to stop the towel's sound while the
        // towel still touches the box.
        box.SendMsg(new TiggerCharacter_OnDropMsg("Basin", TiggerCharacterTag.None));

        // Soap maps to audioNumber1 and Towel to audioNumber2.
        Assert.Equal(new[] { "play PlaySoundEffect_001", "stop PlaySoundEffect_001", "play PlaySoundEffect_002", "stop PlaySoundEffect_002" }, audio.got);
    }
}
