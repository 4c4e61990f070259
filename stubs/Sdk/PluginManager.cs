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
}
