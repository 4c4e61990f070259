/*
 * Message types derived from MsgBase for character hover, drop, hover-out, touch-panel receive
 * state and actions. Each constructor sets msgID to its own TiggerManagerMsgID value, so receivers
 * can tell the types apart. The base class carries a name, a tag and a world position. Hover, drop
 * and hover-out messages default to TiggerCharacterTag_1. The receive-state and action messages
 * use TiggerCharacterTag.None and an empty name.
 */
using UnityEngine;
using UnityEngine.UI;

public class TiggerCharacterMsgBase : MsgBase
{
    public string name;
    public TiggerCharacterTag tTag;
    /// <summary>
    /// No constructor sets this, so it stays Vector3.zero unless the sender assigns it after
    /// construction.
    /// </summary>
    public Vector3 worldPos;
    /// <summary>
    /// Protected, so only the derived message types build one.
    /// </summary>
    protected TiggerCharacterMsgBase(string name,TiggerCharacterTag tTag = TiggerCharacterTag.TiggerCharacterTag_1)
    {
        this.name = name;
        this.tTag = tTag;
    }
}
public class TiggerCharacter_OnHoverMsg : TiggerCharacterMsgBase
{
    public TiggerCharacter_OnHoverMsg(string name,TiggerCharacterTag tTag = TiggerCharacterTag.TiggerCharacterTag_1) : base(name,tTag)
    {
        msgID = TiggerManagerMsgID.TiggerCharacter_OnHoverMsg;
    }
}
public class TiggerCharacter_OnDropMsg : TiggerCharacterMsgBase
{
    public TiggerCharacter_OnDropMsg(string name,TiggerCharacterTag tTag = TiggerCharacterTag.TiggerCharacterTag_1) : base(name,tTag)
    {
        msgID = TiggerManagerMsgID.TiggerCharacter_OnDropMsg;
    }
}
public class TiggerCharacter_OnHoverOutMsg : TiggerCharacterMsgBase
{
    public TiggerCharacter_OnHoverOutMsg(string name,TiggerCharacterTag tTag = TiggerCharacterTag.TiggerCharacterTag_1) : base(name,tTag)
    {
        msgID = TiggerManagerMsgID.TiggerCharacter_OnHoverOutMsg;
    }
}

//收到获取是否接收触控消息
public class Character_IsRecvTouchPanelMsg : TiggerCharacterMsgBase
{
    public bool isRecv;
    /// <summary>
    /// The name is always string.Empty; only the tag and isRecv carry data.
    /// </summary>
    public Character_IsRecvTouchPanelMsg(bool isRecv,TiggerCharacterTag tTag = TiggerCharacterTag.None) : base(string.Empty,tTag) 
    {
        msgID = TiggerManagerMsgID.Character_IsRecvTouchPanel;
        this.isRecv = isRecv;
    }
}

public class Character_ActionMsg : TiggerCharacterMsgBase
{
    public object[] objs;
    /// <summary>
    /// To pass objects, the tag must be given first. With no extra arguments, objs is an empty
    /// array.
    /// </summary>
    public Character_ActionMsg(TiggerCharacterTag tTag = TiggerCharacterTag.None,params object[] objs) : base(string.Empty,tTag)
    {
        msgID = TiggerManagerMsgID.Character_CharacterAciton;
        this.objs = objs;
    }
}
