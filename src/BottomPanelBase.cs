/*
 * Bottom tool pop-up panel that uses the BottomToolPanelBG background and, when shown, fades from
 * transparent to opaque in 0.3 s before broadcasting MSG_Tool_BottomPanel_Showed.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class BottomPanelBase : PopPanelBase {

    protected override void OnInit(params object[] initParams)
    {
        panelBGName = "BottomToolPanelBG";
        base.OnInit(initParams);
    }

    protected override IEnumerator PopShowAction()
    {
        CanvasGroup cav = this.GetAndAddComponent<CanvasGroup>();
        cav.alpha = 0;
        yield return cav.DOFade(1, 0.3f).WaitForCompletion();
        SendMsg(new MsgBase(MessageDefine.MSG_Tool_BottomPanel_Showed));
    }
}
