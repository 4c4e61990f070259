using System;

/// <summary>
/// What has been bought, as bits of the "StoreState" mask. Full is all levels, all tools and no
/// ads together (13).
/// </summary>
[Flags]
public enum StorePanelState
{
    Level = 1,
    Character = 2,
    Tool = 4,
    NoAds = 8,
    Full = Level | Tool | NoAds,
}
