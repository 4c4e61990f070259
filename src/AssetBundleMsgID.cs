/// <summary>
/// Bundle-wide requests, in the AssetManager block above AssetMsg.MAXVALUE.
/// </summary>
public enum AssetBundleMsgID
{
    NetLoadSystemAssetBundles = 6011,
    NetReleaseUnusedAssets = 6012,
}
