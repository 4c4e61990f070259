/*
 * Base for network scripts that routes registration, unregistration and outgoing messages through
 * the NetManager singleton. Nothing here registers by itself: a subclass sets msgIDs and registers
 * them, and OnDestroy drops the ids msgIDs holds then.
 */
using UnityEngine;

public class NetBase : MonoBase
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
        NetManager.Instance.RegistMsg(mono, msgs);
    }
    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        NetManager.Instance.UnRegistMsg(mono, msgs);
    }
    public void SendMsg(MsgBase msg)
    {
        NetManager.Instance.SendMsg(msg);
    }
    void OnDestroy()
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
