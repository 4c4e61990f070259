using UnityEngine;

/// <summary>
/// Opens its Animator, plays a sound and starts the home panel's intro (MSG_UI_AG_SHOW_COMPLETE)
/// when MSG_HomeScene_StartAction arrives.
/// </summary>
public class HomeStartAction : CharacterBase {
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case MessageDefine.MSG_HomeScene_StartAction:
                Action();
                break;
        }
    }

    void Start()
    {
        msgIDs = new ushort[] { MessageDefine.MSG_HomeScene_StartAction };
        RegistSelf(this,msgIDs);
    }
    /// <summary>
    /// 行为
    /// </summary>
    private void Action()
    {
        this.GetComponent<Animator>().SetBool("IsOpen", true);

        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002));
        SendMsg(MessageDefine.MSG_UI_AG_SHOW_COMPLETE);
    }
}
