using UnityEngine;

/// <summary>
/// The native resource loader that AssetManager adds on the phone player. It takes the HunkAssetRes
/// requests: a load is answered with a HunkAssetResBack on the asker's backMsgID, at once when the
/// bundle is loaded, else once ILoadManager has loaded it (the waiting requests of a bundle are
/// kept by NativeResCallBackManager); the release requests go to ILoadManager.
/// </summary>
public class NativeResLoader : AssetBase
{
    NativeResCallBackManager callBackManager = new NativeResCallBackManager();
    HunkAssetResBack resBack = new HunkAssetResBack();
    ILoadManager loadManager;

    void Start()
    {
        loadManager = GetComponent<ILoadManager>();
        msgIDs = new ushort[]
        {
            (ushort)AssetMsgID.LoadRes,
            (ushort)AssetMsgID.RemoveRes,
            (ushort)AssetMsgID.ReleaseRes,
            (ushort)AssetEvent.ReleaseAll,
            (ushort)AssetBundleMsgID.NetReleaseUnusedAssets
        };
        RegistSelf(this, msgIDs);
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        if (tmpMsg.msgID == (ushort)AssetBundleMsgID.NetReleaseUnusedAssets)
        {
            Resources.UnloadUnusedAssets();
            return;
        }
        HunkAssetRes msg = (HunkAssetRes)tmpMsg;
        string bundle = msg.sceneName + "/" + msg.bundleName;
        switch (msg.msgID)
        {
            case (ushort)AssetMsgID.LoadRes:
                NativeResCallBackNode node = new NativeResCallBackNode(msg.isSingle, msg.sceneName, msg.bundleName, msg.resName, msg.backMsgID, SendResBack);
                if (loadManager.IsLoaded(bundle))
                {
                    SendResBack(node);
                    break;
                }
                callBackManager.AddBundle(bundle, node);
                loadManager.LoadBundle(bundle, OnBundleLoaded);
                break;
            case (ushort)AssetMsgID.RemoveRes:
                loadManager.ReleaseRes(bundle, msg.resName);
                break;
            case (ushort)AssetMsgID.ReleaseRes:
                loadManager.ReleaseBundle(bundle);
                break;
            case (ushort)AssetEvent.ReleaseAll:
                loadManager.ReleaseScene(msg.sceneName);
                break;
        }
    }

    void OnBundleLoaded(string bundle)
    {
        callBackManager.CallBackRes(bundle);
        callBackManager.Dispose(bundle);
    }

    void SendResBack(NativeResCallBackNode node)
    {
        resBack.Change(node.backMsgID, loadManager.GetRes(node.sceneName + "/" + node.bundleName, node.resName, node.isSingle));
        SendMsg(resBack);
    }
}
