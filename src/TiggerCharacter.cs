using UnityEngine;

/// <summary>
/// A character that tools act on. The hover, hover-out and drop messages that a dragged ToolBase
/// sends about it (by its object's name and its tag), and the touch panel's drag messages while
/// IsRecvTipPanelMsg is on, become the virtual hooks below.
/// </summary>
public class TiggerCharacter : CharacterBase
{
    /// <summary>
    /// Only the tools and messages of this tag reach the hooks.
    /// </summary>
    public TiggerCharacterTag tiggerTag = TiggerCharacterTag.None;

    /// <summary>
    /// Whether the touch panel's drag messages reach this character; Character_IsRecvTouchPanelMsg
    /// of its tag sets it too.
    /// </summary>
    public bool IsRecvTipPanelMsg { get; set; }

    /// <summary>
    /// Set by the first hover message, cleared by hover out or drop, so the begin hook runs once per
    /// hover.
    /// </summary>
    private bool isHover;

    protected virtual void Start()
    {
        msgIDs = new ushort[] {
            TiggerManagerMsgID.TiggerCharacter_OnHoverMsg,
            TiggerManagerMsgID.TiggerCharacter_OnHoverOutMsg,
            TiggerManagerMsgID.TiggerCharacter_OnDropMsg,
            TiggerManagerMsgID.Character_IsRecvTouchPanel,
            (ushort)TipsTouchPanelMsgID.DragBeginMsg_CharacterMsg,
            (ushort)TipsTouchPanelMsgID.DragingMsg_CharacterMsg,
            (ushort)TipsTouchPanelMsgID.DragEndMsg_CharacterMsg,
        };
        RegistSelf(this, msgIDs);
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case TiggerManagerMsgID.TiggerCharacter_OnHoverMsg:
                if (!isHover && IsAimedAtMe(tmpMsg, true))
                {
                    isHover = true;
                    OnCharacterHoverBegin(tmpMsg);
                }
                break;
            case TiggerManagerMsgID.TiggerCharacter_OnHoverOutMsg:
                // The hover-out message names no character: it ends the hover of each one of the tag.
                if (isHover && IsAimedAtMe(tmpMsg, false))
                {
                    isHover = false;
                    OnCharacterHoverOut(tmpMsg);
                }
                break;
            case TiggerManagerMsgID.TiggerCharacter_OnDropMsg:
                if (IsAimedAtMe(tmpMsg, true))
                {
                    isHover = false;
                    OnCharacterDrop(tmpMsg);
                }
                break;
            case TiggerManagerMsgID.Character_IsRecvTouchPanel:
                if (IsAimedAtMe(tmpMsg, false))
                {
                    IsRecvTipPanelMsg = ((Character_IsRecvTouchPanelMsg)tmpMsg).isRecv;
                }
                break;
            case (ushort)TipsTouchPanelMsgID.DragBeginMsg_CharacterMsg:
                if (IsRecvTipPanelMsg) OnTipTouchPanel_DragBegin(tmpMsg);
                break;
            case (ushort)TipsTouchPanelMsgID.DragingMsg_CharacterMsg:
                if (IsRecvTipPanelMsg) OnTipTouchPanel_Draging(tmpMsg);
                break;
            case (ushort)TipsTouchPanelMsgID.DragEndMsg_CharacterMsg:
                if (IsRecvTipPanelMsg) OnTipTouchPanel_DragEnd(tmpMsg);
                break;
        }
    }

    /// <summary>
    /// A message of this character's tag, and when byName is set, naming this object.
    /// </summary>
    protected bool IsAimedAtMe(MsgBase tmpMsg, bool byName)
    {
        TiggerCharacterMsgBase msg = (TiggerCharacterMsgBase)tmpMsg;
        return msg.tTag == tiggerTag && (!byName || msg.name == name);
    }

    #region hooks
    protected virtual void OnCharacterHoverBegin(MsgBase msg)
    {
    }

    protected virtual void OnCharacterHoverOut(MsgBase msg)
    {
    }

    protected virtual void OnCharacterDrop(MsgBase msg)
    {
    }

    protected virtual void OnTipTouchPanel_DragBegin(MsgBase msg)
    {
    }

    protected virtual void OnTipTouchPanel_Draging(MsgBase msg)
    {
    }

    protected virtual void OnTipTouchPanel_DragEnd(MsgBase msg)
    {
    }
    #endregion
}
