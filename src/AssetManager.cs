/*
 * Defines a resource-load request message, a reusable reply message and the asset manager that
 * routes messages. The request carries a single flag, scene, bundle and resource names, and a
 * reply message ID. The reply's ID and payload can be reset in place. The manager publishes itself
 * through a static instance set in Awake, and on iPhone it also attaches two loader components.
 * SendMsg handles messages addressed to this manager through ProcessEvent and forwards all others
 * to the message center.
 */
using UnityEngine;

public class HunkAssetRes: MsgBase
{
    public string sceneName;
    public string bundleName;
    public string resName;
    public ushort backMsgID;
    public bool isSingle;

    /// <summary>
    /// msg defaults to the LoadRes ID, and backMsgID is kept apart from msgID.
    /// </summary>
    public HunkAssetRes(bool isSingle,string sceneName,string bundleName,string resName,ushort backMsgID,ushort msg=(ushort)AssetMsgID.LoadRes)
    {
        this.isSingle = isSingle;
        this.msgID = msg;
        this.sceneName = sceneName;
        this.bundleName = bundleName;
        this.resName = resName;
        this.backMsgID = backMsgID;
    }
}

public class HunkAssetResBack : MsgBase
{

    public object[] value;
    public HunkAssetResBack()
    {
        this.msgID = 0;
        this.value = null;
    }

    public void Change(ushort msgID,params object[] value)
    {
        this.msgID = msgID;
        this.value = value;
    }

    /// <summary>
    /// This overload changes only the ID, so the earlier value array stays attached.
    /// </summary>
    public void Change(ushort msgID)
    {
        this.msgID = msgID;
    }

    public void Change(params object[] value)
    {
        this.value = value;
    }
}



/// <summary>
/// AssetBundle资源管理器
/// </summary>
public class AssetManager : ManagerBase {
    private static AssetManager instance = null;
    public static AssetManager Instance
    {
        get
        {
            // Holds null until an Awake has run, and each later Awake overwrites it.
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
        if(Application.platform==RuntimePlatform.IPhonePlayer)
        {
            gameObject.AddComponent<NativeResLoader>();
            gameObject.AddComponent<ILoadManager>();
        }
    }

    /// <summary>
    /// 向消息中心发信息
    /// </summary>
    /// <param name="msg"></param>
    
    public void SendMsg(MsgBase msg)
    {
        if(msg.GetManager()==ManagerID.AssetManager)
        {
            ProcessEvent( msg);
        }
        else
        {
            MsgCenter.Instance.SendToMsg(msg);
        }
    }
}
