using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;
/// <summary>
/// 简易的消息框
/// </summary>
public class InfoPanel : PopPanelBase {

    UnityAction<bool> onBtnClick;
    string info;

    public Text text;
    public Button yesBtn;
    public Button noBtn;
    /// <summary>
    /// initParams[2] is the answer callback (true for yes, false for no) and initParams[3] the
    /// message text.
    /// </summary>
    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);

        onBtnClick += (initParams[2] as UnityAction<bool>);
        info = (initParams[3] as string);

        text.text = info;
    }

    /// <summary>
    /// Listeners are added after the pop-in, so clicks during the animation are ignored. Each show
    /// replaces the pair added by the show before.
    /// </summary>
    protected override System.Collections.IEnumerator PopShowAction()
    {
        yield return base.PopShowAction();
        yesBtn.onClick.RemoveAllListeners();
        noBtn.onClick.RemoveAllListeners();

        yesBtn.onClick.AddListener(delegate
        {
            if (onBtnClick != null) { onBtnClick(true); }
        });

        noBtn.onClick.AddListener(delegate
        {
            if (onBtnClick != null) { onBtnClick(false); }
        });
    }
}
