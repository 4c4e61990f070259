using UnityEngine;

/// <summary>
/// The native resource loader that AssetManager adds on the phone player.
/// </summary>
public class NativeResLoader : AssetBase
{
}
