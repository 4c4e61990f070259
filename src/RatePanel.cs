/*
 * Rating prompt with close, rate and not-now buttons, each found by name on first use. Init
 * parameters decide what not-now does: with a second UnityAction it just closes; otherwise it
 * closes this panel and opens a RateUsPanel_NotNow instance of this class, passing on the close
 * callback. Closing plays a sound, shrinks the RateusBg child, fades the dimming Image, runs the
 * close callback and destroys the object.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
public class RatePanel : PanelBase
{
    UIBehaivour _closeBtn;
    UIBehaivour CloseBtn
    {
        get
        {
            if (_closeBtn == null)
            {
                _closeBtn = GetUIBehaivorByName("CloseBtn");
            }
            return _closeBtn;
        }
    }
    UIBehaivour _sureBtn;
    UIBehaivour SureBtn
    {
        get
        {
            if (_sureBtn == null)
            {
                _sureBtn = GetUIBehaivorByName("SureBtn");
            }
            return _sureBtn;
        }
    }
    UIBehaivour _notNowBtn;
    UIBehaivour NotNowBtn
    {
        get
        {
            if (_notNowBtn == null)
            {
                _notNowBtn = GetUIBehaivorByName("NotNowBtn");
            }
            return _notNowBtn;
        }
    }

    /// <summary>
    /// The not-now button is wired in OnInit instead, because its handler depends on the init
    /// parameters.
    /// </summary>
    void Start()
    {
        CloseBtn.AddButtonListener(OnCloselick);
        SureBtn.AddButtonListener(OnSureClick);
    }

    protected UnityAction closeCallBack;
    protected override void OnInit(params object[] initParams)
    {
        // With no parameters there is no close callback, and not-now leads to the second panel.
        if (initParams.Length == 0) { NotNowBtn.AddButtonListener(WhyClick); return; }
        // A first entry that is null or not a UnityAction leaves closeCallBack unchanged.
        if (initParams[0] as UnityAction != null)
        {
            closeCallBack = initParams[0] as UnityAction;
        }
        UnityAction calback = null;
        if (initParams.Length > 1)
        {
            calback = initParams[1] as UnityAction;
        }
        // The second callback is only checked for presence; OnNotNowClick just closes and does not
        // call it.
        if (calback != null)
        {
            NotNowBtn.AddButtonListener(OnNotNowClick);
        }
        else
        {
            NotNowBtn.AddButtonListener(WhyClick);
        }
    }

    void OnCloselick()
    {
        Close();
    }
    void OnSureClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound"));
        PluginManager.Instance.RateUs();
    }
    void OnNotNowClick()
    {
        Close();
    }

    /// <summary>
    /// Close is called before the new panel opens, so the close animation of this one runs too; the
    /// close callback goes on to the new panel and runs once, when that one closes.
    /// </summary>
    void WhyClick()
    {
        Close();
        SendMsg(new PlayAudioMsg("BtnSound"));
        // The close callback goes first and OnNotNowClick second, so the new panel's not-now
        // button closes instead of opening yet another panel.
        OpenPanel<RatePanel>("RateUsPanel_NotNow", PanelLayer.Tips, 0, new object[] { closeCallBack, new UnityAction(OnNotNowClick) });
        closeCallBack = null;
    }

    protected override void OnShowed()
    {
        StartCoroutine(ShowAction());
    }
    IEnumerator ShowAction()
    {
        Transform bg = transform.Find("RateusBg");
        bg.localScale = new Vector3(0, 0, 1);
        yield return GetComponent<Image>().DOFade(0.4f, 0.4f).WaitForCompletion();
        //播放音效
        SendMsg(new PlayAudioMsg("Pop"));
        // Scale goes from 0 to 1.1, down to 0.9, then settles at 1.
        yield return bg.DOScale(1.1f, 0.3f).WaitForCompletion();
        yield return bg.DOScale(0.9f, 0.2f).WaitForCompletion();
        yield return bg.DOScale(1, 0.2f).WaitForCompletion();
    }

    protected override void OnClosed()
    {
        SendMsg(new PlayAudioMsg("Closebtn"));
        StartCoroutine(CloseAction());
    }

    IEnumerator CloseAction()
    {
        Transform bg = transform.Find("RateusBg");
        yield return bg.DOScale(1.1f, 0.3f).WaitForCompletion();
        yield return bg.DOScale(0f, 0.2f).WaitForCompletion();
        yield return GetComponent<Image>().DOFade(0, 0.4f).WaitForCompletion();
        if (closeCallBack != null)
        {
            closeCallBack();
        }
        Destroy(gameObject);
    }
    /// <summary>
    /// Unregisters the button behaviours and any message IDs before the base step, then nulls
    /// msgIDs so a later pass skips the unregistering.
    /// </summary>
    protected override IEnumerator OnCloseBefore()
    {
        CloseBtn.UnRegistThis();
        SureBtn.UnRegistThis();
        NotNowBtn.UnRegistThis();
        if (msgIDs != null)
        {
            UnRegistSelf(this, msgIDs);
        }
        msgIDs = null;
        yield return base.OnCloseBefore();
    }
}
