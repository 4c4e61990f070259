/// <summary>
/// Message IDs of the framework's handlers; each sits in the block of the manager it goes to.
/// </summary>
public enum ManagerHandlerID
{
    /// <summary>
    /// UI block
    /// </summary>
    CursorControl_ActiveOther_Cancel_Msg = ManagerID.UImanager + 1,

    /// <summary>
    /// Audio block
    /// </summary>
    AudioPlayer_PLAYAUDIO = ManagerID.AudioManager + 1,
    AudioPlayer_STOPAUDIO,
    AudioPlayer_GETEFFECT,
    AudioPlayer_SETMUTE,
    AudioPlayer_GETMUTE,
    AudioPlayer_PLAYBGM,
    AudioPlayer_GETAUDIOCLIP,
    System_AudioInit_Msg,
    System_AudioStart_Msg,
    Special_Random_Audio_Player,
}
