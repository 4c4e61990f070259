/*
 * Asks audio players to set their mute flag to isMute.
 */
using UnityEngine;

public class SetMuteMsg : MsgBase
{
    public bool isMute;

    public SetMuteMsg(bool isMute)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_SETMUTE;
        this.isMute = isMute;
    }
}
