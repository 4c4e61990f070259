/*
 * Lazily created singleton that downloads the platform manifest bundle through WWW and answers
 * dependency queries from the manifest inside it. LoadManifeset is a coroutine, so callers must
 * run it and wait for IsloadFinish before calling GetDepedences. A different path must be set with
 * SetManifestPath before loading starts. UnLoadManifest clears the finish flag.
 */
using UnityEngine;
using System.Collections;

public class IABManifestLoader  {
    
    private static IABManifestLoader instance=null;

    public AssetBundleManifest assetManiFeset;

    public string mainfesetPath;

    private bool isLoadFinish;
    

    public AssetBundle manifestLoader;

    public IABManifestLoader()
    {
        this.assetManiFeset = null;
        this.manifestLoader = null;
        this.isLoadFinish = false;
        // The default path is the WWW bundle root, a slash, then the folder name for the running
        // platform.
        this.mainfesetPath = IPathTools.GetWWWAssetBundlePath() + "/" + IPathTools.GetPlatformFolderName(Application.platform);
    }

    public IEnumerator LoadManifeset()
    {
        Debug.Log("manifesetPath == " + mainfesetPath);
        WWW manifeset = new WWW(mainfesetPath);
        yield return manifeset;
        // On error nothing is stored and the flag stays false, so no manifest is available.
        if (!string.IsNullOrEmpty(manifeset.error))
        {
            Debug.Log("manifeset 错误 -- " + manifeset.error);
        }
        
        else if (manifeset.progress >= 1)
        {
            Debug.Log("manifeset 成功");
            manifestLoader = manifeset.assetBundle;
            // Unity stores the manifest inside the platform bundle under the asset name
            // AssetBundleManifest.
            assetManiFeset = manifestLoader.LoadAsset("AssetBundleManifest") as AssetBundleManifest;

            isLoadFinish = true;
            
        }
    }

    public string[] GetDepedences(string name)
    {
        // GetAllDependencies returns both direct and indirect dependencies of the named bundle.
        return assetManiFeset.GetAllDependencies(name);
    }

    public void UnLoadManifest()
    {
        // Passing true also unloads objects loaded from it, the manifest included, so it must be
        // loaded again before the next dependency lookup.
        manifestLoader.Unload(true);
        isLoadFinish = false;
    }

    public void SetManifestPath(string path)
    {
        this.mainfesetPath = path;
    }

    #region 单例方法

    public static IABManifestLoader Instance
    {
        get
        {
            if(instance==null)
            {
                instance =new IABManifestLoader();
            }
            return instance;
        }
    }

    #endregion

    public bool IsloadFinish()
    {
        return isLoadFinish;
    }

}
