using UnityEngine;

/// <summary>
/// A single stamp on a painting at a screen position.
/// </summary>
public class PaintCheckerCharacter_OnClickDrawMsg : TiggerCharacterMsgBase
{
    public const ushort ID = 15432;

    public Vector3 screenPos;
    public PaintCheckerCharacterTag pTag;
    public PaintCheckerCharacter_OnClickDrawMsg(Vector3 screenPos, PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag) : base(string.Empty, tTag)
    {
        msgID = ID;
        this.screenPos = screenPos;
        this.pTag = pTag;
    }
}
