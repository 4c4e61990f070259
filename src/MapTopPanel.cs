/*
 * Wires two buttons that are looked up by name through UIManager. HomeBtn plays the click sound
 * and opens the BackHomePanel prefab as a QuitPanel on the Tips layer, handing it a callback that
 * loads HomeScene. ShopBtn plays the sound and opens StorePanel on the same layer.
 */
using UnityEngine;

public class MapTopPanel : PanelBase {

	// Use this for initialization
	void Start () {
        this.GetUIBehaivorByName("HomeBtn").AddButtonListener(() =>
        {
            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once));
            // The delay 0 shows the panel at once; the UnityAction and the trailing null reach
            // QuitPanel.OnInit as its initParams, in that order.
            PanelBase.OpenPanel<QuitPanel>("BackHomePanel", PanelLayer.Tips, 0, new UnityEngine.Events.UnityAction(() => 
            {
                //回到主页
                LoadScene.LoadSceneStart("HomeScene", "LoadingPanel");
            }), null);
        });

        GetUIBehaivorByName("ShopBtn").AddButtonListener(() => 
        {
            SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once));
            PanelBase.OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);
        });

    }
}
