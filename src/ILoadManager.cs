using UnityEngine;

/// <summary>
/// The asset-bundle loader that AssetManager adds on the phone player.
/// </summary>
public class ILoadManager : AssetBase
{
}
