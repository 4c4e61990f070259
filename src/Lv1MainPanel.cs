/*
 * Declares a panel type that inherits all of PanelBase's opening, showing and closing behavior
 * unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class Lv1MainPanel : PanelBase  {

}
