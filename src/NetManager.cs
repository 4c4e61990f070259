/*
 * Singleton manager for network messages: ids in the NetManager block are processed here, and all
 * others are forwarded to MsgCenter. Instance is null until Awake runs, and the last NetManager to
 * wake replaces it.
 */
using UnityEngine;


public class NetManager : ManagerBase
{
    private static NetManager instance = null;
    #region 构造
    public NetManager()
    {
    }
    #endregion

    #region 静态属性
    public static NetManager Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion
    #region 功能函数
    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.NetManager)
        {
            ProcessEvent(msg);
        }
        else
        {
            MsgCenter.Instance.SendToMsg(msg);
        }
    }
    #endregion
    #region 回调函数
    void Awake()
    {
        instance = this;
    }



    #endregion
}
