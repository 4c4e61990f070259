/// <summary>
/// The scenes, as GAAds maps each to its ad placement.
/// </summary>
public enum SceneType
{
    Home,
    Select,
    Map,
    Opening,
    Lv1,
    Lv2,
    Lv3,
    Lv4,
    Lv5,
    Lv6,
    Lv7,
}
