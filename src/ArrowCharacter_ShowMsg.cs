/// <summary>
/// Shows the pointing hint of the tag (ArrowCharacter).
/// </summary>
public class ArrowCharacter_ShowMsg : MsgBase
{
    public const ushort ID = 15420;

    public ArrowCharacterTag arrowTag;
    public ArrowCharacter_ShowMsg(ArrowCharacterTag arrowTag)
    {
        msgID = ID;
        this.arrowTag = arrowTag;
    }
}
