using UnityEngine;

/// <summary>
/// One step of a stroke on a painting, at a screen position, painting or erasing.
/// </summary>
public class PaintCheckerCharacter_OnDrawingMsg : TiggerCharacterMsgBase
{
    public const ushort ID = 15430;

    public Vector3 screenPos;
    public PaintCheckerCharacterTag pTag;
    public bool isEraser;
    public PaintCheckerCharacter_OnDrawingMsg(Vector3 screenPos, PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag, bool isEraser) : base(string.Empty, tTag)
    {
        msgID = ID;
        this.screenPos = screenPos;
        this.pTag = pTag;
        this.isEraser = isEraser;
    }
}
