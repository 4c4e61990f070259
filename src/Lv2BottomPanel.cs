/// <summary>
/// The tabs of level 2's bottom panel, as its page toggles 1 to 3 name them: Tool1 the
/// backgrounds, Tool2 the skin tone (a pop-up, with no row of its own), Tool3 the nail shapes.
/// </summary>
public enum Lv2BottomPanel
{
    Tool1,
    Tool2,
    Tool3,
}
