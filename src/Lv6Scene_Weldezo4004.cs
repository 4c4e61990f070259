/*
 * Sets up the level from saved values, waits for the base start and shows the first tool's panel.
 * Tool1Complete fades the body out, shows the hand, raises the tool, then slides in the bottom
 * panel and reveals the next button. Pressing next opens the reward popup, which loads the opening
 * scene, and saves the level values that scene reads in Awake.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using DG.Tweening;


public class Lv6Scene_Weldezo4004 : LvBase
{
    public Transform body;
    public Transform tool1;
    public GameObject tool1PanelGO;

    public SpriteRenderer hand;

    public Lv6BottomPanel_Weldezo4004 bottomPanel;

    public UIBehaivour   nextBtn;
    public Material[] maskMate;

    public GameObject RingType_0, RingType_1;

    protected override IEnumerator LvStart()
    {
        // 0 keeps only RingType_0, 1 keeps only RingType_1, 2 hides both; other values keep both.
        int ringType = GlobalData.GetInt("RingType");
        Debug.Log("Get RingType -- " + ringType);
        if (ringType == 0) {
            RingType_1.SetActive(false);
        } else if (ringType == 1) {
            RingType_0.SetActive(false);
        } else if (ringType == 2) {
            RingType_0.SetActive(false);
            RingType_1.SetActive(false);
        }

        // nailIndex picks the mask, e.g. 3 loads "mask_3", whose texture is set as _MaskTex on
        // every listed material.
        int index =  GlobalData.GetInt("nailIndex");
        Texture2D tex = PreloadingData.GetPreLoadingData_Sprite("mask_"+index).texture;
        foreach (var mate in maskMate) {
            mate.SetTexture("_MaskTex",tex);
        }

        // Wired now but hidden until Tool1CompleteAction shows it.
        nextBtn.AddButtonListener(OnNextBtnClick);
        
        nextBtn.gameObject.SetActive(false);
        yield return base.LvStart();
        tool1PanelGO.SetActive(true);

        SendMsg(new ArrowCharacter_ShowMsg(ArrowCharacterTag.ArrowCharacterTag_1));
    }
    public void Tool1Complete()
    {
        StartCoroutine(Tool1CompleteAction());
    }
    IEnumerator Tool1CompleteAction()
    {
        tool1PanelGO.SetActive(false);
        foreach (var sp in body.GetComponentsInChildren<SpriteRenderer>())
        {
            sp.DOFade(0f, 0.4f);
        }

        hand.gameObject.SetActive(true);
        hand.DOFade(1f, 0.4f);
        yield return new WaitForSeconds(0.5f);
        // tool1 rises one world unit.
        tool1.DOMove(tool1.position+new Vector3(0f,1f,0f), 0.5f);
        yield return new WaitForSeconds(0.5f);
        bottomPanel.gameObject.SetActive(true);
        // The 0.1 s wait lets the panel's Start wire its tab toggles before BeginShowPanel.
        yield return new WaitForSeconds(0.1f);
        bottomPanel.BeginShowPanel();
        nextBtn.gameObject.SetActive(true);
    }
    void OnNextBtnClick()
    {
        // Removed first so a second press cannot open another popup.
        nextBtn.RemoveButtonListener();
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None));
        PanelBase.OpenPanel<RewardPopPanel>("RewardPopPanel", PanelLayer.Front, 0f,null, new UnityAction(() => {
            LoadScene.LoadSceneStart("OpeningScene_Weldezo4004", "LoadingPanel", 1f, 0f); })
        );

        GlobalData.SetInt("LastLv", 5);
        GlobalData.SetInt("CurrLv", 6);
        // The opening scene reads a NextLv of 0 as level 1.
        GlobalData.SetInt("NextLv", 0);
    }
}
