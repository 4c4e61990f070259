/*
 * Character-selection panel: six head buttons share one click handler and five lock buttons hand
 * the click to their CharacterVideoLock. A head click stores the chosen index under
 * CharacterIndex, which LvBase reads to pick its character hooks, then opens a confirm panel whose
 * first callback loads Lv0Scene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectPanel : PanelBase
{
    public SelectPanel() { }

    void Start()
    {
        InitButton();
    }

    void InitButton()
    {
        GetUIBehaivorByName("CharacterHead_0").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_1").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_2").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_3").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_4").AddButtonListener(OnButtonClick);
        GetUIBehaivorByName("CharacterHead_5").AddButtonListener(OnButtonClick);

        // Lock buttons exist only for characters 1 to 5; character 0 has none here.
        UIBehaivour uiBehaivor = GetUIBehaivorByName("CharacterLock_1");
        uiBehaivor.AddButtonListener(UnLockClick);
        uiBehaivor = GetUIBehaivorByName("CharacterLock_2");
        uiBehaivor.AddButtonListener(UnLockClick);
        uiBehaivor = GetUIBehaivorByName("CharacterLock_3");
        uiBehaivor.AddButtonListener(UnLockClick);
        uiBehaivor = GetUIBehaivorByName("CharacterLock_4");
        uiBehaivor.AddButtonListener(UnLockClick);
        uiBehaivor = GetUIBehaivorByName("CharacterLock_5");
        uiBehaivor.AddButtonListener(UnLockClick);
    }

    void OnButtonClick(MonoBehaviour src)
    {
        SendMsg(new PlayAudioMsg(AudioNumber.PlaySoundEffect_044, AudioPlayTag.None));
        // The 14-character prefix CharacterHead_ is cut off, so CharacterHead_3 stores 3; this
        // relies on the button object names used above.
        int index = int.Parse(src.name.Substring(14));
        GlobalData.SetInt("CharacterIndex", index);

        //03.旧版跳转场景的逻辑 ↓
        PanelBase.OpenPanel<QuitPanel>("SelectCheckPanel", PanelLayer.Front, 0, new UnityAction(delegate
        {
            LoadScene.LoadSceneStart("Lv0Scene", "LoadingPanel", 0.5f);
        }), new UnityAction(delegate
        {

        }));
    }

    void UnLockClick(MonoBehaviour mono)
    {
        mono.GetComponent<CharacterVideoLock>().OnBtnClickEvent(null);
    }
}
