/*
 * Runs this level's flow. The next button is hidden, base start runs, page 0 shows and the button
 * is wired. Tool 1 completion shows page 1, and tool 2 completion reveals the button. A next click
 * unwires itself, opens the reward panel and stores the level numbers. Each counter completes its
 * tool from the third call on.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class Lv5Scene_Weldezo4004 : LvBase {

    public Lv5BottomPanel_Weldezo4004 bottomPanel;

    public UIBehaivour Tool1;
    public UIBehaivour Tool2;
    public UIBehaivour Tool3;

    public UIBehaivour nextBtn;

    protected override IEnumerator LvStart()
    {
        nextBtn.transform.localScale = Vector3.zero;

        yield return base.LvStart();
        bottomPanel.ShowPage(0);

        // The listener is wired only after base.LvStart finishes, and the button stays scaled to
        // zero until tool 2 completes.
        nextBtn.AddButtonListener(OnNextBtnClick);
    }

    protected override void OnToolComplete(int toolIndex)
    {
        base.OnToolComplete(toolIndex);

        if (toolIndex == 1)
        {
            bottomPanel.ShowPage(1);
        }
        else if (toolIndex == 2)
        {
            nextBtn.transform.DOScale(1, 0.4f);
        }
    }

    void OnNextBtnClick()
    {
        // The listener is removed first, so later clicks open no second reward panel.
        nextBtn.RemoveButtonListener();
        SendMsg(new PlayAudioMsg("BtnSound"));

        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Front, 0f, new object[] { null, new UnityAction(() => { LoadScene.LoadSceneStart("OpeningScene_Weldezo4004", "LoadingPanel", 1, 0, false, null, null, null); }) });

        GlobalData.SetInt("LastLv", 3);
        GlobalData.SetInt("CurrLv", 4);
        GlobalData.SetInt("NextLv", 5);
    }

    int Tool1Count;
    public void AddTool1Count()
    {
        Tool1Count++;

        // The check is >= 3, so UGUIDragCompleteBehaviour runs on the third call and on every call
        // after it.
        if (Tool1Count >= 3)
        {
            Tool1.UGUIDragCompleteBehaviour();
        }
    }

    int Tool2Count;
    public void AddTool2Count()
    {
        Tool2Count++;

        if (Tool2Count >= 3)
        {
            Tool2.UGUIDragCompleteBehaviour();
        }
    }

    int Tool3Count;
    public void AddTool3Count()
    {
        Tool3Count++;

        if (Tool3Count >= 3)
        {
            Tool3.UGUIDragCompleteBehaviour();
        }
    }
}
