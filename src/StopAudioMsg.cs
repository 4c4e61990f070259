/// <summary>
/// Stop request identified by AudioNumber, name or ID, with each constructor filling one field.
/// AudioPlayer reads audioNumber, while AudioPlayer_EX uses audioName when it is non-empty and
/// otherwise audioID.
/// </summary>
public class StopAudioMsg : MsgBase
{
    public AudioNumber audioNumber;
    public string audioName;
    public int audioID;
    public StopAudioMsg(AudioNumber audioNumber)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO;
        this.audioNumber = audioNumber;
    }

    public StopAudioMsg(string audioName)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO;
        this.audioName = audioName;
    }

    public StopAudioMsg(int audioID)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO;
        this.audioID = audioID;
    }
}
