/// <summary>
/// Message IDs of the pop-up, talk and pop-tips panels, in the UI block.
/// </summary>
public static class MsgIDDefine
{
    public const ushort PopPanelClose = 3201;
    public const ushort TalkPanel_Say = 3202;
    public const ushort TalkPanel_Close = 3203;
    public const ushort SHOWPOPTIPS = 3204;
    public const ushort HIDEPOPTIPS = 3205;
    public const ushort CHANGE_POPTIPSSPRITE = 3206;
}
