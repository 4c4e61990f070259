/*
 * Sizes this panel once at start to fit its children along one axis, assuming every child has the
 * first child's size.
 */
using UnityEngine;
using UnityEngine.UI;
public class PanelAutoSizeFromChild : UIBase
{
    public bool adjustmentHorizontal;
    public bool adjustmentVeritcal;
    void Start()
    {
        if (transform.childCount < 1) return;
        RectTransform rt = GetComponent<RectTransform>();
        Vector2 childSize = rt.GetChild(0).GetComponent<RectTransform>().sizeDelta;
        // Horizontal wins if both flags are set; e.g. child width 100, local scale 1 and three
        // children give width 300, and a scale of 2 doubles it to 600.
        if (adjustmentHorizontal) 
        {
            Vector2 size = rt.sizeDelta;
            size.x = childSize.x * rt.localScale.x * transform.childCount;
            rt.sizeDelta = size;
        }
        else if (adjustmentVeritcal)
        {
            Vector2 size = rt.sizeDelta;
            size.y = childSize.y * (rt.localScale.y) * transform.childCount;
            rt.sizeDelta = size;
        }
    }
}
