/*
 * One second after MSG_SceneInitComplete, requests the ad module named for this scene's type
 * unless ads were removed by purchase. The home scene always passes true; other scenes pass true
 * only when the stored BackShowAds flag is 1. Only objects with mapAds read that flag, and they
 * reset it to 0 right away. Objects with backShowAds and without mapAds set the flag for a later
 * scene to read.
 */
using UnityEngine;
using System;
using AdSdk;

public class GAAds : CharacterBase {

    public SceneType type;
    /// <summary>
    /// 从商店返回是否需要展示广告
    /// </summary>
    public bool backShowAds;

    public bool mapAds;

    /// <summary>
    /// 重写方法
    /// </summary>
    /// <param name="tmpMsg"></param>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        switch (tmpMsg.msgID)
        {
            case MessageDefine.MSG_SceneInitComplete:
                // Invoked by method name after a 1 s delay, so renaming Action requires changing
                // this string.
                Invoke("Action", 1);
                break;
            default:
                break;
        }
    }
    public void Start()
    {
        msgIDs = new ushort[] { MessageDefine.MSG_SceneInitComplete };
        RegistSelf(this, msgIDs);
    }

    private void Action()
    {
        bool showAds = false;
        if(mapAds)
        {
            int state = GlobalData.GetInt("BackShowAds");
            showAds = state == 1;
            // Cleared right after it is read, so one setting of the flag yields at most one true
            // request.
            GlobalData.SetInt("BackShowAds", 0);
        }

        if (!PluginManager.Instance.IsAdRemovedByIAP)
        {
            string adType = GetTypeString(type);
            // Only Home with a non-empty module name takes this branch; every other type,
            // including ones GetTypeString maps to an empty string, goes to the else.
            if (!string.IsNullOrEmpty(adType) && type == SceneType.Home) //首页、主题界面展示必然展示
            {
                ModuleManager.Instance.EnterModule(adType, true);
                if (!PluginManager.Instance.IsAdRemovedByIAP)
                {
                    Debug.Log("====================>>首页 --  显示全屏广告调用<<<===========================");
                }
            }
            else  //其他界面只有从商店返回才展示
            {
                ModuleManager.Instance.EnterModule(adType, showAds);
                if (showAds)
                {
                    if (!PluginManager.Instance.IsAdRemovedByIAP)
                    {
                        Debug.Log("====================>>其他 --  显示全屏广告调用<<<===========================");
                    }
                }
            }
        }

        if (backShowAds && !mapAds)
        {
            GlobalData.SetInt("BackShowAds", 1);//跳转商店前将标示置为TRUE
        }
        // Runs on every call, whether or not ads were removed.
        PluginManager.Instance.showBannerSceneIdx = 1;
    }

    private void OnAdsRemove(AdType type)
    {
        if (type == AdType.TabTaleGame)
        {
            PluginManager.Instance.showBannerSceneIdx = 1;
            // Unsubscribes itself, so after the first TabTaleGame removal later events no longer
            // reach this handler.
            PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemove;
        }
    }

    private static bool fristIn = true;


    private string GetTypeString(SceneType t)
    {
        switch (t)
        {
            case SceneType.Home:
                return "tabtale_home";
            case SceneType.Select:
                return "tabtale_selector";
            case SceneType.Map:
                return "tabtale_map";
            case SceneType.Opening:
                return "tabtale_opening";
            case SceneType.Lv1:
                return "tabtale_core_handspa";
            case SceneType.Lv2:
                return "tabtale_core_Manicure";
            case SceneType.Lv3:
                return "tabtale_core_Pedicure";
            case SceneType.Lv4:
                return "tabtale_core_Medicaltreatment";
            case SceneType.Lv5:
                return "tabtale_core_Ringdesign";
            case SceneType.Lv6:
                return "tabtale_core_Glovedesign";
            case SceneType.Lv7:
                return "tabtale_core_dance";
            // Scene types without an entry map to an empty string.
            default:
                return string.Empty;
        }
    }
}
