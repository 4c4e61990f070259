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
    Special_Random_Audio_Player,
    /// <summary>
    /// AudioEvent.AudioInit and AudioEvent.AudioStart: LvBase sends these two when its level starts.
    /// </summary>
    System_AudioInit_Msg = ManagerID.AudioManager + 10,
    System_AudioStart_Msg,
}
