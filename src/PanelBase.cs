/*
 * Opens, shows, hides and closes UI panels built from prefabs, with hooks that subclasses
 * override. OpenPanel instantiates the prefab at "UI/"+name, makes sure it carries the requested
 * panel component, stores the delay, layer and name, parents it under a UIManager layer and then
 * runs _Init. _Init calls the show-before hook, which activates the object by default, and
 * registers for message 3155. It then resets position and scale, passes the caller's parameters to
 * OnInit, and ends with the show-after hook, which is delayed when showDelay is positive. Close
 * runs at most once: it waits for the OnCloseBefore coroutine, then OnClosed destroys the object,
 * and OnDestroy unregisters the message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Subclasses customise a panel through OnInit, OnShowBefore, OnShowed, OnCloseBefore, OnClosed and
/// OnHide; an OnShowBefore override that does not activate the object leaves a panel opened
/// inactive.
/// </summary>
public class PanelBase : UIBase
{
    //面板布局
    protected PanelLayer layer = PanelLayer.Null;

    /// <summary>
    /// Set only by OpenPanel: panelName is the name passed in, and resourcePath is that name with
    /// "UI/" in front, e.g. "StorePanel" gives "UI/StorePanel".
    /// </summary>
    protected string panelName;
    //面板路径
    protected string resourcePath;
    //面板事件
    protected UnityEngine.Events.UnityAction panelShowAction = null;
    protected UnityEngine.Events.UnityAction panelCloseBeforeAction = null;
    protected UnityEngine.Events.UnityAction panelCloseAction = null;

   
    //动画
    private float showDelay = 0;

    //面板消息
    private ushort[] panelMsg;
    /// <summary>
    /// Set by the first Close and never reset, so later Close calls return early and the close
    /// coroutine starts only once per instance.
    /// </summary>
    private bool isClosed = false;
    //按钮点击频率限制开关
    private bool rateLock = false;


    /// <summary>
    /// 打开面板
    /// </summary>
    /// <param name="name">面板名</param>
    /// <param name="layer">面板层级</param>
    /// <param name="initParams">传入参数,传入参数是object类型的数组，可以是任意类型，也可以无参数</param>
    public static T OpenPanel<T>(string name, PanelLayer layer, float showDelay = 0, params object[] initParams) where T : PanelBase
    {
        string path = "UI/" + name;
        GameObject tmpObj = GameObject.Instantiate(GlobalData.GetPerfab(path));
        // When the prefab lacks the requested component it is added here, so any prefab under UI/
        // can be opened as any PanelBase subclass.
        T tmpBase = tmpObj.GetComponent<T>();
        if (tmpBase == null)
        {
            tmpBase = tmpObj.AddComponent<T>();
        }
        // These fields must be set before _Init, because _showed reads showDelay during
        // initialisation.
        tmpBase.showDelay = showDelay;
        tmpBase.layer = layer;
        tmpBase.panelName = name;
        tmpBase.resourcePath = path;

        //把面板添加到canvas下
        UIManager.Instance.RegisterPanel(tmpObj, layer.ToString());

        // Runs after parenting, so the anchoredPosition reset in _Init places the panel relative
        // to its layer.
        tmpBase._Init(initParams);

        return tmpBase;
    }

    /// <summary>
    /// 关闭面板
    /// </summary>
    public void Close()
    {
        //如果关闭被锁定，则return
        if (isClosed)
        {
            return;
        }
        //把关闭锁定
        isClosed = true;
        // A hidden panel is made active again, as its close coroutine cannot run on an inactive
        // object.
        gameObject.SetActive(true);
        //开启关闭协程
        StartCoroutine(_closed());
    }
    #region init
    /// <summary>
    /// 面板的初始化方法，先调用show前回调，注册关闭消息，坐标归零，设置缩放，初始化自定义UI数据，再调用show后函数
    /// </summary>
    /// <param name="initParams"></param>
    private void _Init(params object[] initParams)
    {
        // Activation comes first, so that the DelayShow coroutine started at the end of _Init can
        // run on the object.
        _showBefore();
        // The panel closes itself when message 3155 reaches ProcessEvent; OnDestroy unregisters
        // the same array.
        panelMsg = new ushort[]{
            3155
        };
        RegistSelf(this, panelMsg);
        RectTransform tmpTrans = this.GetComponent<RectTransform>();
        tmpTrans.anchoredPosition = Vector2.zero;
        // Keeps the x and y just zeroed through anchoredPosition and only moves the panel to z =
        // -1.
        tmpTrans.localPosition = new Vector3(tmpTrans.localPosition.x, tmpTrans.localPosition.y, -1);
        this.transform.localScale = new Vector3(1, 1, 1);
        // Subclass setup runs after the transform reset and before the show-after hook, receiving
        // OpenPanel's initParams unchanged (an empty array when none were given).
        OnInit(initParams);
        _showed();

    }
    protected virtual void OnInit(params object[] initParams)
    {

    }
    #endregion
    #region show
    /// <summary>
    /// 播放显示
    /// </summary>
    public void Show()
    {
        // Reruns both show hooks without re-registering the message or resetting the transform; a
        // positive showDelay delays OnShowed again.
        _showBefore();
        _showed();
    }
    private void _showBefore()
    {
        OnShowBefore();
    }
    /// <summary>
    /// 在面板开始显示前调用
    /// </summary>
    protected virtual void OnShowBefore()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// 显示，有延迟时先隐藏再延迟显示
    /// </summary>
    private void _showed()
    {
        // Zero or negative delays call OnShowed in the same frame; only a positive delay goes
        // through the coroutine.
        if (showDelay > 0)
        {
            StartCoroutine(DelayShow());
        }
        else
        {
            OnShowed();
        }
    }

    private IEnumerator DelayShow()
    {
        // The panel stays active but transparent for the delay, e.g. showDelay 0.5 keeps alpha at
        // 0 for half a second, then restores 1 and calls OnShowed.
        CanvasGroup cav = this.GetAndAddComponent<CanvasGroup>();
        cav.alpha = 0;
        yield return new WaitForSeconds(showDelay);
        cav.alpha = 1;
        OnShowed();
    }
    /// <summary>
    /// 在显示之后调用
    /// </summary>
    protected virtual void OnShowed()
    {

    }
    #endregion
    #region close
    /// <summary>
    /// 关闭面板方法，开启协程，先执行关闭前回调，再执行关闭后回调
    /// </summary>
    /// <returns></returns>
    private IEnumerator _closed()
    {
        // Waiting for the subclass coroutine lets a close animation finish before OnClosed
        // destroys the object.
        yield return StartCoroutine(OnCloseBefore());
        //关闭并销毁面板
        OnClosed();
    }

    /// <summary>
    /// 在关闭执行前调用
    /// </summary>
    protected virtual IEnumerator OnCloseBefore()
    {
        // Yielding 0 waits one frame, so even without an override the panel is destroyed a frame
        // after Close.
        yield return 0;
    }
    /// <summary>
    /// 关闭并销毁面板
    /// </summary>
    protected virtual void OnClosed()
    {
        GameObject.Destroy(gameObject);
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void Hide()
    {
        // Hiding only deactivates the object; the message registration and UIManager parenting
        // stay, and Show or Close can bring it back.
        _Hide();
    }

    private void _Hide()
    {
        OnHide();
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    protected virtual void OnHide()
    {
        gameObject.SetActive(false);
    }


    #endregion

    /// <summary>
    /// 根据名字获取已注册的UIBehaivour
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    protected UIBehaivour GetUIBehaivorByName(string name)
    {
        // The lookup goes through UIManager's global name registry, so any registered element with
        // that name is returned, not only children of this panel; the result is null when the name
        // is unknown or the object has no UIBehaivour.
        GameObject tmpObj = UIManager.Instance.GetGameObject(name);
        if (tmpObj == null)
        {
            Debug.LogWarning(name + " is null! -- GetUIBehaivorByName");
            return null;
        }
        return tmpObj.GetComponent<UIBehaivour>();
    }

    #region 动画
    /// <summary>
    /// 打开动画
    /// </summary>
    /// <param name="trans"></param>
    protected void PanelScaleOpen(Transform trans)
    {
        // Runs the show-before hook, records the current scale, and grows the transform from zero
        // back to that scale over 0.2 seconds before the show-after hook.
        _showBefore();
        Vector3 temp = trans.localScale;
        trans.localScale = Vector3.zero;

        trans.DOScale(temp, 0.2f).OnComplete(() =>
        {
            _showed();
        });
    }

    /// <summary>
    /// 关闭动画
    /// </summary>
    /// <param name="trans"></param>
    protected void PanelScaleClose(Transform trans)
    {
        Vector3 tmpscale = trans.localScale;
        // Only x and y grow, e.g. a scale of (1,1,1) pops to (1.1,1.1,1) over 0.1 seconds, then
        // shrinks to zero over 0.2 seconds.
        Vector3 tscale = tmpscale + new Vector3(0.1f, 0.1f);
        trans.DOScale(tscale,0.1f).OnComplete(()=> 
        {
            trans.DOScale(Vector3.zero, 0.2f).OnComplete(() =>
            {
                //隐藏物体
                trans.gameObject.SetActive(false);
                // The scale is restored before the object is closed and destroyed.
                trans.localScale = tmpscale;
                Close();
                GameObject.Destroy(trans.gameObject);
            });
        });
   

    }
    #endregion

    #region 锁
    /// <summary>
    /// 激活
    /// </summary>
    /// <param name="rateTime"></param>
    /// <returns></returns>
    private IEnumerator ActiveRateLock(float rateTime)
    {
        // Keeps the lock held for rateTime seconds, then releases it.
        rateLock = true;
        yield return new WaitForSeconds(rateTime);
        rateLock = false;
    }
    /// <summary>
    /// 锁定敏感按钮，防止重复多次点击，符合产品条件情况下可以继续点击，负责无法点击，入面板关闭
    /// </summary>
    /// <param name="rateTime"></param>
    /// <returns></returns>
    protected bool RateLock(float rateTime)
    {
        // Gives true and starts the lock when free, false while held; with RateLock(0.5f) at t=0
        // the call returns true, a call at t=0.3 returns false, and one at t=0.6 returns true
        // again.
        if (rateLock)
        {
            return false;
        }
        else
        {
            rateLock = true;
            StartCoroutine(ActiveRateLock(rateTime));
            return true;
        }
    }

    #endregion

    #region 协程inorder跳动
    /// <summary>
    /// xaixs
    /// </summary>
    /// <param name="child"></param>
    /// <param name="LocalXpos"></param>
    /// <param name="duration"></param>
    /// <returns></returns>
    protected IEnumerator OrderShow_XAixs(Transform child, float LocalXpos, float duration)
    {
        // Moves to LocalXpos+50 with pixel snapping and waits for it, then starts the move back to
        // LocalXpos without waiting; y keeps its current value. For duration 0.2 the coroutine
        // ends after 0.2 seconds, while the settle tween runs 0.2 seconds more.
        RectTransform rt = child.GetComponent<RectTransform>();
        yield return rt.DOAnchorPos(new Vector2(LocalXpos + 50f, rt.anchoredPosition.y), duration, true).WaitForCompletion();
        child.GetComponent<RectTransform>().DOAnchorPos(new Vector2(LocalXpos, rt.anchoredPosition.y), duration);
    }

    protected IEnumerator OrderShow_XAixs_Right(Transform child, float LocalXpos, float duration)
    {
        RectTransform rt = child.GetComponent<RectTransform>();
        // Mirror of OrderShow_XAixs: it overshoots to LocalXpos-50 instead of +50.
        yield return rt.DOAnchorPos(new Vector2(LocalXpos - 50f, rt.anchoredPosition.y), duration, true).WaitForCompletion();
        child.GetComponent<RectTransform>().DOAnchorPos(new Vector2(LocalXpos, rt.anchoredPosition.y), duration);
    }

    #endregion


    /// <summary>
    /// Offsets x from the starting position by +80, +20, +40 and then 0 over 0.2, 0.2, 0.15 and
    /// 0.15 seconds (0.7 seconds in total), waiting for each step, then calls onComplete.
    /// </summary>
    protected IEnumerator BtnBeat(Transform btn, UnityEngine.Events.UnityAction onComplete = null)
    {
        RectTransform rt = btn.GetComponent<RectTransform>();
        Vector2 pos = rt.anchoredPosition;
        yield return rt.DOAnchorPos(new Vector2(pos.x + 80f, rt.anchoredPosition.y), 0.2f).WaitForCompletion();
        yield return rt.DOAnchorPos(new Vector2(pos.x + 20f, rt.anchoredPosition.y), 0.2f).WaitForCompletion();
        yield return rt.DOAnchorPos(new Vector2(pos.x + 40f, rt.anchoredPosition.y), 0.15f).WaitForCompletion();
        yield return rt.DOAnchorPos(new Vector2(pos.x, rt.anchoredPosition.y), 0.15f).WaitForCompletion();
        if (onComplete != null) onComplete();
    }




    /// <summary>
    /// The base call unregisters msgIDs; the panel's own array is unregistered here, and it is null
    /// only if _Init never ran.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (panelMsg != null)
        {
            UnRegistSelf(this, panelMsg);
        }

    }

    /// <summary>
    /// panelbase在进行自己绑定点击之前先判断传入的消息是否确实是需要panel处理的
    /// </summary>
    /// <param name="tmpMsg"></param>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        // UIBase.ProcessEvent does nothing, and message IDs other than 3155 are ignored; a
        // subclass overriding ProcessEvent has to call base to keep closing on 3155.
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case 3155:
                Close();
                break;
        }
    }


}
