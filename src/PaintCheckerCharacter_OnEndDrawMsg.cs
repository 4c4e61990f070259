/// <summary>
/// A stroke on a painting has ended.
/// </summary>
public class PaintCheckerCharacter_OnEndDrawMsg : TiggerCharacterMsgBase
{
    public const ushort ID = 15431;

    public PaintCheckerCharacterTag pTag;
    public PaintCheckerCharacter_OnEndDrawMsg(PaintCheckerCharacterTag pTag, TiggerCharacterTag tTag) : base(string.Empty, tTag)
    {
        msgID = ID;
        this.pTag = pTag;
    }
}
