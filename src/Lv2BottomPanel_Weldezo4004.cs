/*
 * Drives level two's bottom panel. Page toggles switch between background buttons, a hand skin
 * picker and nail shape buttons. A content strip slides in, and its buttons are wired only after
 * the slide ends, so OnPageBtnClick picks the background or the shape from curIndex. Choosing a
 * shape loads the matching nail and highlight sprites, resets the painted nails to the new mask,
 * and saves the choice globally. A single-nail panel can be open at a time, and its callbacks
 * paint one nail or all of them.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class Lv2BottomPanel_Weldezo4004 : UIBase
{
    public ScrollRect scrollRect;
    public RectTransform[] rectContent;
    public RectTransform panelUp;
    public RectTransform page;
    public GameObject other;
    public SpriteRenderer bg_1;
    public SpriteRenderer[] nailStyleSprite;
    public SpriteRenderer[] nailLight;

    public SpriteRenderer[] nailSpriteRenderer;

    public SpriteRenderer hand;

    bool upShow;

    int curIndex;
    int nailIndex;

    RectTransform curContent;

    Tweener tween;

    bool panel3AudioPlay, panel2AudioPlay, panel1AudioPlay;

    /// <summary>
    /// The last chosen shape; Lv2Scene passes it to the camera panel.
    /// </summary>
    public int NailIndex
    {
        get
        {
            return nailIndex;
        }
    }

    PanelBase curPanel;

    public void OnPageBtnClick(MonoBehaviour mono)
    {
        // The index comes from the button name after its first four characters, so a name such as
        // Page3 gives 3.
        int i = int.Parse(mono.name.Substring(4));

        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
        // curIndex 0 means the background strip is showing, and 2 the shape strip; ShowPanel sets
        // it.
        if (curIndex == 0)
        {
            RandomAudioPlayer.RandomPlayEffect_S();
            bg_1.sprite = PreloadingData.GetPreLoadingData_Sprite("Tool1_" + i);
        }
        else if (curIndex == 2)
        {
            RandomAudioPlayer.RandomPlayEffect_S();
            OnNailSpriteBtnClick(i);
        }
    }

    //选择指甲样式
    public void OnNailSpriteBtnClick(int index)
    {

        // Sprite keys join a finger prefix with the index, so index 3 loads da_3 here and da_l_3
        // for the highlight; both arrays need at least five entries.
        nailStyleSprite[0].sprite =   PreloadingData.GetPreLoadingData_Sprite("da_"+index);
        nailStyleSprite[1].sprite = PreloadingData.GetPreLoadingData_Sprite("shi_" + index);
        nailStyleSprite[2].sprite = PreloadingData.GetPreLoadingData_Sprite("zhong_" + index);
        nailStyleSprite[3].sprite = PreloadingData.GetPreLoadingData_Sprite("wuming_" + index);
        nailStyleSprite[4].sprite = PreloadingData.GetPreLoadingData_Sprite("xiao_" + index);

        nailLight[0].sprite = PreloadingData.GetPreLoadingData_Sprite("da_l_" + index);
        nailLight[1].sprite = PreloadingData.GetPreLoadingData_Sprite("shi_l_" + index);
        nailLight[2].sprite = PreloadingData.GetPreLoadingData_Sprite("zhong_l_" + index);
        nailLight[3].sprite = PreloadingData.GetPreLoadingData_Sprite("wuming_l_" + index);
        nailLight[4].sprite = PreloadingData.GetPreLoadingData_Sprite("xiao_l_" + index);

        nailIndex = index;

        foreach (var item in nailSpriteRenderer)
        {
            // Each nail renderer gets the mask for the new shape, and its sprite is cleared so
            // earlier paint doesn't show through the new outline.
            var mask =  PreloadingData.GetPreLoadingData_Sprite("mask_" + nailIndex);
            item.material.SetTexture("_MaskTex", mask.texture);
            item.sprite = null;
        }
        // Indexes nailLight with the same counter, so nailLight must be at least as long as
        // nailStyleSprite.
        for (int i = 0; i < nailStyleSprite.Length; i++)
        {

            nailStyleSprite[i].GetComponent<SaveSpriteToGlobal>().SaveData();
            nailLight[i].GetComponent<SaveSpriteToGlobal>().SaveData();
        }
        GlobalData.SetInt("nailIndex", nailIndex);
    }

    public void BeginShowPanel()
    {
        // upShow makes the opening slide run once; later calls return at once.
        if (upShow)
            return;
        upShow = true;
        StartCoroutine(_BeginShowPanel());
    }

    IEnumerator _BeginShowPanel()
    {
        // Slides the panel to y = -300 with an OutBack overshoot and waits for it to end before
        // enabling the rest and showing the background strip.
        yield return panelUp.DOAnchorPosY(-300, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        other.SetActive(true);
        ShowPanel(Lv2BottomPanel.Tool1);
    }

    public void ShowPanel(Lv2BottomPanel tag)
    {
        if (tag == Lv2BottomPanel.Tool1)
        {
            // curIndex is set right after the coroutine starts, so the new mode applies before the
            // buttons are wired at the end of the slide.
            StartCoroutine(_ShowPanel(rectContent[0], OnPageBtnClick));
            curIndex = 0;
        }
        else if (tag == Lv2BottomPanel.Tool3)
        {
            StartCoroutine(_ShowPanel(rectContent[1], OnPageBtnClick));
            curIndex = 2;
        }
    }

    /// <summary>
    /// Kills any running slide and unhooks the old buttons first, and the call whose slide was
    /// killed ends without wiring, so switching pages quickly never leaves two contents wired.
    /// </summary>
    IEnumerator _ShowPanel(RectTransform rectContent, UnityAction<MonoBehaviour> cb)
    {
        if (tween != null)
        {
            tween.Kill();

            tween = null;
        }
        RemoveCurContent();

        curContent = rectContent;

        // Keeps its own reference so it can tell, after waiting, whether a later call replaced the
        // shared tween.
        Tweener slide = tween = rectContent.DOAnchorPosX(0, 0.6f).SetEase(Ease.OutBack);

        yield return tween.WaitForCompletion();
        if (tween != slide) yield break;
        scrollRect.content = rectContent;
        for (int i = 0; i < rectContent.childCount; i++)
        {
            var ui = rectContent.GetChild(i).GetComponent<UIBehaivour>();
            ui.AddButtonListener(cb);
        }
        scrollRect.content = curContent;
    }

    void RemoveCurContent()
    {
        foreach (var item in rectContent)
        {
            // Every strip is parked at x = -1300, so the chosen one always slides in from the same
            // spot.
            item.anchoredPosition = new Vector2(-1300, 0);
        }

        // On the first call there are no wired buttons yet, so only the parking happens.
        if (curContent == null)
            return;
        scrollRect.content = null;

        for (int i = 0; i < curContent.childCount; i++)
        {
            var ui = curContent.GetChild(i).GetComponent<UIBehaivour>();
            ui.RemoveButtonListener();
        }
        curContent = null;
    }

    void OnPageToggleClick(bool b, MonoBehaviour mono)
    {

        int i = int.Parse(mono.name.Substring(4));

        // Toggle 2 opens the skin picker whether b is true or false, and plays its prompt only on
        // the first visit.
        if (i == 2)
        {


            if (!panel2AudioPlay)
            {
                panel2AudioPlay = true;
                SendMsg(new PlayAudioMsg("20.choose a skin tone", AudioPlayTag.None, false, 1));
            }


            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
            PanelBase.OpenPanel<SelectHandPanel>("SelectHandPanel", PanelLayer.Front, 0, null, null, new UnityAction<int>((int i2) =>
            {
                // The picker returns the hand number, so 2 loads hand_2.
                hand.sprite = PreloadingData.GetPreLoadingData_Sprite("hand_" + i2);
            }));
            return;
        }

        // Other toggles act only when switched on, so the call for the toggle being switched off
        // changes nothing.
        if (!b)
        {
            return;
        }
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));

        if (i == 1)
        {
            if (!panel1AudioPlay)
            {
                panel1AudioPlay = true;

            }
            ShowPanel(Lv2BottomPanel.Tool1);
        }
        else if (i == 3)
        {

            if (!panel3AudioPlay)
            {
                panel3AudioPlay = true;

                SendMsg(new PlayAudioMsg("21. choose a nail shape", AudioPlayTag.None, false, 1));
            }


            ShowPanel(Lv2BottomPanel.Tool3);
        }
    }

    void Start()
    {
        for (int i = 0; i < page.childCount; i++)
        {
            // Each child of page must carry a UIBehaivour; its name supplies the number read in
            // OnPageToggleClick.
            page.GetChild(i).GetComponent<UIBehaivour>().AddToggleListener(OnPageToggleClick);
        }
    }

    public void OpenSingleNailPanel(SpriteRenderer sr)
    {
        // curPanel blocks a second nail panel; the close callback clears it.
        if (curPanel == null)
        {

            SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_1));
            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));



            curPanel = PanelBase.OpenPanel<Lv4_Weldezo4002_NaliPanel>("Lv4_Weldezo4002_NaliPanel", PanelLayer.Front, 0, null, new UnityAction(() =>
            {
                // The argument order must match what Lv4_Weldezo4002_NaliPanel reads: close callback,
                // apply-all, apply-single, the target renderer, then the shape index.
                curPanel = null;
            }), new UnityAction<Sprite[]>(OnNaliComplete), new UnityAction<Sprite[], SpriteRenderer>(OnNaliSingleComplete), sr, nailIndex);
        }
    }

    public void OnNaliComplete(Sprite[] spArr)
    {
        foreach (var item in nailSpriteRenderer)
        {

            // Every nail gets the first sprite of the array and saves it; an empty array throws
            // here.
            item.sprite = spArr[0];
            item.GetComponent<SaveSpriteToGlobal>().SaveData();
            CommonFunction.SimplePlayParticle("CompleteParticle_1", item.transform.position);
            SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.Once, false, 1));
        }


    }

    public void OnNaliSingleComplete(Sprite[] spArr, SpriteRenderer sr)
    {
        sr.sprite = spArr[0];
        sr.GetComponent<SaveSpriteToGlobal>().SaveData();

        CommonFunction.SimplePlayParticle("CompleteParticle_1", sr.transform.position);
        SendMsg(new PlayAudioMsg("shine_2", AudioPlayTag.Once, false, 1));
    }
}
