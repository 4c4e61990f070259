/*
 * Drives a bottom UI of horizontally sliding pages and, inside them, content lists whose buttons
 * choose sprites for a ring. ShowPage slides a page in. Page 1 raises the upper panel and opens
 * the first list. Page 2 copies the chosen colour and gemstone sprites into otherRing and ringBtn,
 * then opens list Tool7. ShowPanel picks a list and sets curIndex, which tells OnPageBtnClick
 * which choice a button press sets. Only one list at a time is bound to the ScrollRect and to
 * button callbacks. Toggles on pages 1 and 2, wired in Start, switch lists.
 */
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.Events;

#region 工具类
/// <summary>
/// Members map in order to rectContent[0..5] and curIndex 0..5 in ShowPanel. For example, Tool7
/// gives rectContent[3] and curIndex 3.
/// </summary>
public enum Lv4BottomPanel
{
    Tool4,
    Tool5,
    Tool6,
    Tool7,
    Tool8,
    Tool9,
}

public class Lv4BottomPanel_Weldezo4004 : UIBase
{
    public ScrollRect scrollRect;

    public RectTransform[] pages;
    public RectTransform[] rectContent;

    public SpriteRenderer[] tools;
    public SpriteRenderer[] otherRing;

    public RectTransform panelUp;
    public GameObject other;
    public Image ringBtn;

    /// <summary>
    /// Holds the page last shown. It is reset off-screen when another page slides in.
    /// </summary>
    int curPage = 0;
    /// <summary>
    /// Holds the list that is open. It selects the branch in OnPageBtnClick and the entry of tools
    /// that gets changed.
    /// </summary>
    int curIndex = 0;
    /// <summary>
    /// Stays true after the first BeginShowPanel, so the upper panel rises only once.
    /// </summary>
    bool upShow = false;

    /// <summary>
    /// ringIndex, bigGemstone and smallGemstone hold the indexes picked on lists 0, 1 and 2. Page 2
    /// reads them back to build sprite names, and each is 0 if nothing was picked.
    /// </summary>
    int ringIndex;
    int bigGemstone;
    int smallGemstone;

    public CameraScale lookPoint;

    public void ShowPage(int index)
    {
        StartCoroutine(_ShowPage(index));
    }

    IEnumerator _ShowPage(int index)
    {
        // The old page jumps to x = -1000 before the new one tweens to 0. If index equals curPage,
        // that page vanishes and slides back in.
        pages[curPage].anchoredPosition = new Vector2(-1000, 0);
        yield return pages[index].DOAnchorPosX(0, 0.6f).WaitForCompletion();

        if (index == 1)
        {
            BeginShowPanel();
        }
        else if (index == 2)
        {
            // Names are a prefix plus the stored index, the same ones OnPageBtnClick loads. For
            // example, ringIndex 3 gives "yanse3".
            Sprite colorSp = PreloadingData.GetPreLoadingData_Sprite("yanse" + ringIndex.ToString());
            Sprite bigsp = PreloadingData.GetPreLoadingData_Sprite("dabaoshi" + bigGemstone.ToString());
            Sprite smallsp = PreloadingData.GetPreLoadingData_Sprite("xiaobaoshi" + smallGemstone.ToString());

            otherRing[0].sprite = bigsp;
            otherRing[1].sprite = smallsp;
            otherRing[2].sprite = colorSp;

            ringBtn.sprite = colorSp;

            // ShowPanel sets curIndex to 3, and all three otherRing renderers are then hidden
            // until a button on that list is pressed.
            ShowPanel(Lv4BottomPanel.Tool7);
            otherRing[0].gameObject.SetActive(false);
            otherRing[1].gameObject.SetActive(false);
            otherRing[2].gameObject.SetActive(false);
        }

        // curPage changes only after the 0.6 s slide, so a ShowPage during the slide resets the
        // older page instead.
        curPage = index;
    }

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
        yield return panelUp.DOAnchorPosY(-300, 0.6f).SetEase(Ease.OutBack).WaitForCompletion();
        other.SetActive(true);

        ShowPanel(Lv4BottomPanel.Tool4);
    }

    public void OnPageBtnClick(MonoBehaviour mono)
    {
        // The index is the object name after its first four characters, so "Tool7" gives 7.
        // int.Parse throws if the rest is not an integer.
        int index = int.Parse(mono.name.Substring(4));

        if (curIndex == 0)
        {
            ringIndex = index;
            tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("yanse" + index);
        }
        else if (curIndex == 1)
        {
            bigGemstone = index;
            tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("dabaoshi" + index);
        }
        else if (curIndex == 2)
        {
            smallGemstone = index;
            tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("xiaobaoshi" + index);
        }
        else if (curIndex == 3)
        {
            // On list 3, the two gemstone renderers are shown and saved first. Index 0 then hides
            // every ring part and sets RingType 2. Index 9 shows otherRing[2] and sets 0. Any
            // other index shows "kuanshi_" plus the index and sets 1.
            otherRing[0].gameObject.SetActive(true);
            otherRing[0].GetComponent<SaveSpriteToGlobal>().SaveData();
            otherRing[1].gameObject.SetActive(true);
            otherRing[1].GetComponent<SaveSpriteToGlobal>().SaveData();
            if (index == 0)  //还原
            {
                tools[curIndex].gameObject.SetActive(false);
                otherRing[2].gameObject.SetActive(false);
                otherRing[0].gameObject.SetActive(false);
                otherRing[1].gameObject.SetActive(false);
                GlobalData.SetInt("RingType", 2);
            }
            else if (index != 9)
            {
                tools[curIndex].gameObject.SetActive(true);
                tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("kuanshi_" + index);
                tools[curIndex].GetComponent<SaveSpriteToGlobal>().SaveData();

                otherRing[2].gameObject.SetActive(false);
                GlobalData.SetInt("RingType", 1);
                Debug.Log("set type 1");

            }
            else
            {
                tools[curIndex].gameObject.SetActive(false);
                otherRing[2].gameObject.SetActive(true);
                otherRing[2].GetComponent<SaveSpriteToGlobal>().SaveData();
                GlobalData.SetInt("RingType", 0);
                Debug.Log("set type 0");

            }
        }
        else if (curIndex == 4)
        {
            tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("caihui_" + index);
        }
        else if (curIndex == 5)
        {
            tools[curIndex].sprite = PreloadingData.GetPreLoadingData_Sprite("shoulian" + index);
        }

        // The sounds and the particle at tools[curIndex] play for every list, whatever branch ran.
        SendMsg(new PlayAudioMsg("BtnSound"));
        SendMsg(new PlayAudioMsg("shine_2"));
        CommonFunction.SimplePlayParticle("togetherParticle", tools[curIndex].transform.position);

    }

    /// <summary>
    /// Acts only when a toggle turns on. The index is read from the name as in OnPageBtnClick,
    /// indexes 4 to 9 open the matching list, and any other index only plays the sound.
    /// </summary>
    private void OnPageToggleClick(bool b, MonoBehaviour mono)
    {
        if (b)
        {
            SendMsg(new PlayAudioMsg("BtnSound"));

            int index = int.Parse(mono.name.Substring(4));

            if (index == 7)
            {
                ShowPanel(Lv4BottomPanel.Tool7);
            }
            else if (index == 8)
            {
                ShowPanel(Lv4BottomPanel.Tool8);
            }
            else if (index == 9)
            {
                ShowPanel(Lv4BottomPanel.Tool9);
            }
            else if (index == 4)
            {
                ShowPanel(Lv4BottomPanel.Tool4);
            }
            else if (index == 5)
            {
                ShowPanel(Lv4BottomPanel.Tool5);
            }
            else if (index == 6)
            {
                ShowPanel(Lv4BottomPanel.Tool6);
            }
        }
    }

    public void ShowPanel(Lv4BottomPanel tag)
    {
        if (tag == Lv4BottomPanel.Tool4)
        {
            StartCoroutine(_ShowPanel(rectContent[0], OnPageBtnClick));
            curIndex = 0;

        }
        else if (tag == Lv4BottomPanel.Tool5)
        {
            StartCoroutine(_ShowPanel(rectContent[1], OnPageBtnClick));
            curIndex = 1;

        }
        else if (tag == Lv4BottomPanel.Tool6)
        {
            StartCoroutine(_ShowPanel(rectContent[2], OnPageBtnClick));
            curIndex = 2;
        }
        else if (tag == Lv4BottomPanel.Tool7)
        {
            StartCoroutine(_ShowPanel(rectContent[3], OnPageBtnClick));
            curIndex = 3;

        }
        else if (tag == Lv4BottomPanel.Tool8)
        {
            StartCoroutine(_ShowPanel(rectContent[4], OnPageBtnClick));
            curIndex = 4;

        }
        else if (tag == Lv4BottomPanel.Tool9)
        {
            StartCoroutine(_ShowPanel(rectContent[5], OnPageBtnClick));
            curIndex = 5;
        }

        // lookPoint is activated for the Tool7 list and deactivated for every other.
        if (tag == Lv4BottomPanel.Tool7)
        {
            lookPoint.Activied();
        }
        else
        {
            lookPoint.UnActivied();
        }
    }

    /// <summary>
    /// tween holds the slide of the last list opened, and curContent holds the list whose buttons
    /// are wired.
    /// </summary>
    Tweener tween;
    RectTransform curContent;

    IEnumerator _ShowPanel(RectTransform rectContent, UnityAction<MonoBehaviour> cb)
    {
        if (tween != null)
        {
            // Kill(false) stops the earlier slide where it is, without jumping it to its end.
            tween.Kill(false);
            tween = null;
        }

        // Every list is parked off-screen and the old one is unwired before the new one slides in.
        RemoveCurContent();

        curContent = rectContent;

        Tweener slide = tween = rectContent.DOAnchorPosX(0, 0.6f).SetEase(Ease.OutBack);
        yield return tween.WaitForCompletion();
        // A slide killed by a later call ends here without wiring its content.
        if (tween != slide) yield break;

        // Content is set to the argument and then to curContent, the same content here.
        scrollRect.content = rectContent;
        for (int i = 0; i < rectContent.childCount; i++)
        {
            // Each child must carry a UIBehaivour, or GetComponent returns null and the call
            // throws.
            rectContent.GetChild(i).GetComponent<UIBehaivour>().AddButtonListener(cb);
        }

        scrollRect.content = curContent;
    }

    void RemoveCurContent()
    {
        foreach (var item in this.rectContent)
        {
            // All lists are parked at x = -1300, not just the current one, so only the list about
            // to slide is visible.
            item.anchoredPosition = new Vector2(-1300, 0);
        }

        if (curContent == null)
        {
            return;
        }

        // The ScrollRect is detached before the listeners are removed. curContent is cleared so a
        // repeat call stops at the null check.
        scrollRect.content = null;
        for (int i = 0; i < curContent.childCount; i++)
        {
            curContent.GetChild(i).GetComponent<UIBehaivour>().RemoveButtonListener();
        }
        curContent = null;
    }

    /// <summary>
    /// Only pages 1 and 2 get toggle listeners, and each of their children needs a UIBehaivour.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < pages[1].childCount; i++)
        {
            pages[1].GetChild(i).GetComponent<UIBehaivour>().AddToggleListener(OnPageToggleClick);
        }

        for (int i = 0; i < pages[2].childCount; i++)
        {
            pages[2].GetChild(i).GetComponent<UIBehaivour>().AddToggleListener(OnPageToggleClick);
        }
    }
}
#endregion
