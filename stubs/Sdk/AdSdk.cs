// Stand-in for the ad SDK's placements (ModuleManager in the AdSdk namespace) and its kinds of ad
// (AdType), a service that is not rebuilt. EnterModule records each placement asked for and whether
// its ad was to be shown; no ad is shown. Host.Reset forgets the record.
using System.Collections.Generic;
using UnityEngine;

/// <summary>The kinds of ad the SDK reports on.</summary>
public enum AdType
{
    TabTaleGame,
    Reward,
    InterstitialRewardVideo,
}

namespace AdSdk
{
    public class ModuleManager
    {
        static ModuleManager instance;
        public static ModuleManager Instance { get { return instance ?? (instance = new ModuleManager()); } }

        static ModuleManager() { Host.reset += restart => instance = null; }

        /// <summary>Each placement entered, with whether its ad was asked to show.</summary>
        public readonly List<KeyValuePair<string, bool>> entered = new List<KeyValuePair<string, bool>>();

        public void EnterModule(string placement, bool showAd)
        {
            entered.Add(new KeyValuePair<string, bool>(placement, showAd));
            Debug.Log("EnterModule " + placement + (showAd ? " (ad)" : ""));
        }
    }
}
