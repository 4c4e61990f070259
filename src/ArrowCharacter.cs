using UnityEngine;

/// <summary>
/// The pointing hint of one tag: its first child is hidden at start, shown by
/// ArrowCharacter_ShowMsg and hidden by ArrowCharacter_HideMsg of the same tag.
/// </summary>
public class ArrowCharacter : CharacterBase
{
    public ArrowCharacterTag arrowTag = ArrowCharacterTag.ArrowCharacterTag_1;
    Transform arrow;

    protected void Start()
    {
        msgIDs = new ushort[] { ArrowCharacter_ShowMsg.ID, ArrowCharacter_HideMsg.ID };
        RegistSelf(this, msgIDs);
        arrow = transform.GetChild(0);
        arrow.gameObject.SetActive(false);
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case ArrowCharacter_ShowMsg.ID:
                if (((ArrowCharacter_ShowMsg)tmpMsg).arrowTag == arrowTag)
                {
                    arrow.gameObject.SetActive(true);
                }
                break;
            case ArrowCharacter_HideMsg.ID:
                if (((ArrowCharacter_HideMsg)tmpMsg).arrowTag == arrowTag)
                {
                    arrow.gameObject.SetActive(false);
                }
                break;
        }
    }
}
