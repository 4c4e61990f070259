// Stand-in for the native plug-in SDK's PluginManager (ads, store rating, photo album, permissions
// and the network check), a service that is not rebuilt. It opens nothing and pays nothing.
using System;

public class PluginManager
{
    static PluginManager instance;
    public static PluginManager Instance { get { return instance ?? (instance = new PluginManager()); } }

    /// <summary>The network check answers at once that the network is there.</summary>
    public void AddNetworkCheckCallBack(Action<string> callBack)
    {
        if (callBack != null) callBack("true");
    }

    /// <summary>How often the store rating was asked for; no store page opens.</summary>
    public int RateUsCount { get; private set; }

    public void RateUs() { RateUsCount++; }

    #region photo album, permissions and alerts
    /// <summary>Set by a test's own call to make the user refuse the permission; granted otherwise.</summary>
    public bool PermissionRefused { get; set; }
    /// <summary>Called with the user's answer to RequestPermission.</summary>
    public Action<bool, string> OnPermissionAction;
    public event Action OnImageSaveSuccessed;
    public event Action OnImageSaveFailed;

    public void RequestPermission()
    {
        if (OnPermissionAction != null) OnPermissionAction(!PermissionRefused, PermissionRefused ? "refused" : "granted");
    }

    public readonly SharePlugin sharePlugin = new SharePlugin();
    public readonly InternalSDK internalSDk = new InternalSDK();

    /// <summary>The photo album: an album is a folder under UnityEngine.Application.persistentDataSystem.IO.Path.</summary>
    public class SharePlugin
    {
        /// <summary>The file the last image was saved to.</summary>
        public string LastSavedPath { get; private set; }

        /// <summary>Writes the first length bytes as a PNG file in the album, then raises OnImageSaveSuccessed, or OnImageSaveFailed when it can't.</summary>
        public void SaveImage(string album, byte[] bytes, int length)
        {
            try
            {
                string dir = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, album);
                System.IO.Directory.CreateDirectory(dir);
                string path = System.IO.Path.Combine(dir, "IMG_" + (System.IO.Directory.GetFiles(dir).Length + 1) + ".png");
                using (System.IO.FileStream f = System.IO.File.Create(path)) f.Write(bytes, 0, length);
                LastSavedPath = path;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.Log("SaveImage failed: " + e.Message);
                if (Instance.OnImageSaveFailed != null) Instance.OnImageSaveFailed();
                return;
            }
            if (Instance.OnImageSaveSuccessed != null) Instance.OnImageSaveSuccessed();
        }
    }

    /// <summary>Native dialogs: an alert only logs its text.</summary>
    public class InternalSDK
    {
        public void popAlertDialog(string text) { UnityEngine.Debug.Log("Alert: " + text); }
    }
    #endregion
}
