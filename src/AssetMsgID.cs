/// <summary>
/// Resource requests of a HunkAssetRes; each shares its value with the AssetEvent the bundle
/// loaders send for the same request.
/// </summary>
public enum AssetMsgID
{
    /// <summary>
    /// 加载资源 (AssetEvent.HunkRes)
    /// </summary>
    LoadRes = 6001,
    /// <summary>
    /// 移除单个资源 (AssetEvent.ReleaseSingleObj)
    /// </summary>
    RemoveRes = 6002,
    /// <summary>
    /// 释放资源所在的包 (AssetEvent.ReleaseSingnleBundle)
    /// </summary>
    ReleaseRes = 6005,
}
