/*
 * Runs a bottom tool panel with four tabs. Toggles under page[1] pick a tab, and ShowPanel slides
 * the matching topContent row in; once the slide ends, each button in that row calls
 * OnPageBtnClick. curIndex records the open tab and decides what a button press does: swap the
 * hand sprite, set the drawing pen, swap the texture sprite, or add and clear sticker copies.
 * curContent and tween hold the row and slide in use, so choosing a new tab first stops the old
 * slide and unwires the old row. BeginShowPanel slides upPanel into view once and then opens the
 * first tab.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class Lv6BottomPanel_Weldezo4004 : UIBase
{
    public ScrollRect scrollRect;
    public RectTransform[] page;
    public RectTransform[] topContent;
    public RectTransform upPanel;
    public GameObject other;

    public SpriteRenderer tool1;
    public SpriteRenderer tool3;
    public SpriteRenderer tool4;
    public Transform tool4Parent;
    public UGUIDrawCharacter tool2Draw;
    public GameObject tool2PanelGo;
    

    /// <summary>
    /// Index 0 to 3 of the open tab, which OnPageBtnClick reads to decide what a button does.
    /// </summary>
    int curIndex = 0;
    bool upShow = false;
    RectTransform curContent;

    /// <summary>
    /// The slide in progress, if any, which _ShowPanel kills when another tab is chosen.
    /// </summary>
    Tweener tween;

    void Start()
    {
        tool2PanelGo.SetActive(false);
        // Every toggle under page[1] gets the same handler, which tells them apart by object name.
        for(int i = 0;i<page[1].childCount;i++)
        {
            page[1].GetChild(i).GetComponent<UIBehaivour>().AddToggleListener(OnPageToggleClick);
        }
    }
    void OnPageToggleClick(bool isOn,MonoBehaviour mono)
    {
        if (isOn)
        {
            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None));
            // The first four characters of the name are skipped and the rest is read as the tab
            // number 1 to 4; other numbers do nothing, and a tail that is not a number makes
            // int.Parse throw.
            int index = int.Parse(mono.name.Substring(4));

            if (index == 1)
            {
                ShowPanel(Lv6BottomPanel.Tool1);
            }
            else if (index == 2)
            {
                ShowPanel(Lv6BottomPanel.Tool2);
            }
            else if (index == 3)
            {
                ShowPanel(Lv6BottomPanel.Tool3);
            }
            else if (index == 4)
            {
                ShowPanel(Lv6BottomPanel.Tool4);
            }
        }
    }
    public void ShowPanel(Lv6BottomPanel tag)
    {
        if(tag == Lv6BottomPanel.Tool1)
        {
            // curIndex is set after StartCoroutine returns, but listeners are added only after the
            // slide, so every press sees the new tab.
            StartCoroutine(_ShowPanel(topContent[0], OnPageBtnClick));
            curIndex = 0;
        }
        else if (tag == Lv6BottomPanel.Tool2)
        {
            StartCoroutine(_ShowPanel(topContent[1], OnPageBtnClick));
            curIndex = 1;
        }
        else if (tag == Lv6BottomPanel.Tool3)
        {
            StartCoroutine(_ShowPanel(topContent[2], OnPageBtnClick));
            curIndex = 2;
        }
        else if (tag == Lv6BottomPanel.Tool4)
        {
            StartCoroutine(_ShowPanel(topContent[3], OnPageBtnClick));
            curIndex = 3;
        }

    }
    public void OnPageBtnClick(MonoBehaviour mono)
    {
        // Button names also skip four characters before their number; 0 acts as the clear button
        // on tabs that use it.
        int index = int.Parse(mono.name.Substring(4));
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None));
        // Drawing is switched off on every press and back on only on the drawing tab.
        tool2Draw.StartDraw = false;
        if(curIndex == 0)
        {
            tool2PanelGo.SetActive(false);
            // The button number picks the preloaded sprite, e.g. button 5 shows "Hand_5".
            tool1.sprite = PreloadingData.GetPreLoadingData_Sprite("Hand_" + index);
        }
        else if (curIndex == 1)
        {
            tool2PanelGo.SetActive(true);
            tool2Draw.StartDraw = true;
            // Button 16 selects a multicoloured line, 0 clears the canvas and keeps the pen, and
            // any other n uses pen colour n-1, so button 1 is colour 0.
            if(index == 16)
            {

                tool2Draw.colorFulLine = true;
                tool2Draw.penColorIndex = -1;
            }
            else if (index == 0)
            {
                tool2Draw.mainPainter.ClearCanvas();
            }
            else
            {
                tool2Draw.colorFulLine = false;
                tool2Draw.penColorIndex = index-1;
            }
        }
        else if (curIndex == 2)
        {
            if(index == 0)
            {
                tool3.sprite = null;
            }
            else
            {
                tool2PanelGo.SetActive(false);
                tool3.sprite = PreloadingData.GetPreLoadingData_Sprite("HandTex_"+index);
            }
        }
        else if (curIndex == 3)
        {
            if (index == 0)
            {
                // Each sticker loses its collider at once, fades over 0.2 s and is destroyed at
                // 0.25 s, just after the fade.
                for (int i = 0; i < tool4Parent.childCount; i++) {
                    Transform sticker = tool4Parent.GetChild(i);
                    sticker.GetComponent<BoxCollider2D>().enabled = false;
                    sticker.GetComponent<SpriteRenderer>().DOFade(0f, 0.2f);
                    Destroy(sticker.gameObject, 0.25f);
}
            }
            else
            {

                tool2PanelGo.SetActive(false);
                // Other buttons copy the tool4 template under tool4Parent and give the copy sprite
                // "T_" plus the number.
                GameObject go = Instantiate(tool4.gameObject, tool4Parent);
                go.transform.localScale = new Vector3(1, 1, 1);
                go.GetComponent<BoxCollider2D>().enabled = true;
                go.GetComponent<SpriteRenderer>().DOFade(1f, 0.2f);
                go.GetComponent<SpriteRenderer>().sprite = PreloadingData.GetPreLoadingData_Sprite("T_"+index);
            }
        }
    }
    /// <summary>
    /// 显示主题信息
    /// </summary>
    /// <param name="rectContent"></param>
    /// <param name="cb"></param>
    /// <returns></returns>
    IEnumerator _ShowPanel(RectTransform rectContent,UnityAction<MonoBehaviour> cb)
    {
        if (tween != null)
        {
            tween.Kill();
            tween = null;
        }

        // All rows are parked at x = -1800 and the old row unwired before the new row slides to x
        // = 0.
        RemoveCurContent();
        curContent = rectContent;
        SendMsg(new PlayAudioMsg("LeftPanelIn", AudioPlayTag.None));
        // OutBack overshoots past 0 and settles back within the 0.6 s.
        Tweener slide = tween = rectContent.DOAnchorPosX(0f, 0.6f).SetEase(Ease.OutBack);
        yield return tween.WaitForCompletion();
        // Listeners are attached only after the slide finishes, so the buttons cannot be pressed
        // while the row is still moving; a slide killed by another tab wires nothing.
        if (tween != slide) yield break;
        scrollRect.content = rectContent;
        for (int i = 0; i < rectContent.childCount; i++)
        {
            UIBehaivour ui = rectContent.GetChild(i).GetComponent<UIBehaivour>();
            ui.AddButtonListener(cb);
        }
        // curContent equals rectContent here, as another tab chosen during the slide ends this call.
        scrollRect.content = curContent;
    }
    void RemoveCurContent()
    {
        foreach (var rect in topContent)
        {
            // Resetting every row also parks a row whose slide was killed halfway.
            rect.anchoredPosition = new Vector2(-1800f, 0f);
        }
        if (curContent == null)
        {
            return;
        }
        scrollRect.content = null;
        for (int i = 0; i < curContent.childCount; i++)
        {
            UIBehaivour ui = curContent.GetChild(i).GetComponent<UIBehaivour>();
            ui.RemoveButtonListener();
        }
        curContent = null;
    }
    /// <summary>
    /// upPanel出现
    /// </summary>
    public void BeginShowPanel()
    {
        if (upShow)
        {
            return;
        }
        upShow = true;
        StartCoroutine(_BeginShowPanel());
    }
    IEnumerator _BeginShowPanel()
    {
        // other is shown and the first tab opened only after upPanel reaches y = -300.
        yield return upPanel.DOAnchorPosY(-300f, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        other.SetActive(true);
        ShowPanel(Lv6BottomPanel.Tool1);
    }
}
