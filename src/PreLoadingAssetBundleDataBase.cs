/*
 * Requests an asset through the asset message system and hands the result to a subclass. Start
 * registers for the recvAssetMsg reply, lets a subclass fill in the path fields, then after 0.2
 * seconds sends a LoadRes request naming those fields. When the reply arrives, RecvAsset receives
 * its values and a ReleaseRes request follows 10 seconds later. ReleaseObject sends RemoveRes
 * whenever it is called.
 */
using UnityEngine;
using System.Collections;
using Hunk.Asset;
using System.Collections.Generic;

//用于预加载模型
public class PreLoadingAssetBundleDataBase : AssetBase
{

    public string SceneName;
    public string BundleName;
    public string DataName;
    public bool showDebugInfomation = false;
    public bool IsSingle = true;
    public bool autoReadPath = true;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        if (tmpMsg.msgID == recvAssetMsg)
        {
            AnalysisRecvMsg((HunkAssetResBack)tmpMsg);
        }
    }

    protected void Start()
    {
        msgIDs = new ushort[] { recvAssetMsg };
        RegistSelf(this, msgIDs);
        // AutoReadPath must run before StartCoroutine, because the coroutine's arguments are read
        // from the fields at that call.
        if (autoReadPath)
        {
            AutoReadPath();
        }
        StartCoroutine(SendLoadAssetBundleAssetMsg(IsSingle, SceneName, BundleName, DataName));
    }

    void AnalysisRecvMsg(HunkAssetResBack msg)
    {
        RecvAsset(msg.value);

        ReleaseAssetBundle();
    }

    /// <summary>
    /// 根据平台自动的路径设置
    /// </summary>
    protected virtual void AutoReadPath()
    {

    }
    /// <summary>
    /// 子类中的加载回调处理方案
    /// </summary>
    /// <param name="vals"></param>
    protected virtual void RecvAsset(object[] vals)
    {

    }

    /// <summary>
    /// 重新读取AB包
    /// </summary>
    IEnumerator SendLoadAssetBundleAssetMsg(bool isSingle, string sceneName, string boundName, string dataName)
    {
        yield return new WaitForSeconds(0.2f);
        SendMsg(new HunkAssetRes(isSingle, sceneName, boundName, dataName, recvAssetMsg, (ushort)AssetMsgID.LoadRes));
        SendMsg(new MsgBase((ushort)ManagerHandlerID.CursorControl_ActiveOther_Cancel_Msg));
    }

    /// <summary>
    /// 释放当前的Objet
    /// </summary>
    public void ReleaseObject()
    {
        // Uses the current field values, so changing them after loading targets a different asset.
        SendMsg(new HunkAssetRes(IsSingle, SceneName, BundleName, DataName, recvAssetMsg, (ushort)AssetMsgID.RemoveRes));
    }

    /// <summary>
    /// 释放资源
    /// </summary>
    public void ReleaseAssetBundle()
    {
        StartCoroutine(LateRelease());
    }
    IEnumerator LateRelease()
    {
        yield return new WaitForSeconds(10);
        SendMsg(new HunkAssetRes(IsSingle, SceneName, BundleName, DataName, recvAssetMsg, (ushort)AssetMsgID.ReleaseRes));
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
