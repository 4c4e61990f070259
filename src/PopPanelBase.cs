/*
 * Base for popup panels that fade a dimming Image on this object to 0.6, bounce a background child
 * into view, and reverse that on close before destroying the object. The background child's name
 * comes from this object's name plus "BG" and is set in OnInit before the base init runs. Show and
 * close callbacks arrive as the first two init parameters and run after their animations finish.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class PopPanelBase : PanelBase
{
    //背景板
    protected string panelBGName;
    Transform _BGPanel;
    protected Transform BackGroundPanel
    {
        get
        {
            // Looked up once and cached, so panelBGName must already be set by InitPanelBGName.
            if (_BGPanel == null)
            {
                if (string.IsNullOrEmpty(panelBGName))
                {
                    Debug.LogError(gameObject + " -" + panelBGName + "-  panelBGName is Null! -- " + panelBGName);
                }
                _BGPanel = transform.Find(panelBGName);
            }
            return _BGPanel;
        }
    }
    //回调
    protected UnityAction showCallBack;
    protected UnityAction closeCallBack;

    protected override void OnInit(params object[] initParams)
    {
        //配置参数
        InitPanelBGName();
        base.OnInit(initParams);

        //设置显示以及关闭 回调
        if (initParams.Length < 2) return;
        // Entries that are not UnityActions cast to null, and adding null leaves the delegate
        // unchanged.
        showCallBack += (initParams[0] as UnityAction);
        closeCallBack += (initParams[1] as UnityAction);
    }

    //弹出显示动画   -显示后回调
    protected override void OnShowed()
    {
        StartCoroutine(PopShowAction());
    }

    protected virtual IEnumerator PopShowAction()
    {
        // Hidden at zero scale during the half-second fade, then grown to 1.1 and settled back to
        // 1.
        BackGroundPanel.transform.localScale = new Vector3(0, 0, 1);
        yield return GetComponent<Image>().DOFade(0.6f, 0.5f).WaitForCompletion();
        //播放音效
        SendMsg(new PlayAudioMsg("Pop"));
        //动画
        yield return BackGroundPanel.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f).WaitForCompletion();
        yield return BackGroundPanel.transform.DOScale(new Vector3(1, 1, 1), 0.2f).WaitForCompletion();
        if (showCallBack != null)
        {
            showCallBack();
        }
    }

    //消失动画   -关闭后回调
    protected override void OnClosed()
    {
        StartCoroutine(OnCloseAction());
    }

    protected virtual IEnumerator OnCloseAction()
    {
        SendMsg(new PlayAudioMsg("Closebtn"));
        yield return BackGroundPanel.transform.DOScale(new Vector3(1.1f, 1.1f, 1), 0.2f).WaitForCompletion();
        yield return BackGroundPanel.transform.DOScale(new Vector3(0, 0, 1), 0.2f).WaitForCompletion();
        // The close callback and Destroy follow the fade.
        yield return GetComponent<Image>().DOFade(0.0f, 0.2f).WaitForCompletion();
        if (closeCallBack != null)
        {
            closeCallBack();
        }
        Destroy(gameObject);
    }

    //自动获取背景板的名字结合
    protected void InitPanelBGName()
    {
        // Cuts at the first '(' so an instantiated name like ShopPanel(Clone) gives ShopPanelBG.
        string[] nameParts = gameObject.name.Split('(');
        panelBGName = nameParts[0] + "BG";
    }
}
