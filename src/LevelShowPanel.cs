using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LevelShowPanel : UIBase
{
    public Transform midRoot;
    List<Image> mid;
    void Start()
    {
        // Shows the marker for the current level; CurrLv 0 means no level, and level n uses child
        // image n-1.
        mid = new List<Image>();
        // The list is filled with Images from midRoot downward, inactive markers included, so the
        // order of children in the hierarchy decides which marker belongs to which level.
        midRoot.GetComponentsInChildren(true, mid);
        int lv = GlobalData.GetInt("CurrLv");
        if (lv != 0)
        {
            mid[lv-1].gameObject.SetActive(true);
        }
    }
}
