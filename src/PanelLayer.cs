/// <summary>
/// The layers a panel opens on; each name is a layer key of UIManager.
/// </summary>
public enum PanelLayer
{
    Null,
    Tips,
    Front,
    UnDestroy,
}
