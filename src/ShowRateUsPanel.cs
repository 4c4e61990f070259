using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class ShowRateUsPanel : MonoBehaviour
{

    public void ShowRatePanel()
    {
        StartCoroutine(LateShow());
    }

    IEnumerator LateShow()
    {
        // Opens only when ShowRateUs is 1. The callback sets it to 2, so it does not show from here
        // again.
        if (GlobalData.GetInt("ShowRateUs") == 1)
        {
            PanelBase.OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips, 0, new UnityAction[] { new UnityAction(delegate
            {
                GlobalData.SetInt("ShowRateUs", 2);
            }) });
        }
        yield return 0;
    }
}
