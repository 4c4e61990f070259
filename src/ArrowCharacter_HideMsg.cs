/// <summary>
/// Hides the pointing hint of the tag (ArrowCharacter).
/// </summary>
public class ArrowCharacter_HideMsg : MsgBase
{
    public const ushort ID = 15421;

    public ArrowCharacterTag arrowTag;
    public ArrowCharacter_HideMsg(ArrowCharacterTag arrowTag)
    {
        msgID = ID;
        this.arrowTag = arrowTag;
    }
}
