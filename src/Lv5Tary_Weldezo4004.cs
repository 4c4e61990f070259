/*
 * BeginIn and BeginOut play the same sound and slide this panel's anchored x to 0 or -600 over 0.4
 * s.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Lv5Tary_Weldezo4004 : UIBase
{
	public void BeginIn()
	{
        SendMsg(new PlayAudioMsg("LeftPanelIn"));
        transform.GetComponent<RectTransform>().DOAnchorPosX(0, 0.4f);
    }

    public void BeginOut()
    {
        SendMsg(new PlayAudioMsg("LeftPanelIn"));
        transform.GetComponent<RectTransform>().DOAnchorPosX(-600, 0.4f);
    }
}
