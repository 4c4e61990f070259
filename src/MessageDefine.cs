/// <summary>
/// Message IDs named by the scripts; each sits in the block of the manager whose listeners
/// register for it.
/// </summary>
public static class MessageDefine
{
    #region UI
    public const ushort MSG_UI_AG_SHOW_COMPLETE = 3210;

    public const ushort MSG_Tool_BottomPanel_Showed = 3211;

    public const ushort MSG_UnActive_TouchPanel = 3212;
    #endregion

    #region Character
    public const ushort MSG_SceneInitComplete = LvInitMsg.ID;

    public const ushort MSG_HomeScene_StartAction = LvStartMsg.ID;

    public const ushort MSG_CharacterCloseEyesShow = 15203;

    public const ushort MSG_CharacterCloseEyesHide = 15204;

    public const ushort MSG_CHANGE_SPRITE = 15205;

    public const ushort MSG_RubSuds = 15206;
    #endregion
}
