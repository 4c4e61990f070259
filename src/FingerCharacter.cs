/*
 * Shows or hides a child hint object named "Finger" in response to broadcast messages. Each
 * instance listens for the two IDs set by ShowFingerMsg and HideFingerMsg and reacts only when the
 * message's tag matches its own fingerTag or is ALL.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 手指识别指示器
/// </summary>
public class FingerCharacter : CharacterBase {

    public FingerTag fingerTag = FingerTag.L_Thumb;
    Transform finger;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        // The cast runs before the ID check, so any message delivered here must be a FingerTagMsg
        // or it throws.
        FingerTagMsg msg = (FingerTagMsg)tmpMsg;
        if (msg.fingerTag != fingerTag && msg.fingerTag != FingerTag.ALL) { return; }

        switch (tmpMsg.msgID)
        {
            case 15194:
                ShowTipsFingerCall();
                break;
            case 15195:
                HideTipsFingerCall();
                break;
            default:
                break;
        }
    }

    protected void Start()
    {
        // Registration happens in Start, so messages sent before then are not handled. The Finger
        // child must exist, and it starts hidden.
        msgIDs = new ushort[2] { 15194, 15195 };
        RegistSelf(this, msgIDs);
        finger = transform.Find("Finger");
        finger.gameObject.SetActive(false);
    }

    protected void ShowTipsFingerCall()
    {
        finger.gameObject.SetActive(true);
        
    }

    protected void HideTipsFingerCall()
    {
        finger.gameObject.SetActive(false);
    }

}

public class FingerTagMsg : MsgBase
{
    public FingerTag fingerTag;

    public FingerTagMsg(FingerTag fingerTag)
    {
        this.fingerTag = fingerTag;
    }
}


/// <summary>
/// 显示手指的消息
/// </summary>
public class ShowFingerMsg : FingerTagMsg
{
    public ShowFingerMsg(FingerTag fingerTag) : base(fingerTag)
    {
        msgID = 15194;
    }
}

/// <summary>
/// 隐藏手指的消息
/// </summary>
public class HideFingerMsg : FingerTagMsg
{
    public HideFingerMsg(FingerTag fingerTag) : base(fingerTag)
    {
        msgID = 15195;
    }
}

public enum FingerTag
{
    L_Thumb,    // 左手的拇指
    L_Index,    // 左手的食指
    L_Middle,   // 左手的中指
    L_Ring,     // 左手的无名指
    L_Little,   // 左手的小拇指

    R_Thumb,    // 右手的拇指
    R_Index,    // 右手的食指
    R_Middle,   // 右手的中指
    R_Ring,     // 右手的无名指
    R_Little,   // 右手的小拇指

    ALL,        // 所有
}
