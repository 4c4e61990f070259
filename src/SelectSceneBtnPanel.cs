/*
 * Panel with a shop button that opens StorePanel on the tips layer and a home button that loads
 * HomeScene through the loading panel, each playing the same click sound first.
 */
using UnityEngine;

public class SelectSceneBtnPanel : PanelBase
{
    public SelectSceneBtnPanel() { }

    void Start()
    {
        GetUIBehaivorByName("ShopBtn").AddButtonListener(OnShopBtnClick);
        GetUIBehaivorByName("HomeBtn").AddButtonListener(OnHomeBtnClick);
    }

    void OnShopBtnClick()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044, AudioPlayTag.None));
        PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);
    }

    void OnHomeBtnClick()
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044, AudioPlayTag.None));

        //03.旧版跳转场景的逻辑 ↓
        LoadScene.LoadSceneStart("HomeScene", "LoadingPanel", 0.4f);
    }
}
