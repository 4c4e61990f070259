/*
 * Runs this level's flow. At start it loads the mask texture chosen by the saved "nailIndex" into
 * every mask material and shows bottom-panel page 0. Completing tool 1 shows page 1 and reveals
 * the next button. The first next click shows page 2 and swaps the ring box for the hand. The
 * second opens the reward panel and stores the level numbers. Each AddToolNCount completes its
 * tool on exactly the fourth call.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class Lv4Scene_Weldezo4004 : LvBase {

    public UIBehaivour tool1;
    public UIBehaivour tool2;
    public UIBehaivour tool3;

    public Lv4BottomPanel_Weldezo4004 bottomPanel;
    public GameObject ringBox;
    public GameObject hand;

    public UIBehaivour nextBtn;
    public Material[] maskMate;

    int curStep;
    protected override IEnumerator LvStart()
    {
        nextBtn.transform.localScale = Vector3.zero;
        nextBtn.AddButtonListener(OnNextBtnClick);

        int index = GlobalData.GetInt("nailIndex");
        // For example, nailIndex 2 loads "mask_2", and that sprite's texture becomes _MaskTex on
        // each material. Changing a Material asset affects every renderer sharing it.
        Texture2D tex = PreloadingData.GetPreLoadingData_Sprite("mask_" + index).texture;

        foreach (var item in maskMate)
        {
            item.SetTexture("_MaskTex", tex); 
        }

        yield return base.LvStart();
        bottomPanel.ShowPage(0);
    }

    public void OnNextBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound"));

        // curStep goes 0 → 1 → 2. From 2 on, a click only plays the sound.
        if (curStep == 0)
        {
            bottomPanel.ShowPage(2);
            StartCoroutine(ChangeHand());
            curStep++;
        }
        else if (curStep == 1)
        {
            // The panel is passed an action that loads "OpeningScene_Weldezo4004" through
            // "LoadingPanel".
            PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Front, 0f, new object[] { null, new UnityAction(() => { LoadScene.LoadSceneStart("OpeningScene_Weldezo4004", "LoadingPanel", 1, 0, false, null, null, null); }) });

            GlobalData.SetInt("LastLv", 4);
            GlobalData.SetInt("CurrLv", 5);
            GlobalData.SetInt("NextLv", 6);

            curStep++;
        }
    }

    protected override void OnToolComplete(int toolIndex)
    {
        base.OnToolComplete(toolIndex);

        if (toolIndex == 1)
        {
            SendMsg(new PlayAudioMsg("44.So many colors to choose from"));
            bottomPanel.ShowPage(1);
            nextBtn.transform.DOScale(Vector3.one, 0.4f);
        }
    }

    int tool1Count;
    public void AddTool1Count()
    {
        tool1Count++;

        // The check is == 4, so completion fires once, on the fourth call, and never again.
        if (tool1Count == 4)
        {
            tool1.UGUIDragCompleteBehaviour();
        }
    }

    int tool2Count;
    public void AddTool2Count()
    {
        tool2Count++;

        if (tool2Count == 4)
        {
            tool2.UGUIDragCompleteBehaviour();
        }
    }

    int tool3Count;
    public void AddTool3Count()
    {
        tool3Count++;

        if (tool3Count == 4)
        {
            tool3.UGUIDragCompleteBehaviour();
        }
    }

    /// <summary>
    /// Fades every sprite under ringBox out and every sprite under hand in over 0.2 s. It yields
    /// one frame and does not wait for the fades.
    /// </summary>
    IEnumerator ChangeHand()
    {
        hand.SetActive(true);

        var ringSp = ringBox.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in ringSp)
        {
            item.DOFade(0, 0.2f);
        }
        var handSp = hand.GetComponentsInChildren<SpriteRenderer>();
        foreach (var item in handSp)
        {
            item.DOFade(1, 0.2f);
        }
        yield return 0;

    }
}
