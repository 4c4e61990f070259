/*
 * Confirmation popup with yes and no buttons. It fades in a dimming Image and bounces the QuitBG
 * child in; either button plays the close animation, invokes the matching listener, then calls
 * Close. Both listeners come from the first two init parameters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class QuitPanel : PanelBase
{
    UnityEvent onYesBtnClick;
    UnityEvent onNoBtnClick;

    Transform _panel;
    /// <summary>
    /// Resolved by name on first use and cached.
    /// </summary>
    Transform panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetUIBehaivorByName("QuitBG").transform;
            }
            return _panel;
        }
    }
    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        onYesBtnClick = new UnityEvent();
        onNoBtnClick = new UnityEvent();
        // Reading both entries needs at least two init parameters; an entry that is not a
        // UnityAction leaves that event with no listener.
        if (initParams[0] is UnityAction)
        {
            onYesBtnClick.AddListener(initParams[0] as UnityAction);
        }
        if (initParams[1] is UnityAction)
        {
            onNoBtnClick.AddListener(initParams[1] as UnityAction);
        }
    }
    void Start()
    {
        GetUIBehaivorByName("Quit_YesBtn").AddButtonListener(OnYesBtnClick);
        GetUIBehaivorByName("Quit_NoBtn").AddButtonListener(OnNoBtnClick);
    }

    protected override void OnShowed()
    {
        StartCoroutine(ShowAction());
    }
    IEnumerator ShowAction()
    {
        // The original scale is kept so the bounce is relative to it: x and y go from 1 to 1.1 and
        // back, while z is raised by 1 during the overshoot.
        Vector3 lScale = panel.transform.localScale;
        panel.transform.localScale = new Vector3(0, 0, 1);
        yield return GetComponent<Image>().DOFade(0.6f, 0.5f).WaitForCompletion();
        //播放音效
        SendMsg(new PlayAudioMsg("Pop"));
        yield return panel.transform.DOScale(lScale + new Vector3(0.1f, 0.1f, 1), 0.2f).WaitForCompletion();
        yield return panel.transform.DOScale(lScale, 0.2f).WaitForCompletion();
    }

    void OnYesBtnClick()
    {
        StartCoroutine(YesBtnClickAction());
    }
    IEnumerator YesBtnClickAction()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044));
        // The listener runs only after the close animation, so the panel is already shrunk when it
        // fires.
        yield return OnCloseAction();
        if (onYesBtnClick != null)
        {
            onYesBtnClick.Invoke();
        }
        Close();
    }
    void OnNoBtnClick()
    {
        StartCoroutine(NoBtnClickAction());
    }
    IEnumerator NoBtnClickAction()
    {
        yield return OnCloseAction();
        if (onNoBtnClick != null)
        {
            onNoBtnClick.Invoke();
        }
        Close();
    }
    protected IEnumerator OnCloseAction()
    {
        //播放音效
        SendMsg(new PlayAudioMsg("Closebtn"));
        yield return panel.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f).WaitForCompletion();
        yield return panel.transform.DOScale(new Vector3(0, 0, 1), 0.2f).WaitForCompletion();
        yield return GetComponent<Image>().DOFade(0.0f, 0.2f);
    }
}
