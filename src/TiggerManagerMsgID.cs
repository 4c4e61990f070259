/// <summary>
/// IDs of the messages between the tools and the characters they act on, in the character block,
/// where TiggerCharacter registers for them.
/// </summary>
public static class TiggerManagerMsgID
{
    public const ushort TiggerCharacter_OnHoverMsg = 15400;
    public const ushort TiggerCharacter_OnDropMsg = 15401;
    public const ushort TiggerCharacter_OnHoverOutMsg = 15402;
    public const ushort Character_IsRecvTouchPanel = 15403;
    public const ushort Character_CharacterAciton = 15404;
}
