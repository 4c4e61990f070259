/*
 * Drives a tip character that slides and tilts in or out and swaps its tip sprite in response to
 * three message IDs. Start registers this panel for those IDs and caches the Image of the child
 * named PopTips; ProcessEvent routes each message to Show, Hide or a sprite change. The message
 * classes at the end build those messages.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PopTipsCharacter : PanelBase
{
    Image popTipsImage;
    LocalFloat localFloat;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            case MsgIDDefine.CHANGE_POPTIPSSPRITE:
                {
                    ChangePopTipsSprite(tmpMsg);
                    break;
                }
            case MsgIDDefine.HIDEPOPTIPS:
                {
                    Hide();
                    break;
                }
            case MsgIDDefine.SHOWPOPTIPS:
                {
                    Show();
                    break;
                }
        }
    }
    // Use this for initialization
    void Start()
    {
        msgIDs = new ushort[3] { MsgIDDefine.SHOWPOPTIPS, MsgIDDefine.HIDEPOPTIPS,MsgIDDefine.CHANGE_POPTIPSSPRITE };
        RegistSelf(this, msgIDs);
        popTipsImage = GetUIBehaivorByName("PopTips").GetBehaivourComponent<Image>();
    }

    protected override void OnShowed()
    {
        RectTransform rt = GetComponent<RectTransform>();
        // Moves to (-81, 198) while tilting to 20 degrees over 0.4 s; the scale overshoots to 1.1
        // and settles back to 1 in two 0.2 s steps.
        rt.DOAnchorPos(new Vector2(-81, 198), 0.4f);
        rt.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f).OnComplete(() =>
            {
                rt.DOScale(new Vector3(1, 1, 1), 0.2f);
            });
        transform.DORotate(new Vector3(0, 0, 20), 0.4f);
    }

    protected override void OnHide()
    {
        // Reverses the show motion: back to x 0 and tilted the other way, to -20 degrees.
        GetComponent<RectTransform>().DOAnchorPos(new Vector2(0, 198), 0.4f);
        transform.DORotate(new Vector3(0, 0, -20), 0.4f);
    }

    /// <summary>
    /// Each scale tween starts when the previous one completes, so the whole chain takes three
    /// times time.
    /// </summary>
    void ThreeTimerScaleAnitiom(Vector3 frist, Vector3 scoend, Vector3 third, float time)
    {
        transform.DOScale(frist, time).OnComplete(() =>
        {
            transform.DOScale(scoend, time).OnComplete(() =>
         {
             transform.DOScale(third, time);
         });
        });
    }

    private void ChangePopTipsSprite(MsgBase tmpMsg)
    {
        // The cast needs CHANGE_POPTIPSSPRITE to arrive as a ChangePopTipsSripteMsg; any other
        // MsgBase with that ID throws InvalidCastException.
        ChangePopTipsSripteMsg chanegMsg = (ChangePopTipsSripteMsg)tmpMsg;
        popTipsImage.sprite = chanegMsg.sprite;
    }
}

public class ChangePopTipsSripteMsg : MsgBase
{
    public Sprite sprite;
    public ChangePopTipsSripteMsg(Sprite sprite)
    {
        this.msgID = MsgIDDefine.CHANGE_POPTIPSSPRITE;
        this.sprite = sprite;
    }
}

public class ShowPopTips : MsgBase
{
    public ShowPopTips()
    {
        this.msgID = MsgIDDefine.SHOWPOPTIPS;
    }
}

public class HidePopTips : MsgBase
{
    public HidePopTips()
    {
        this.msgID = MsgIDDefine.HIDEPOPTIPS;
    }
}
