using UnityEngine;

/// <summary>
/// Codes run 6001 to 6008, with MAXVALUE marking the end of the block.
/// </summary>
public enum AssetEvent
{
    ///<summary>
    ///资源打包数据
    ///</summary>
    HunkRes = 6001, //资源打包数据

    ///<summary>
    ///释放单个Asset
    ///</summary>
    ReleaseSingleObj = 6002, //释放单个Asset

    ///<summary>
    ///释放包内Asset
    ///</summary>
    ReleaseBundleObj = 6003, //释放包内Asset

    ///<summary>
    ///释放场景内所有的资源
    ///</summary>
    ReleaseSceneObj = 6004, //释放场景内所有的资源

    ///<summary>
    ///释放单个AssetBundle
    ///</summary>
    ReleaseSingnleBundle = 6005, //释放单个AssetBundle

    ///<summary>
    ///释放场景内所有的AssetBundle
    ///</summary>
    ReleaseSceneBundle = 6006, //释放场景内所有的AssetBundle

    ///<summary>
    ///释放所有资源
    ///</summary>
    ReleaseAll = 6007, //释放所有资源

    ///<summary>
    ///当前最大值
    ///</summary>
    MAXVALUE = 6008, //当前最大值
}

/// <summary>
/// AssetMsg starts right after AssetEvent.MAXVALUE, so the two enums never share a code. A new
/// block must start above 6010.
/// </summary>
public enum AssetMsg
{
    ///<summary>
    ///当前返回Asset
    ///</summary>
    RecvAssetBundleMsg = 6009, //当前返回Asset

    ///<summary>
    ///最大值
    ///</summary>
    MAXVALUE = 6010, //最大值
}
