/*
 * Query message; AudioPlayer handlers write their mute state into isMute.
 */
using UnityEngine;

public class GetMuteMsg : MsgBase
{
    public bool isMute;

    public GetMuteMsg()
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_GETMUTE;
    }
}
