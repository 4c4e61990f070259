using UnityEngine;

/// <summary>
/// A character that a tool works on directly: a dragged UGUIDrag tool calls OnHover with its own
/// object while it is over this character's collider, and a Character_ActionMsg of this
/// character's tag hands its arguments to OnToolActionCall.
/// </summary>
public class ActionToolCharacter : TiggerCharacter
{
    protected override void Start()
    {
        base.Start();
        // Kept in msgIDs too, so CharacterBase unregisters it on destroy.
        System.Array.Resize(ref msgIDs, msgIDs.Length + 1);
        msgIDs[msgIDs.Length - 1] = TiggerManagerMsgID.Character_CharacterAciton;
        RegistSelf(this, TiggerManagerMsgID.Character_CharacterAciton);
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        if (tmpMsg.msgID == TiggerManagerMsgID.Character_CharacterAciton && IsAimedAtMe(tmpMsg, false))
        {
            OnToolActionCall(((Character_ActionMsg)tmpMsg).objs);
        }
    }

    /// <summary>
    /// Called by the dragged tool's UGUIDrag on every drag step over this character.
    /// </summary>
    protected virtual void OnHover(GameObject go)
    {
    }

    protected virtual void OnToolActionCall(params object[] objs)
    {
    }
}
