/*
 * Runs level two: it wires the next button, waits for the base start, opens the bottom panel and
 * plays the background prompt with its arrow. The camera panel opens at most once at a time, using
 * the nail renderers and the chosen shape. ChangeScene acts once: it unwires the button, opens the
 * reward popup that loads the opening scene on close, and stores the level progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class Lv2Scene_Weldezo4004 : LvBase
{
    public Lv2BottomPanel_Weldezo4004 bottomPanel;

    public SpriteRenderer[] nailSprite;

    public UIBehaivour nextBtn;

    PanelBase shotPanel;

    bool changeScene;

    protected override IEnumerator LvStart()
    {
        nextBtn.AddButtonListener(ChangeScene);
        yield return base.LvStart();
        bottomPanel.BeginShowPanel();
        nextBtn.AddButtonListener(ChangeScene);

        SendMsg(new PlayAudioMsg("19.So many dreamy backgrounds to choose from", AudioPlayTag.None, false, 1));
        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_1));
    }

    public void OpenShotCameraPanel()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
        if (shotPanel == null)
        {
            // shotPanel is cleared by the close callback, so another panel can be opened after
            // this one closes.
            shotPanel = PanelBase.OpenPanel<CameraShotPanel>("CameraShotPanel", PanelLayer.Tips, 0, null, new UnityAction(() =>
            {
                shotPanel = null;
            }), nailSprite, bottomPanel.NailIndex);
        }
    }

    public void ChangeScene()
    {
        // The click sound plays before the guard, so repeated presses still sound but do nothing
        // else.
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1));
        if (changeScene)
        {
            return;
        }
        changeScene = true;
        nextBtn.RemoveButtonListener();

        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Front, 0, null, new UnityAction(() =>
        {
            LoadScene.LoadSceneStart("OpeningScene_Weldezo4004", "LoadingPanel", 1, 0, false);
        }));

        // Records level two as current, so the next screen sees previous 1, current 2 and next 3.
        GlobalData.SetInt("LastLv", 1);
        GlobalData.SetInt("CurrLv", 2);
        GlobalData.SetInt("NextLv", 3);

    }
}
