/*
 * A pop-up panel that attaches itself under a Transform given at init and draws above its parent
 * through its own Canvas. It slides a background in from the left, then a button strip, and only
 * after both slides does it wire every strip child to the caller's callback. Closing, from the
 * close button or a PopPanelClose message, slides the background back out, plays sounds, runs
 * closeCallBack and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class SecondPopPanel : PopPanelBase
{

    private UIBehaivour closeBtn;
    private Transform parent;

    UnityAction<MonoBehaviour> callBacks;

    public SecondPopPanel()
    {
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case MsgIDDefine.PopPanelClose:
                Close();
                break;
        }
    }

    // Use this for initialization
    void Start()
    {
        msgIDs = new ushort[]
        {
            MsgIDDefine.PopPanelClose
        };
        RegistSelf(this, msgIDs);

        closeBtn = GetUIBehaivorByName("SecondCloseBtn");
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        // OnInit reads initParams[2] and initParams[3], so callers must pass at least four
        // entries. A non-Transform value becomes null here and the reparenting is skipped.
        parent = initParams[2] as Transform;
        if (parent != null)
        {
            // The world position is kept while reparenting, then the anchored position is zeroed
            // so the panel sits on the parent's anchor.
            transform.SetParent(parent, true);
            transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        }


        Canvas canvas = this.GetAndAddComponent<Canvas>();
        // Override sorting lets sortingOrder 2 on layer "UI" apply whatever the parent canvas
        // uses.
        canvas.overrideSorting = true;

        canvas.sortingLayerName = "UI";
        canvas.sortingOrder = 2;

        callBacks = initParams[3] as UnityAction<MonoBehaviour>;

    }

    protected override IEnumerator PopShowAction()
    {
        RectTransform rt = BackGroundPanel.GetComponent<RectTransform>();
        // The panel starts 380 units left of its rest position, so DOAnchorPosX(0) slides it into
        // place.
        rt.anchoredPosition = new Vector2(-380f, rt.anchoredPosition.y);
        rt.sizeDelta = new Vector2(160f, 760f);


        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None));
        yield return rt.DOAnchorPosX(0f, 0.3f).WaitForCompletion();

        UIBehaivour btns = GetUIBehaivorByName("SecondPopPanelBtns");
        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None));
        yield return btns.GetRectTransform().DOAnchorPosX(0f, 0.3f).WaitForCompletion();

        // Listeners are attached only after both slides finish, so button presses during the
        // entrance do nothing.
        for (int i = 0; i < btns.transform.childCount; i++)
        {
            btns.transform.GetChild(i).GetComponent<UIBehaivour>().AddButtonListener(callBacks);
        }

        closeBtn.AddButtonListener(new UnityEngine.Events.UnityAction(Close));
    }

    protected override IEnumerator OnCloseBefore()
    {
        // The whole close sequence runs in the before-close step, and that sequence ends by
        // destroying the object.
        yield return OnCloseAction();
    }

    protected override IEnumerator OnCloseAction()
    {
        RectTransform rt = BackGroundPanel.GetComponent<RectTransform>();

        SendMsg(new PlayAudioMsg("Closebtn", AudioPlayTag.Once));
        yield return rt.DOAnchorPosX(-380f, 0.5f).WaitForCompletion();
        SendMsg(new PlayAudioMsg("6 - Girl you look so fine!", AudioPlayTag.Once));

        if (closeCallBack != null)
        {
            closeCallBack();
        }
        GameObject.Destroy(this.gameObject);
    }
}
