/*
 * Message carrying an AudioNumber under a caller-chosen ID, plus a backClip field.
 */
using UnityEngine;

public class GetEffectSource : MsgBase
{

    public AudioClip backClip;
    public AudioNumber num;

    public GetEffectSource(ushort msgID, AudioNumber num)
    {
        this.msgID = msgID;
        this.num = num;
    }
}
