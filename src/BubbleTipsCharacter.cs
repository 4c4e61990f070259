/*
 * Shows and hides a bubble hint in response to the close-eyes show and hide messages. Show bounces
 * the first child up to 1.2, down to 0.8 and back to 1, then lets Update spin the whole object.
 * Hide stops the spin, bounces the child from 0.8 to 1.2 and shrinks it to zero, after which every
 * later message is ignored. curTwe holds the running step of whichever chain is active, and each
 * next step is only created in the previous one's OnComplete, so killing it cuts off the remaining
 * steps too.
 */
using UnityEngine;
using DG.Tweening;

public class BubbleTipsCharacter : CharacterBase {
    /// <summary>
    /// 气泡最大的scale
    /// </summary>
    Vector3 maxScale = new Vector3(1.2f, 1.2f,1);
    /// <summary>
    /// 气泡最小的scale
    /// </summary>
    Vector3 minScale = new Vector3(0.8f, 0.8f, 1);
    /// <summary>
    /// 标记结束状态(隐藏结束)
    /// </summary>
    private bool isFinish = false;
    /// <summary>
    /// 能否执行动作
    /// </summary>
    private bool isAction = false;
    /// <summary>
    /// 旋转速度
    /// </summary>
    public float roteteSpeed = 1;
    /// <summary>
    /// 手指子物体
    /// </summary>
    private Transform finger;
    /// <summary>
    /// 当前Scar动画
    /// </summary>
    private Tweener curTwe;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        // Checked before base.ProcessEvent, so after Hide even the base handling is skipped.
        if (isFinish)
            return;
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case MessageDefine.MSG_CharacterCloseEyesShow:
                Show();
                break;
            case MessageDefine.MSG_CharacterCloseEyesHide:
                Hide();
                break;
        }
    }

    void Start () {
        msgIDs = new ushort[] { MessageDefine.MSG_CharacterCloseEyesShow, MessageDefine.MSG_CharacterCloseEyesHide };
        RegistSelf(this, msgIDs);

        // Needs at least one child; it starts at zero scale so the bubble stays invisible until
        // Show.
        finger = transform.GetChild(0);
        finger.transform.localScale = Vector3.zero;
	}

    private void Show()
    {
        if(curTwe != null)
        {
            curTwe.Kill(false);
            isAction = false;
        }

        curTwe = finger.DOScale(maxScale, 0.3f).OnComplete(() =>
        {
            curTwe = finger.DOScale(minScale, 0.3f).OnComplete(() =>
            {
                curTwe = finger.DOScale(Vector3.one, 0.3f).OnComplete(() =>
                {
                    curTwe = null;
                    isAction = true;
                });
            });
        });
       
    }

    private void Hide()
    {
        if(curTwe != null)
        {
            curTwe.Kill(false);
        }
        isFinish = true;
        isAction = false;
        curTwe = finger.DOScale(minScale, 0.3f).OnComplete(() =>
        {
            curTwe = finger.DOScale(maxScale, 0.3f).OnComplete(() =>
            {
                curTwe = finger.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
                {
                    curTwe = null;
                });
            });
        });
    }

    // Update is called once per frame
    void Update () {
        if(isAction)
        {
            // Adds deltaTime × roteteSpeed degrees around z each frame; with the default of 1 that
            // is one degree per second.
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles + new Vector3(0,0, Time.deltaTime * roteteSpeed));
        }
	}
}
