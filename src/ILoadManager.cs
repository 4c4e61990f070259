using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The asset-bundle loader that AssetManager adds on the phone player. Bundles are named
/// "scene/bundle" under IPathTools' folder; the manifest is loaded on first use (again on the next
/// use if it failed), and a bundle's dependencies are loaded before it. What is taken from a
/// bundle is kept as one AssetObj per resource until its references are released.
/// </summary>
public class ILoadManager : AssetBase
{
    Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    List<string> loading = new List<string>();
    Dictionary<string, AssetObj> objs = new Dictionary<string, AssetObj>();
    Coroutine manifestLoad;

    public bool IsLoaded(string bundle)
    {
        return bundles.ContainsKey(bundle);
    }

    /// <summary>
    /// Starts loading a bundle that is neither loaded nor loading; finish gets its name once it is
    /// loaded. A bundle that fails is logged and may be asked for again.
    /// </summary>
    public void LoadBundle(string bundle, UnityAction<string> finish)
    {
        if (bundles.ContainsKey(bundle) || loading.Contains(bundle))
            return;
        loading.Add(bundle);
        StartCoroutine(LoadBundleAndDependences(bundle, finish));
    }

    IEnumerator LoadBundleAndDependences(string bundle, UnityAction<string> finish)
    {
        IABManifestLoader manifest = IABManifestLoader.Instance;
        if (!manifest.IsloadFinish())
        {
            if (manifestLoad == null)
                manifestLoad = StartCoroutine(manifest.LoadManifeset());
            yield return manifestLoad;
            manifestLoad = null;
        }
        if (manifest.IsloadFinish())
        {
            foreach (string dependence in manifest.GetDepedences(bundle))
            {
                if (!bundles.ContainsKey(dependence))
                    yield return LoadFile(dependence);
            }
            yield return LoadFile(bundle);
        }
        loading.Remove(bundle);
        if (bundles.ContainsKey(bundle))
            finish(bundle);
    }

    IEnumerator LoadFile(string bundle)
    {
        WWW www = new WWW(IPathTools.GetWWWAssetBundlePath() + "/" + bundle);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
            Debug.Log("bundle 错误 -- " + www.error);
        else
            bundles[bundle] = www.assetBundle;
    }

    /// <summary>
    /// A resource of a loaded bundle: the asset of that name, or with isSingle false the asset and
    /// its sub-assets. Taking a resource again takes one more reference to what was kept.
    /// </summary>
    public object[] GetRes(string bundle, string res, bool isSingle)
    {
        string key = bundle + ":" + res;
        if (objs.ContainsKey(key))
            return objs[key].GetObj().ToArray();

        Object[] loaded = isSingle ? new Object[] { bundles[bundle].LoadAsset(res) } : bundles[bundle].LoadAssetWithSubAssets(res);
        objs.Add(key, new AssetObj(loaded));
        return loaded;
    }

    /// <summary>
    /// Releases one reference to a resource; the last one unloads it.
    /// </summary>
    public void ReleaseRes(string bundle, string res)
    {
        string key = bundle + ":" + res;
        if (objs.ContainsKey(key))
            objs[key].ReleaseObj(() => objs.Remove(key));
    }

    /// <summary>
    /// Unloads a bundle; what was taken from it stays in use.
    /// </summary>
    public void ReleaseBundle(string bundle)
    {
        if (!bundles.ContainsKey(bundle))
            return;
        bundles[bundle].Unload(false);
        bundles.Remove(bundle);
    }

    /// <summary>
    /// Unloads every bundle of a scene with what was taken from them, and forgets its resources.
    /// </summary>
    public void ReleaseScene(string scene)
    {
        foreach (string bundle in new List<string>(bundles.Keys))
        {
            if (bundle.StartsWith(scene + "/"))
            {
                bundles[bundle].Unload(true);
                bundles.Remove(bundle);
            }
        }
        foreach (string key in new List<string>(objs.Keys))
        {
            if (key.StartsWith(scene + "/"))
                objs.Remove(key);
        }
    }
}
