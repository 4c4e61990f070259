/*
 * Runs level one: it slides in the first page, reacts to tool completions by showing the second
 * page or revealing the next button, and runs the first tool's drop sequence. LvStart first hides
 * the next button, waits for the base start, shows page 0 and plays the opening prompt with its
 * pointer arrow. Completing tool 1 shows page 1. Completing tool 2 scales the next button in and
 * wires NextScene, which opens the reward popup and stores the level progress. Four counters each
 * finish their tool on exactly the fifth call.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

//关卡一脚本
public class Lv1Scene_Weldezo4004 : LvBase
{
    public Lv1Tool1_Weldezo4004 lv1tool;
    public SpriteRenderer handSprite;
    public RectTransform[] Page;
    public UIBehaivour tool3;
    public UIBehaivour tool6;
    public UIBehaivour tool7;
    public UIBehaivour tool8;
    public UIBehaivour nextBtn;
    public CanvasGroup bottomGroup;

    int curPage;
    bool changeScene;

    protected override IEnumerator LvStart()
    {
        // Scaled to zero here and only scaled back to 1 when tool 2 completes, so the button is
        // invisible until then.
        nextBtn.transform.localScale = Vector3.zero;
        yield return base.LvStart();
        ShowPage(0);
        yield return new WaitForSeconds(1);
        SendMsg(new PlayAudioMsg("9. I need a hand spa", AudioPlayTag.Once, false, 1, null));
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_1));
    }

    protected override void OnToolComplete(int toolIndex)
    {
        base.OnToolComplete(toolIndex);

        if (toolIndex == 1)
        {
            ShowPage(1);
        }
        else if (toolIndex == 2)
        {
            nextBtn.transform.DOScale(1, 0.6f);
            SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.Once,false,1));
            nextBtn.AddButtonListener(NextScene);
        }
    }

    void NextScene()
    {
        if (changeScene)
        {
            return;
        }
        changeScene = true;
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1, null));
        nextBtn.gameObject.SetActive(false);
        // The scene load is passed as the popup's close callback, so the opening scene loads only
        // after the reward popup closes.
        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Front, 0, null, new UnityAction(() =>
        {
            LoadScene.LoadSceneStart("OpeningScene_Weldezo4004", "LoadingPanel", 1, 0, false);
        }));
        // Records level one as current, so the next screen sees previous 0, current 1 and next 2.
        GlobalData.SetInt("LastLv", 0);
        GlobalData.SetInt("CurrLv", 1);
        GlobalData.SetInt("NextLv", 2);
    }

    #region 界面切换
    void ShowPage(int index)
    {
        // The page being left is parked at x = -1000 at once, and the new page slides from
        // wherever it sits to x = 0. On the first call curPage is 0, so page 0 is parked and then
        // slides back in.
        Page[curPage].anchoredPosition = new Vector2(-1000, 0);
        curPage = index;
        Page[index].DOAnchorPosX(0, 0.6f);
    }
    #endregion

    #region 开始任务一
    public void Lv1Tool1Begin(Transform btn)
    {
        StartCoroutine(_tool1Begin(btn));
    }

    IEnumerator _tool1Begin(Transform btn)
    {
        SendMsg(new ArrowCharacter_HideMsg(ArrowCharacterTag.ArrowCharacterTag_1));
        bottomGroup.DOFade(0, 0.4f);
        // Blocking raycasts stops the other bottom tools from being dragged while the sequence
        // runs; the callback at the end turns them back on.
        bottomGroup.blocksRaycasts = false;
        btn.GetComponent<UGUIDrag>().enabled = false;
        SendMsg(new PlayAudioMsg("waterdrop", AudioPlayTag.None, false, 1, null));
        // The button arcs to the tool's position with jump power 1 and one hop over 0.5 s, then
        // fades out before the tool is shown.
        yield return btn.DOJump(lv1tool.transform.position, 1, 1, 0.5f).WaitForCompletion();
        yield return btn.GetComponent<Image>().DOFade(0, 0.4f).WaitForCompletion();
        lv1tool.gameObject.SetActive(true);
        lv1tool.BeginAction(() =>
        {
            bottomGroup.DOFade(1, 0.4f);
            bottomGroup.blocksRaycasts = true;
        });
    }
    #endregion

    int tool3Count;
    public void AddTool3Count()
    {
        tool3Count++;
        // Uses == so completion fires once, on the fifth call; later calls push the count past 5
        // and never trigger again.
        if (tool3Count == 5)
        {
            tool3.UGUIDragCompleteBehaviour();
        }
    }

    int tool6Count;
    public void AddTool6Count()
    {
        tool6Count++;
        if (tool6Count == 5)
        {
            tool6.UGUIDragCompleteBehaviour();
        }
    }

    int tool7Count;
    public void AddTool7Count()
    {
        tool7Count++;
        if (tool7Count == 5)
        {
            SendMsg(new PlayAudioMsg("16.Oh", AudioPlayTag.Once, false, 1));
            tool7.UGUIDragCompleteBehaviour();
        }
    }

    int tool8Count;
    public void AddTool8Count()
    {
        tool8Count++;
        if (tool8Count == 5)
        {
            SendMsg(new PlayAudioMsg("17.nice and cream", AudioPlayTag.Once, false, 1));
            tool8.UGUIDragCompleteBehaviour();
        }
    }
}
