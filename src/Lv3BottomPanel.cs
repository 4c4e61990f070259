/// <summary>
/// The tabs of level 3's decoration page; the order maps to rectContent and tools indices 0 to 3
/// and to curIndex in Lv3BottomPanelUp.ShowPanel.
/// </summary>
public enum Lv3BottomPanel
{
    Tool1,
    Tool2,
    Tool3,
    Tool4,
}
