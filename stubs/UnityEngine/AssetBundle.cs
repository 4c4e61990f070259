// Stand-in for the Unity engine (not rebuilt): AssetBundle, AssetBundleManifest and WWW reading
// local files. A bundle file here is the stand-in's own plain text form, one asset a line:
//   Texture2D <name> <width> <height>      a blank texture of that size
//   Sprite <name> <width> <height>         a sprite over a blank texture of that name and size
//   AssetBundleManifest <name>             a manifest; the lines after it name dependencies:
//   Dependencies <bundle> <bundle> ...     the bundles the first one needs, all of them
// A WWW finishes on the frame after it is made; a missing file, or an address that is not a
// local file, gives an error.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly List<Object> assets = new List<Object>();

        internal static AssetBundle Read(string file)
        {
            AssetBundle bundle = new AssetBundle { name = Path.GetFileName(file) };
            AssetBundleManifest manifest = null;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] p = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length < 2 || p[0].StartsWith("#")) continue;
                Object asset = null;
                if (p[0] == "Texture2D") asset = new Texture2D(int.Parse(p[2]), int.Parse(p[3]));
                else if (p[0] == "Sprite")
                {
                    Texture2D tex = new Texture2D(int.Parse(p[2]), int.Parse(p[3])) { name = p[1] };
                    asset = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                }
                else if (p[0] == "AssetBundleManifest") asset = manifest = new AssetBundleManifest();
                else if (p[0] == "Dependencies" && manifest != null) manifest.dependencies[p[1]] = p[2..];
                if (asset == null) continue;
                asset.name = p[1];
                bundle.assets.Add(asset);
            }
            return bundle;
        }

        /// <summary>The first asset of that name (case does not matter, as in Unity).</summary>
        public Object LoadAsset(string name)
        {
            Object[] found = LoadAssetWithSubAssets(name);
            return found.Length > 0 ? found[0] : null;
        }

        /// <summary>Every asset of that name: a texture and the sprite cut from it, say.</summary>
        public Object[] LoadAssetWithSubAssets(string name)
        {
            if (destroyed) throw new InvalidOperationException("The AssetBundle has been unloaded.");
            return assets.FindAll(a => string.Equals(a.name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>With true, the assets loaded from it are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects) foreach (Object a in assets) a.destroyed = true;
            destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();

        public string[] GetAllDependencies(string assetBundleName)
        {
            return dependencies.TryGetValue(assetBundleName, out string[] d) ? (string[])d.Clone() : new string[0];
        }
    }

    public class WWW : CustomYieldInstruction
    {
        readonly int readyFrame;
        readonly string file;
        AssetBundle bundle;

        public WWW(string url)
        {
            this.url = url;
            readyFrame = Time.frameCount + 1;
            file = url.StartsWith("file://") ? url.Substring("file://".Length) : url.Contains("://") ? null : url;
        }

        public string url { get; private set; }
        public bool isDone { get { return Time.frameCount >= readyFrame; } }
        public override bool keepWaiting { get { return !isDone; } }
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return !isDone || (file != null && File.Exists(file)) ? null : "Couldn't open file " + url; } }
        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && error == null) bundle = AssetBundle.Read(file);
                return bundle;
            }
        }
    }
}
