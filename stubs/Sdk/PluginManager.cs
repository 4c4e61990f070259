// Stand-in for the native plug-in SDK's PluginManager (ads, store rating, photo album, permissions
// and the network check), a service that is not rebuilt. It opens nothing and pays nothing: a
// rewarded ad plays to its close without a reward, an interstitial reward ad fails to load unless a
// test's own call (GrantNextReward) says otherwise, and ads are removed only when the game says a
// paid No Ads removed them, which it keeps, as the SDK does, across a restart (Host.Reset(true)).
// Host.Reset forgets what a test set.
using System;
using UnityEngine;

public class PluginManager
{
    static PluginManager instance;
    public static PluginManager Instance { get { return instance ?? (instance = new PluginManager()); } }

    static PluginManager() { Host.reset += restart => { instance = null; adsRemoved &= restart; }; }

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

    /// <summary>The photo album: an album is a folder under Application.persistentDataPath.</summary>
    public class SharePlugin
    {
        /// <summary>The file the last image was saved to.</summary>
        public string LastSavedPath { get; private set; }

        /// <summary>Writes the first length bytes as a PNG file in the album, then raises OnImageSaveSuccessed, or OnImageSaveFailed when it can't.</summary>
        public void SaveImage(string album, byte[] bytes, int length)
        {
            try
            {
                string dir = System.IO.Path.Combine(Application.persistentDataPath, album);
                System.IO.Directory.CreateDirectory(dir);
                string path = System.IO.Path.Combine(dir, "IMG_" + (System.IO.Directory.GetFiles(dir).Length + 1) + ".png");
                using (System.IO.FileStream f = System.IO.File.Create(path)) f.Write(bytes, 0, length);
                LastSavedPath = path;
            }
            catch (Exception e)
            {
                Debug.Log("SaveImage failed: " + e.Message);
                if (Instance.OnImageSaveFailed != null) Instance.OnImageSaveFailed();
                return;
            }
            if (Instance.OnImageSaveSuccessed != null) Instance.OnImageSaveSuccessed();
        }
    }
    #endregion

    #region ads
    static bool adsRemoved;

    /// <summary>Whether the player bought the ads away, as the game tells it; kept across a restart of the game.</summary>
    public bool IsAdRemovedByIAP { get { return adsRemoved; } set { adsRemoved = value; } }

    /// <summary>The scene index the banner is shown for.</summary>
    public int showBannerSceneIdx;

    /// <summary>(item, amount, skipped): the player earned the reward of a rewarded ad.</summary>
    public event Action<string, int, bool> OnAdsRewardHandler;
    public event Action<AdType> OnAdsShowHandler;
    /// <summary>An ad was closed.</summary>
    public event Action<AdType> OnAdsRemoveHandler;
    /// <summary>An ad could not be loaded.</summary>
    public event Action<AdType> OnAdsFailedHandler;

    /// <summary>How many ads were asked for.</summary>
    public int AdsAsked { get; private set; }

    bool grantNext;

    /// <summary>A test's call: the next ad asked for is watched to its end and rewarded.</summary>
    public void GrantNextReward() { grantNext = true; }

    bool TakeGrant()
    {
        AdsAsked++;
        bool granted = grantNext;
        grantNext = false;
        return granted;
    }

    /// <summary>
    /// Plays a rewarded ad: the callback hears that it is not skipped, then the ad closes, with the
    /// reward first only when a test granted it.
    /// </summary>
    public void ShowRewardAdOrShowCrossIfRewardNotReady(Action<string, int, bool> callback)
    {
        bool granted = TakeGrant();
        if (callback != null) callback("reward", 0, false);
        if (OnAdsShowHandler != null) OnAdsShowHandler(AdType.Reward);
        if (granted && OnAdsRewardHandler != null) OnAdsRewardHandler("reward", 1, false);
        if (OnAdsRemoveHandler != null) OnAdsRemoveHandler(AdType.Reward);
    }

    /// <summary>
    /// The interstitial reward ad: the callback hears that it was asked for; a granted ad shows,
    /// rewards and closes, any other fails to load.
    /// </summary>
    public void ShowInterstitialRewardAd(Action<bool> callback)
    {
        bool granted = TakeGrant();
        if (callback != null) callback(true);
        if (!granted)
        {
            if (OnAdsFailedHandler != null) OnAdsFailedHandler(AdType.InterstitialRewardVideo);
            return;
        }
        if (OnAdsShowHandler != null) OnAdsShowHandler(AdType.InterstitialRewardVideo);
        if (OnAdsRewardHandler != null) OnAdsRewardHandler("reward", 1, false);
        if (OnAdsRemoveHandler != null) OnAdsRemoveHandler(AdType.InterstitialRewardVideo);
    }
    #endregion

    /// <summary>The SDK's native dialogs.</summary>
    public readonly InternalSdk internalSDk = new InternalSdk();

    public class InternalSdk
    {
        /// <summary>The last alert shown; nothing is drawn.</summary>
        public string lastAlert;

        public void popAlertDialog(string message)
        {
            lastAlert = message;
            Debug.Log("Alert: " + message);
        }
    }
}
