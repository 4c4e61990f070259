/*
 * Base for data scripts that sends registration, unregistration and outgoing messages through the
 * DataManager singleton, which stays null until DataManager's Awake has run. A subclass sets
 * msgIDs and registers them, and OnDestroy drops exactly the ids msgIDs then holds.
 */
using UnityEngine;

public class DataBase : MonoBase
{
    #region 功能函数
    /// <summary>
    /// 处理消息
    /// </summary>
    /// <param name="tmpMsg"></param>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
    }
    /// <summary>
    /// 注册此脚本对消息的接受
    /// </summary>
    /// <param name="mono">此脚本</param>
    /// <param name="msgs">返回的回调函数</param>
    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        DataManager.Instance.RegistMsg(mono, msgs);
    }

    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        DataManager.Instance.UnRegistMsg(mono, msgs);
    }
    public void SendMsg(MsgBase msg)
    {
        DataManager.Instance.SendMsg(msg);
    }
    protected virtual void OnDestroy()
    {
        if (msgIDs != null)
        {
            UnRegistSelf(this, msgIDs);

        }
    }
    #endregion
    #region 属性
    public ushort[] msgIDs;
    #endregion
}
