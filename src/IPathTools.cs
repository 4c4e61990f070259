using UnityEngine;

/// <summary>
/// Where the asset bundles are: a folder per platform under StreamingAssets, holding the manifest
/// bundle named after that folder and a folder per scene with its bundles.
/// </summary>
public class IPathTools
{
    public static string GetPlatformFolderName(RuntimePlatform platform)
    {
        switch (platform)
        {
            case RuntimePlatform.IPhonePlayer:
                return "IOS";
            case RuntimePlatform.Android:
                return "Android";
            case RuntimePlatform.OSXEditor:
                return "OSX";
            default:
                return "Windows";
        }
    }

    /// <summary>
    /// The bundle folder of this platform as an address that WWW reads.
    /// </summary>
    public static string GetWWWAssetBundlePath()
    {
        return "file://" + Application.streamingAssetsPath + "/" + GetPlatformFolderName(Application.platform);
    }
}
