using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class Lv3BottomPanelUp : UIBase
{
    /// <summary>
    /// 整个ScrollRect容器
    /// </summary>
    public ScrollRect scrollRect;
    /// <summary>
    /// PanelUp背景，位移一次后不再位移
    /// </summary>
    public RectTransform panelUp;
    /// <summary>
    /// 每一个按钮区域content容器
    /// </summary>
    public RectTransform[] rectContent;
    /// <summary>
    /// 按钮
    /// </summary>
    public UIBehaivour[] toggles;
    /// <summary>
    /// 按钮触发后显示的对应图片
    /// </summary>
    public SpriteRenderer[] tools;
    /// <summary>
    /// 其它
    /// </summary>
    public GameObject other;
    /// <summary>
    /// 显示的内容根节点
    /// </summary>
    public RectTransform[] pages;
    /// <summary>
    /// 当前激活content
    /// </summary>
    private RectTransform curContent;
    /// <summary>
    /// 当前容器下标
    /// </summary>
    private int curPage;
    /// <summary>
    /// 当前panel索引
    /// </summary>
    private int curIndex;
    /// <summary>
    /// 是否显示了页面
    /// </summary>
    private bool isTopPanelShow;
    /// <summary>
    /// 显示Panelup
    /// </summary>
    private bool upShow = false;
    /// <summary>
    /// 位移补间动画
    /// </summary>
    private Tweener tween;

    private void Start()
    {
        foreach (var item in toggles)
        {
            item.AddToggleListener(OnPage3ToggleClick);
        }
    }

    /// <summary>
    /// 显示页面
    /// </summary>
    /// <param name="index"></param>
    public void ShowPage(int index)
    {
        StartCoroutine(_ShowPage(index));
    }

    private IEnumerator _ShowPage(int index)
    {
        // The page shown last is moved off-screen at once and only the new page is tweened in;
        // curPage is updated after the tween, so a second call during the 0.8s tween still moves
        // the old page.
        pages[curPage].anchoredPosition = new Vector2(-1000, 0);
        yield return pages[index].DOAnchorPosX(0, 0.8f).WaitForCompletion();
        if (index == 2)
            BeginShowPanel();
        curPage = index;
    }

    /// <summary>
    /// 显示第三个页面
    /// </summary>
    public void BeginShowPanel()
    {
        // upShow makes the panel rise only once, even if page 2 is shown again.
        if (upShow) return;
        upShow = true;
        StartCoroutine(_BeginShowPanel());
    }

    private IEnumerator _BeginShowPanel()
    {
        yield return panelUp.DOAnchorPosY(-300, 0.8f).SetEase(Ease.OutBack).WaitForCompletion();
        other.SetActive(true);
        ShowPanel(Lv3BottomPanel.Tool1);
    }

    /// <summary>
    /// 显示对应的content面板
    /// </summary>
    /// <param name="tag"></param>
    public void ShowPanel(Lv3BottomPanel tag)
    {
        if (tag == Lv3BottomPanel.Tool1)
        {
            StartCoroutine(_ShowPanel(rectContent[(int)Lv3BottomPanel.Tool1], OnPage3BtnClick));
            curIndex = 0;
        }
        else if (tag == Lv3BottomPanel.Tool2)
        {
            StartCoroutine(_ShowPanel(rectContent[(int)Lv3BottomPanel.Tool2], OnPage3BtnClick));
            curIndex = 1;
        }
        else if (tag == Lv3BottomPanel.Tool3)
        {
            StartCoroutine(_ShowPanel(rectContent[(int)Lv3BottomPanel.Tool3], OnPage3BtnClick));
            curIndex = 2;
        }
        else if (tag == Lv3BottomPanel.Tool4)
        {
            StartCoroutine(_ShowPanel(rectContent[(int)Lv3BottomPanel.Tool4], OnPage3BtnClick));
            curIndex = 3;
        }
    }

    /// <summary>
    /// Any running slide tween is killed first, so a fast tab switch does not leave two contents
    /// moving; the call whose slide was killed ends without wiring its content.
    /// </summary>
    private IEnumerator _ShowPanel(RectTransform rectContent, UnityAction<MonoBehaviour> cb)
    {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }

        //删除当前Content
        RemoveCurContent();

        curContent = rectContent;
        Tweener slide = tween = rectContent.DOAnchorPosX(0, 0.8f).SetEase(Ease.OutBack);
        yield return tween.WaitForCompletion();
        if (tween != slide) yield break;

        // The content is set before listeners are added and again after.
        scrollRect.content = rectContent;
        for (int j = 0; j < rectContent.childCount; j++)
        {
            rectContent.GetChild(j).GetComponent<UIBehaivour>().AddButtonListener(cb);
        }
        scrollRect.content = curContent;
    }

    /// <summary>
    /// 删除当前view,top考虑隐藏
    /// </summary>
    private void RemoveCurContent()
    {
        // Every content panel, not only the current one, is parked at -1400 before the chosen one
        // slides in.
        foreach (var item in rectContent)
        {
            item.anchoredPosition = new Vector2(-1400, 0);
        }

        if (curContent == null) return;
        scrollRect.content = null;
        for (int j = 0; j < curContent.childCount; j++)
        {
            curContent.GetChild(j).GetComponent<UIBehaivour>().RemoveButtonListener();
        }
        curContent = null;
    }

    private void TopPanelShow()
    {
        if (isTopPanelShow) return;
    }

    private void OnPage3BtnClick(MonoBehaviour mono)
    {
        int i = int.Parse(mono.name.Substring(4));

        // curIndex is set by ShowPanel, so tools[curIndex] is the sprite slot of the open tab;
        // index 0 clears it.
        if (curIndex == 0)
        {
            if (i == 0)
                tools[curIndex].sprite = null;
            else
                tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("color" + i);
        }
        else if (curIndex == 1)
        {
            if (i == 0)
                tools[curIndex].sprite = null;
            else
                tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("tu" + i);
        }
        else if (curIndex == 2)
        {
            if (i == 0)
                tools[curIndex].sprite = null;
            else
                tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("anklet" + i);
        }
        else if (curIndex == 3)
        {
            if (i == 0)
                tools[curIndex].sprite = null;
            else
                tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("wenshen" + i);
        }

        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.None, false, 1));
        RandomAudioPlayer.RandomPlayEffect_S();
        CommonFunction.SimplePlayParticle("togetherParticle", tools[curIndex].transform.position);
    }

    private void OnPage3ToggleClick(bool b, MonoBehaviour mono)
    {
        if (b)
        {
            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));

            // Tab toggles are numbered 7 to 10 and map to Tool1 to Tool4; other numbers do
            // nothing.
            int i = int.Parse(mono.name.Substring(4));
            if (i == 7)
            {
                ShowPanel(Lv3BottomPanel.Tool1);
            }
            else if (i == 8)
            {
                ShowPanel(Lv3BottomPanel.Tool2);
            }
            else if (i == 9)
            {
                ShowPanel(Lv3BottomPanel.Tool3);
            }
            else if (i == 10)
            {
                ShowPanel(Lv3BottomPanel.Tool4);
            }
        }
    }
}
