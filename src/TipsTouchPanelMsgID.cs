/// <summary>
/// IDs of the full-screen touch panel's messages: switching it on and off and the drag messages
/// for the interface sit in the UI block, where the panel and the interface register; the drag
/// messages for the characters sit in the character block.
/// </summary>
public enum TipsTouchPanelMsgID : ushort
{
    ActiveTouchPanelMsg = 3400,
    UnactiveTouchPanelMsg = MessageDefine.MSG_UnActive_TouchPanel,
    DragBeginMsg_UIMsg = 3401,
    DragingMsg_UIMsg = 3402,
    DragEndMsg_UIMsg = 3403,

    DragBeginMsg_CharacterMsg = 15410,
    DragingMsg_CharacterMsg = 15411,
    DragEndMsg_CharacterMsg = 15412,
}
