/*
 * A popup for picking one of four hands. Start rebuilds handbtns from the buttons named HandBtn_1
 * to HandBtn_4 and wires each one. A click passes the button's number to the callback taken at
 * init, then closes the popup.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine.Events;

public class SelectHandPanel : PopPanelBase
{
    public List<UIBehaivour> handbtns;

    UnityAction<int> onComplete;


    protected void Start()
    {
        handbtns = new List<UIBehaivour>();

        handbtns.Add(GetUIBehaivorByName("HandBtn_1"));
        handbtns.Add(GetUIBehaivorByName("HandBtn_2"));
        handbtns.Add(GetUIBehaivorByName("HandBtn_3"));
        handbtns.Add(GetUIBehaivorByName("HandBtn_4"));

        foreach (var item in handbtns)
        {
            item.AddButtonListener(OnBtnClick);
        }
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        // The callback is read from the third init parameter, so callers must pass it in that
        // position.
        onComplete = initParams[2] as UnityAction<int>;
    }

    void OnBtnClick(MonoBehaviour mono)
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1));
        // Takes the part after the first underscore, so HandBtn_3 gives 3.
        int handIndex = int.Parse(mono.name.Split('_')[1]);
        if (onComplete != null)
        {
            onComplete(handIndex);
        }
        Close();
    }

}
