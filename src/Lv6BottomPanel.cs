/// <summary>
/// The tabs of level 6's bottom panel; the order maps to topContent indices 0 to 3 and to curIndex
/// in Lv6BottomPanel_Weldezo4004.ShowPanel (hand shape, drawing, texture, stickers).
/// </summary>
public enum Lv6BottomPanel
{
    Tool1,
    Tool2,
    Tool3,
    Tool4,
}
