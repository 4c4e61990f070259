/*
 * Singleton manager for data messages: a message whose id lies in the DataManager block is handled
 * here, and any other goes on to MsgCenter. Awake publishes the instance and makes sure a
 * GlobalData component sits on the same object.
 */
using UnityEngine;

public class DataManager : ManagerBase
{
    #region 功能函数
    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="msg"></param>
    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.DataManager)
        {
            ProcessEvent(msg);
        }
        else
        {
            MsgCenter.Instance.SendToMsg(msg);
        }
    }
    #endregion
    #region 属性
    private static DataManager instance;
    public static DataManager Instance
    {
        get
        {
            return DataManager.instance;
        }
    }
    #endregion
    #region 数据
    private GlobalData globalData;
    #endregion
    #region idea
    void Awake()
    {
        instance = this;
        globalData = GetAndAddComponent<GlobalData>();
    }


    #endregion
}
