/*
 * Holds the StreamingAssets folder path with a trailing slash, ready for concatenation.
 */
using UnityEngine;

public class FileUtil
{
    /// <summary>
    /// 资源路径
    /// </summary>
    public static string streamingAssetPath = Application.streamingAssetsPath + "/";
}
