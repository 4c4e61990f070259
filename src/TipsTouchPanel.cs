/*
 * Turns the panel into a touch catcher. Its Image ignores raycasts until an activate message
 * arrives, and a deactivate message turns that off again. While it catches input, each drag phase
 * reports the screen position twice, first as a UI message, then as a character message. The six
 * message objects are made on first use and reused, so every send passes the same instance with
 * its position overwritten. The small message classes below fix their id in the constructor and
 * carry a screen position or a target tag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TipsTouchPanel : PanelBase////存储鼠标点击的位置
{
    void Start()
    {
        msgIDs = new ushort[] {
           (ushort)TipsTouchPanelMsgID.ActiveTouchPanelMsg,
        (ushort)TipsTouchPanelMsgID.UnactiveTouchPanelMsg,
        };
        RegistSelf(this, msgIDs);
        // Needs an Image on the same GameObject; without one, the next line throws.
        imageCast = GetComponent<Image>();
        // Starts off, so pointer events reach whatever lies beneath until ActiveTouchPanelMsg
        // arrives.
        imageCast.raycastTarget = false;
    }
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        // Any other registered id falls through the switch and does nothing beyond the base
        // handling.
        switch (tmpMsg.msgID)
        {
            case ((ushort)TipsTouchPanelMsgID.ActiveTouchPanelMsg):
                ActiveTouchPanel();
                break;
            case ((ushort)TipsTouchPanelMsgID.UnactiveTouchPanelMsg):
                UnActiveTouchPanel();

                break;


        }
    }
    void ActiveTouchPanel()
    {
        // With raycasts on, the Image can receive the begin, drag and end events handled below.
        imageCast.raycastTarget = true;
    }
    void UnActiveTouchPanel()
    {
        imageCast.raycastTarget = false;
    }
    /// <summary>
    /// 拖动中
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        // The Vector2 screen position is widened to Vector3 with z set to 0, and both messages get
        // the same value.
        DragingMsgUI.srccenPos = DragingMsgCharacter.srccenPos = eventData.position;
        // A receiver that keeps this message sees its position change on the next drag event,
        // since the same object is sent again; copy srccenPos to keep it.
        SendMsg(DragingMsgUI);
        SendMsg(DragingMsgCharacter);
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        // Begin and end follow the same pattern as OnDrag, each with its own pair of reused
        // messages.
        DragBeginMsgCharacter.srccenPos = DragBeginMsgUI.srccenPos = eventData.position;
        SendMsg(DragBeginMsgUI);
        SendMsg(DragBeginMsgCharacter);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        DragEndMsgUI.srccenPos = DragEndMsgCharacter.srccenPos = eventData.position;
        SendMsg(DragEndMsgUI);
        SendMsg(DragEndMsgCharacter);
    }
    #region
    TipsTouchPanel_DragBeginMsg_UIMsg _DragBeginMsgUI;
    TipsTouchPanel_DragBeginMsg_UIMsg DragBeginMsgUI
    {
        get
        {
            // The position stays Vector3.zero until the first event writes a real one.
            if (_DragBeginMsgUI == null)
            {
                _DragBeginMsgUI = new TipsTouchPanel_DragBeginMsg_UIMsg(Vector3.zero);
            }
            return _DragBeginMsgUI;
        }
    }
    TipsTouchPanel_DragBeginMsg_CharacterMsg _DragBeginMsgCharacter;
    TipsTouchPanel_DragBeginMsg_CharacterMsg DragBeginMsgCharacter
    {
        get
        {
            if (_DragBeginMsgCharacter == null)
            {
                _DragBeginMsgCharacter = new TipsTouchPanel_DragBeginMsg_CharacterMsg(Vector3.zero);
            }
            return _DragBeginMsgCharacter;
        }
    }
    TipsTouchPanel_DragingMsg_UIMsg _DragingMsgUI;
    TipsTouchPanel_DragingMsg_UIMsg DragingMsgUI
    {
        get
        {
            if (_DragingMsgUI == null)
            {
                _DragingMsgUI = new TipsTouchPanel_DragingMsg_UIMsg(Vector3.zero);
            }
            return _DragingMsgUI;
        }
    }
    TipsTouchPanel_DragingMsg_CharacterMsg _DragingMsgCharacter;
    TipsTouchPanel_DragingMsg_CharacterMsg DragingMsgCharacter
    {
        get
        {
            if (_DragingMsgCharacter == null)
            {
                _DragingMsgCharacter = new TipsTouchPanel_DragingMsg_CharacterMsg(Vector3.zero);
            }
            return _DragingMsgCharacter;
        }
    }
    TipsTouchPanel_DragEndMsg_UIMsg _DragEndMsgUI;
    TipsTouchPanel_DragEndMsg_UIMsg DragEndMsgUI
    {
        get
        {
            if (_DragEndMsgUI == null)
            {
                _DragEndMsgUI = new TipsTouchPanel_DragEndMsg_UIMsg(Vector3.zero);
            }
            return _DragEndMsgUI;
        }
    }
    TipsTouchPanel_DragEndMsg_CharacterMsg _DragEndMsgCharacter;
    TipsTouchPanel_DragEndMsg_CharacterMsg DragEndMsgCharacter
    {
        get
        {
            if (_DragEndMsgCharacter == null)
            {
                _DragEndMsgCharacter = new TipsTouchPanel_DragEndMsg_CharacterMsg(Vector3.zero);
            }
            return _DragEndMsgCharacter;
        }
    }
    #endregion
    private Image imageCast;
}
/// <summary>
/// 发送给ui的消息
/// </summary>
public class TipsTouchPanel_DragBeginMsg_UIMsg : MsgBase
{
    /// <summary>
    /// The id comes from the type, so a receiver can switch on msgID and downcast to read
    /// srccenPos.
    /// </summary>
    public TipsTouchPanel_DragBeginMsg_UIMsg(Vector3 srccenPos)
    {
        msgID = (ushort)TipsTouchPanelMsgID.DragBeginMsg_UIMsg;
        this.srccenPos = srccenPos;
    }
    public Vector3 srccenPos;
}
/// <summary>
/// 发送给UI的消息
/// </summary>
public class TipsTouchPanel_DragingMsg_UIMsg : MsgBase
{
    public TipsTouchPanel_DragingMsg_UIMsg(Vector3 srccenPos)
    {
        msgID = (ushort)TipsTouchPanelMsgID.DragingMsg_UIMsg;
        this.srccenPos = srccenPos;
    }
    public Vector3 srccenPos;
}
/// <summary>
/// 发送给ui的消息
/// </summary>
public class TipsTouchPanel_DragEndMsg_UIMsg : MsgBase
{
    public TipsTouchPanel_DragEndMsg_UIMsg(Vector3 srccenPos)
    {
        msgID = (ushort)TipsTouchPanelMsgID.DragEndMsg_UIMsg;
        this.srccenPos = srccenPos;
    }
    public Vector3 srccenPos;
}
/// <summary>
/// 发送给角色的消息
/// </summary>
public class TipsTouchPanel_DragBeginMsg_CharacterMsg : MsgBase
{
    public TipsTouchPanel_DragBeginMsg_CharacterMsg(Vector3 srccenPos)
    {
        // Same shape as the UI messages and differing only in id, so UI and character receivers
        // can subscribe separately.
        msgID = (ushort)TipsTouchPanelMsgID.DragBeginMsg_CharacterMsg;
        this.srccenPos = srccenPos;
    }
    public Vector3 srccenPos;
}
/// <summary>
/// 发送给角色的消息
/// </summary>
public class TipsTouchPanel_DragingMsg_CharacterMsg : MsgBase
{
    public TipsTouchPanel_DragingMsg_CharacterMsg(Vector3 srccenPos)
    {
        msgID = (ushort)TipsTouchPanelMsgID.DragingMsg_CharacterMsg;
        this.srccenPos = srccenPos;
    }
    public Vector3 srccenPos;
}
/// <summary>
/// 发送给角色的消息
/// </summary>
public class TipsTouchPanel_DragEndMsg_CharacterMsg : MsgBase
{
    public TipsTouchPanel_DragEndMsg_CharacterMsg(Vector3 srccenPos)
    {
        msgID = (ushort)TipsTouchPanelMsgID.DragEndMsg_CharacterMsg;
        this.srccenPos = srccenPos;
    }
    public Vector3 srccenPos;
}

/// <summary>
/// tisTouchManager消息
/// </summary>
public class TipsTouchPanel_ActiveTouchPanelMsg : MsgBase
{
    /// <summary>
    /// msgTarget defaults to None; this panel's ProcessEvent does not read it.
    /// </summary>
    public TipsTouchPanel_ActiveTouchPanelMsg(TiggerCharacterTag msgTarget= TiggerCharacterTag.None)
    {
        msgID = (ushort)TipsTouchPanelMsgID.ActiveTouchPanelMsg;
        this.msgTarget = msgTarget;
    }
    public TiggerCharacterTag msgTarget;
}
/// <summary>
/// ui消息
/// </summary>
public class TipsTouchPanel_UnactiveTouchPanelMsg : MsgBase
{
    public TipsTouchPanel_UnactiveTouchPanelMsg()
    {
        msgID = (ushort)TipsTouchPanelMsgID.UnactiveTouchPanelMsg;
    }
}
