/*
 * Drives a left-hand tool panel through a message bus. It slides its content and tool buttons in
 * or out with DOTween, shows or hides single buttons by index, and flies a completion tick onto a
 * finished tool's button. Start registers five message ids, gathers the buttons, fills the
 * seven-slot CompleteAction table and records the root position. ProcessEvent then routes each
 * incoming message to a show, hide or tick method. isActing is held while a show coroutine runs,
 * and TickAction waits on it before parking a tick; the message classes at the end build the
 * matching messages.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class LeftPanelBase : PanelBase
{
    /// <summary>
    /// Reassigned from the hierarchy by _ShowAction on every show, so any inspector value for this
    /// field and for tools is replaced.
    /// </summary>
    public RectTransform backGround;

    public RectTransform tools;
    //adding a tick when complete a tool
    public bool ShowTick = false;

    /// <summary>
    /// Filled in sibling order from the BackFrames children that carry a UIBehaivour. Children
    /// without one are skipped, so an index counts only those children. Show, hide and tick
    /// messages index into this list, and _ShowAction appends the right-panel buttons after them.
    /// </summary>
    protected List<UIBehaivour> btns;

    //使用不同动作，来增加完成的标记
    protected UnityAction<int, Transform>[] CompleteAction;

    protected bool[] CompleteState;

    protected CanvasGroup canvasGroup;

    /// <summary>
    /// Root anchored position captured in Start, before any tween moves the root;
    /// BtnsMoveInTogether returns to its x.
    /// </summary>
    protected Vector2 oPos;

    /// <summary>
    /// Null when no element named CompleteIcons exists. In that case the show skips the icon slide,
    /// and ticks are parked under LeftPanelContent instead.
    /// </summary>
    protected UIBehaivour completeIcons;
    /// <summary>
    /// True from the start to the end of SimpShowAction or _ShowAction; TickAction polls it every
    /// 0.1s.
    /// </summary>
    private bool isActing = false;

    private ushort[] leftPanelBaseMsgIds;
    /// <summary>
    /// 处理消息
    /// </summary>
    /// <param name="tmpMsg"></param>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        // Each case id equals the msgID that the matching message class below sets in its
        // constructor.
        switch (tmpMsg.msgID)
        {
            case 3139:
                LeftPanelBtnShowMsg leftPanelShowMsg = (LeftPanelBtnShowMsg)tmpMsg;
                OnLeftPanelBtnShow(leftPanelShowMsg.index);
                break;
            case 3140:
                LeftPanelBtnHideMsg leftPanelHideMsg = (LeftPanelBtnHideMsg)tmpMsg;
                OnLeftPanelBtnHide(leftPanelHideMsg.index);
                break;
            case 3135:
                // Uses as instead of a cast, so a plain MsgBase sent with id 3135 gives null and
                // falls back to a full Show, while a LeftPanel_ShowLeftPanelMsg takes the simple
                // path.
                LeftPanel_ShowLeftPanelMsg msg = tmpMsg as LeftPanel_ShowLeftPanelMsg;
                if (msg == null)
                {
                    Show();
                    return;
                }
                SimpShow(msg.mode);
                break;
            case 3136:
                Hide();
                break;
            case 3141:
                LeftPanel_AddTickToBtnMsg tickMsg = (LeftPanel_AddTickToBtnMsg)tmpMsg;
                AddCompleteCount(tickMsg.toolIndex, tickMsg.popPos);
                break;
        }
    }

    protected void Start()
    {
        // Must list the same ids as the switch in ProcessEvent; OnDestroy unregisters this same
        // array.
        leftPanelBaseMsgIds = new ushort[] {
            3139,
            3140,
            3135,
            3136,
            3141,
        };
        RegistSelf(this, leftPanelBaseMsgIds);
        InitLeftPanel();
        InitAction();
        oPos = GetComponent<RectTransform>().anchoredPosition;
        completeIcons = GetUIBehaivorByName("CompleteIcons");
    }
    /// <summary>
    /// 初始化左侧控制面板上的按钮实例
    /// </summary>
    private void InitLeftPanel()
    {
        btns = new List<UIBehaivour>();
        // Each level of this path must exist, otherwise Find returns null and the next call on it
        // throws.
        Transform backFrames = transform.Find("LeftPanelContent").Find("LeftPanelBG").Find("BackFrames");
        for (int i = 0; i < backFrames.childCount; i++)
        {
            UIBehaivour ub = backFrames.GetChild(i).GetComponent<UIBehaivour>();
            if (ub != null)
            {
                btns.Add(ub);
            }
        }
        // The panel ignores input until _ShowAction finishes and turns raycasts back on.
        canvasGroup = this.GetAndAddComponent<CanvasGroup>();
        canvasGroup.blocksRaycasts = false;
        canvasGroup.alpha = 1;
    }
    /// <summary>
    /// 初始化新起来的按钮的动作
    /// </summary>
    private void InitAction()
    {
        // Seven slots, so tick messages accept toolIndex values 1 to 7 only.
        CompleteAction = new UnityAction<int, Transform>[7];
        CompleteAction[0] = BtnCompleteAction_1;
        CompleteAction[1] = BtnCompleteAction_2;
        CompleteAction[2] = BtnCompleteAction_3;
        CompleteAction[3] = BtnCompleteAction_4;
        CompleteAction[4] = BtnCompleteAction_5;
        CompleteAction[5] = BtnCompleteAction_6;
        CompleteAction[6] = BtnCompleteAction_7;
    }
    /// <summary>
    /// 简单显示
    /// </summary>
    /// <param name="mode"></param>
    protected void SimpShow(int mode)
    {
        // Only mode 0 does anything; any other mode leaves the panel as it is.
        if (mode == 0)
        {
            StartCoroutine(SimpShowAction());
        }
    }

    private IEnumerator SimpShowAction()
    {
        isActing = true;
        Transform trans = transform.Find("LeftPanelContent");
        RectTransform rt = trans.GetComponent<RectTransform>();
        rt.DOKill();
        // Moves only the content back to x 0; unlike _ShowAction it does not reset the children,
        // play sound or enable raycasts.
        yield return rt.DOAnchorPosX(0, 0.3f).WaitForCompletion();
        isActing = false;
    }

    /// <summary>
    /// 打开面板的动作
    /// </summary>
    protected override void OnShowed()
    {
        StartCoroutine(_ShowAction());
    }
    /// <summary>
    /// 面板打开动作
    /// </summary>
    /// <returns></returns>
    protected IEnumerator _ShowAction()
    {
        isActing = true;
        RectTransform lcrt = transform.Find("LeftPanelContent").GetComponent<RectTransform>();
        // A hide still sliding out is stopped first.
        lcrt.DOKill();
        // A non-zero x means the content is fully or partly off screen, for example after OnHide.
        // Its background, icons and tools are then parked at -300 so the whole block can slide in
        // and be revealed in stages. If x is already 0 the first stage is skipped.
        if (lcrt.anchoredPosition.x != 0)
        {
            backGround = transform.Find("LeftPanelContent").Find("LeftPanelBG").GetComponent<RectTransform>();
            // -300 is the same offset that OnHide slides the content to.
            backGround.anchoredPosition = new Vector2(-300, 0);
            if (completeIcons != null)
            {
                completeIcons.GetRectTransform().anchoredPosition = new Vector2(-300, 0);
            }
            tools = transform.Find("LeftPanelContent").Find("Tools").GetComponent<RectTransform>();
            for (int i = 0; i < tools.childCount; i++)
            {
                UIBehaivour ub = tools.GetChild(i).GetComponent<UIBehaivour>();
                if (ub == null) { continue; }
                // Only x is reset, so each tool keeps its vertical place.
                ub.GetRectTransform().anchoredPosition = new Vector2(-300, ub.GetRectTransform().anchoredPosition.y);
            }
            SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None, false, 1f, null));
            yield return lcrt.DOAnchorPosX(0, 0.3f).WaitForCompletion();
        }

        backGround = transform.Find("LeftPanelContent").Find("LeftPanelBG").GetComponent<RectTransform>();
        tools = transform.Find("LeftPanelContent").Find("Tools").GetComponent<RectTransform>();
        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None, false, 1f, null));
        // Second stage. After the reset above the background travels from -300; if it is already
        // at 0 the tween still takes its 0.3s.
        yield return backGround.DOAnchorPosX(0, 0.3f).WaitForCompletion();
        for (int i = 0; i < tools.childCount; i++)
        {
            UIBehaivour ub = tools.GetChild(i).GetComponent<UIBehaivour>();
            if (ub == null) { continue; }
            SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None, false, 1f, null));
            // Each tool's coroutine is started without waiting and the loop pauses 0.2s before the
            // next, so the tools are staggered; for three tools they start at 0, 0.2 and 0.4s.
            StartCoroutine(OrderShow_XAixs(ub.transform, 0f, 0.4f));
            yield return new WaitForSeconds(0.2f);
        }
        if (completeIcons != null)
        {
            yield return completeIcons.GetRectTransform().DOAnchorPosX(0f, 0.5f).WaitForCompletion();
        }
        // Optional sibling panel; when it is absent the right-side stage is skipped.
        Transform rightPanel = transform.parent.Find("Lv2ToolRightPanel");
        if (rightPanel != null)
        {
            for (int i = 0; i < rightPanel.childCount; i++)
            {
                UIBehaivour rightBtn = rightPanel.GetChild(i).GetComponent<UIBehaivour>();
                if (rightBtn != null && !btns.Contains(rightBtn))
                {
                    // Added on the first full show only.
                    btns.Add(rightBtn);
                }
            }
            StartCoroutine(OrderShow_XAixs(rightPanel, -80, 0.4f));
            SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None, false, 1f, null));
            yield return new WaitForSeconds(0.2f);
        }
        // Sent only after every stage above has finished.
        SendMsg(new MsgBase(24004));
        // Input is enabled only here, once the whole entrance has played.
        canvasGroup.blocksRaycasts = true;
        isActing = false;
    }
    /// <summary>
    /// 面板打开的动作
    /// </summary>
    protected void ShowLeftPanel()
    {
        // Moves the root, not LeftPanelContent, so it does not change the x that _ShowAction
        // checks.
        RectTransform lcrt = GetComponent<RectTransform>();
        lcrt.DOAnchorPosX(0, 0.4f);
    }
    /// <summary>
    /// 面板隐藏的动作
    /// </summary>
    protected override void OnHide()
    {
        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None, false, 1f, null));
        RectTransform lcrt = transform.Find("LeftPanelContent").GetComponent<RectTransform>();
        // Not awaited and not stored; the DOKill calls in the show coroutines stop it if a show
        // starts while it is still running.
        lcrt.DOAnchorPosX(-300, 1f);
    }

    //增加已完成的按钮的数量
    protected virtual void AddCompleteCount(int toolIndex, Transform popPos)
    {
        // toolIndex is 1-based: toolIndex 3 runs CompleteAction[2], which is BtnCompleteAction_3
        // with button index 2, ticking btns[2].
        CompleteAction[toolIndex - 1](toolIndex - 1, popPos);
    }

    protected void MakeTick(int btnIndex, Transform popPos)
    {
        // btnIndex is a 0-based position in btns.
        MakeTick(btns[btnIndex].transform, popPos);
    }
    /// <summary>
    /// 制造一个╯──完成标记
    /// </summary>
    /// <param name="completeTool"></param>
    /// <param name="popPos"></param>
    protected void MakeTick(Transform completeTool, Transform popPos)
    {
        // With ShowTick off, no tick is created and no sound plays.
        if (!ShowTick)
        {
            return;
        }
        GameObject completeImage = GlobalData.GetPerfab("UI/CompleteImage");
        // The tick is made a child of the button, so its anchored position later resolves inside
        // that button.
        GameObject go = GameObject.Instantiate(completeImage, completeTool);
        go.SetActive(true);
        RectTransform rt = go.GetComponent<RectTransform>();
        StartCoroutine(TickAction(rt, popPos));
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_014, AudioPlayTag.Once, false, 1f));
    }

    /// <summary>
    /// 完成标记移动动画
    /// </summary>
    /// <param name="rt"></param>
    protected IEnumerator TickAction(RectTransform rt, Transform popPos)
    {
        RectTransform childRt = rt.GetChild(0).GetComponent<RectTransform>();
        // Centre pivot so the spin and scale below act about the tick's middle.
        rt.pivot = new Vector2(0.5f, 0.5f);
        float z = rt.transform.position.z;
        Vector3 pp = Vector3.zero;
        if (popPos == null)
        {
            // Without a pop position the tick starts at screen centre. The tick's own world z is
            // passed as the depth for the camera conversion.
            pp = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, z);
            pp = Camera.main.ScreenToWorldPoint(pp);
        }
        else
        {
            pp = popPos.position;
        }
        rt.transform.position = pp;
        // 1080 degrees is three full turns over 1.5s; FastBeyond360 lets the rotation pass 360
        // instead of taking the shortest path.
        childRt.DOLocalRotate(new Vector3(0, 0, 1080), 1.5f, RotateMode.FastBeyond360);

        // The first child of the prefab must contain a ParticleSystem, since Play is called on the
        // result unchecked.
        ParticleSystem startPaticle = childRt.GetComponentInChildren<ParticleSystem>();
        startPaticle.Play();

        yield return childRt.DOScale(5, 1).WaitForCompletion();

        // Not awaited, so the shrink back to 1 runs alongside the move below.
        childRt.DOScale(1, 0.5f);
        //change the pivot
        rt.pivot = new Vector2(1, 0);

        yield return rt.DOAnchorPos(Vector2.zero, 0.5f).WaitForCompletion();

        // The tick is not reparented while a show coroutine is still running.
        while (isActing)
        {
            yield return new WaitForSeconds(0.1f);
        }

        if (completeIcons != null)
        {
            // SetParent keeps the world position by default, so the tick stays where it landed
            // under its new parent.
            rt.SetParent(completeIcons.transform);
        }
        else
        {
            rt.SetParent(transform.Find("LeftPanelContent"));
        }
        
        // The first child of the prefab must carry a Canvas.
        rt.GetChild(0).GetComponent<Canvas>().overrideSorting = false;
        startPaticle.Stop();
    }
    /// <summary>
    /// 让按钮一起移动出屏幕
    /// </summary>
    protected void BtnsMoveOutTogether()
    {
        RectTransform lcrt = GetComponent<RectTransform>();
        // Slides the root to x -88 over 1.5s; BtnsMoveInTogether reverses it to the x saved in
        // oPos.
        lcrt.DOAnchorPosX(-88, 1.5f);
    }
    /// <summary>
    /// 让按钮一起移动进屏幕
    /// </summary>
    protected void BtnsMoveInTogether()
    {
        RectTransform lcrt = GetComponent<RectTransform>();
        lcrt.DOAnchorPosX(oPos.x, 1.5f);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Null when Start never ran, so there is nothing to unregister.
        if (leftPanelBaseMsgIds != null)
        {
            UnRegistSelf(this, leftPanelBaseMsgIds);
        }
    }

    /// <summary>
    /// Per-tool hooks that subclasses may override; by default each one only ticks the button at
    /// the given index.
    /// </summary>
    protected virtual void BtnCompleteAction_1(int BtnIndex, Transform popPos)
    {
        MakeTick(btns[BtnIndex].transform, popPos);
    }
    protected virtual void BtnCompleteAction_2(int BtnIndex, Transform popPos)
    {
        MakeTick(btns[BtnIndex].transform, popPos);
    }
    protected virtual void BtnCompleteAction_3(int BtnIndex, Transform popPos)
    {
        MakeTick(btns[BtnIndex].transform, popPos);
    }
    protected virtual void BtnCompleteAction_4(int BtnIndex, Transform popPos)
    {
        MakeTick(btns[BtnIndex].transform, popPos);
    }
    protected virtual void BtnCompleteAction_5(int BtnIndex, Transform popPos)
    {
        MakeTick(btns[BtnIndex].transform, popPos);
    }
    protected virtual void BtnCompleteAction_6(int BtnIndex, Transform popPos)
    {
        MakeTick(btns[BtnIndex].transform, popPos);
    }
    protected virtual void BtnCompleteAction_7(int BtnIndex, Transform popPos)
    {
        MakeTick(btns[BtnIndex].transform, popPos);
    }

    protected virtual void OnLeftPanelBtnShow(int index)
    {
        // An index equal to or past the button count is logged and ignored.
        if (index >= btns.Count)
        {
            Debug.Log("OnLeftPanelBtnShow out range!");
            return;
        }
        btns[index].gameObject.SetActive(true);
    }

    protected virtual void OnLeftPanelBtnHide(int index)
    {
        if (index >= btns.Count)
        {
            Debug.Log("OnLeftPanelBtnShow out range!");
            return;
        }
        btns[index].gameObject.SetActive(false);
    }
}

/// <summary>
/// Message 3139, asks the panel to activate button index in btns.
/// </summary>
public class LeftPanelBtnShowMsg : MsgBase
{
    public int index;
    public LeftPanelBtnShowMsg(int btnIndex)
    {
        msgID = 3139;
        index = btnIndex;
    }
}

/// <summary>
/// Message 3140, asks the panel to deactivate button index in btns.
/// </summary>
public class LeftPanelBtnHideMsg : MsgBase
{
    public int index;
    public LeftPanelBtnHideMsg(int btnIndex)
    {
        msgID = 3140;
        index = btnIndex;
    }
}

/// <summary>
/// Message 3141, toolIndex is 1-based. popPos stays null with the one-argument constructor, and
/// TickAction then starts the tick at screen centre.
/// </summary>
public class LeftPanel_AddTickToBtnMsg : MsgBase
{
    public int toolIndex;
    public Transform popPos;
    public LeftPanel_AddTickToBtnMsg(int toolIndex)
    {
        this.toolIndex = toolIndex;
        this.msgID = 3141;
    }

    public LeftPanel_AddTickToBtnMsg(int toolIndex, Transform popPos)
    {
        this.toolIndex = toolIndex;
        this.msgID = 3141;
        this.popPos = popPos;
    }
}

/// <summary>
/// Message 3135, shares its id with a plain show request and is told apart by its type.
/// </summary>
public class LeftPanel_ShowLeftPanelMsg : MsgBase
{
    /// <summary>
    /// 0 简单显示
    /// </summary>
    public int mode;

    public LeftPanel_ShowLeftPanelMsg(int mode)
    {
        msgID = 3135;
        this.mode = mode;
    }
}
