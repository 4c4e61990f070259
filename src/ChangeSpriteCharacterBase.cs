/*
 * Swaps a renderer's sprite on request: each instance registers for MSG_CHANGE_SPRITE, and the one
 * whose toolIndex matches the message's assigns the message's sprite to targetRenderer, if one is
 * set.
 */
using UnityEngine;

public class ChangeSpriteCharacterBase : CharacterBase {
    public SpriteRenderer targetRenderer;
    public int toolIndex;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case MessageDefine.MSG_CHANGE_SPRITE:
                {
                    Character_ChangeSpriteMsg msg = (Character_ChangeSpriteMsg)tmpMsg;
                    // Messages for other tool indexes are dropped, so one broadcast changes only
                    // matching instances.
                    if (toolIndex != msg.toolIndex)
                        return;
                    ChangeSprite(tmpMsg);
                }
                break;
        }
    }
    protected void Start()
    {
        msgIDs = new ushort[] { MessageDefine.MSG_CHANGE_SPRITE };
        RegistSelf(this, msgIDs);
    }

    /// <summary>
    /// Casts without a type check, so only Character_ChangeSpriteMsg instances may reach here.
    /// </summary>
    protected virtual void ChangeSprite(MsgBase msg)
    {
        Character_ChangeSpriteMsg message = (Character_ChangeSpriteMsg)msg;
        if (targetRenderer != null)
        {
            targetRenderer.sprite = message.sprite;
        }
    }
}
public class Character_ChangeSpriteMsg : MsgBase
{
    public Sprite sprite;
    public Sprite sprite1;

    public int toolIndex;

    /// <summary>
    /// Sets only sprite and toolIndex; sprite1 is left unassigned.
    /// </summary>
    public Character_ChangeSpriteMsg(int toolIndex, Sprite sprite):base()
    {
        this.msgID = MessageDefine.MSG_CHANGE_SPRITE;
        this.sprite = sprite;
        this.toolIndex = toolIndex;
    }
}
