/*
 * Gives character scripts one route to the CharacterManager singleton. Through it they register
 * and unregister message ids, send messages and fetch named character parts that
 * CharacterComponent scripts published. A subclass fills msgIDs and registers them, and OnDestroy
 * unregisters whatever msgIDs holds at that moment. The single-id overloads wrap the id in a
 * one-element array.
 */
using UnityEngine;

public class CharacterBase : MonoBase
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
        CharacterManager.Instance.RegistMsg(mono, msgs);
    }
    public void RegistSelf(MonoBase mono, ushort msg)
    {
        RegistSelf(mono, new ushort[] { msg });
    }
    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        CharacterManager.Instance.UnRegistMsg(mono, msgs);
    }
    public void UnRegistSelf(MonoBase mono, ushort msg)
    {
        UnRegistSelf(mono, new ushort[] { msg });
    }
    public void SendMsg(MsgBase msg)
    {
        CharacterManager.Instance.SendMsg(msg);
    }
    public void SendMsg(ushort msgid)
    {
        SendMsg(new MsgBase(msgid));
    }
    protected virtual void OnDestroy()
    {
        if (msgIDs != null)
        {
            UnRegistSelf(this, msgIDs);

        }
    }
    protected GameObject GetCharacterComponent(string name)
    {
        // Gives null when no part is registered under the name, so check the result before using
        // it.
        return CharacterManager.Instance.GetCharacterComponentGameObject(name);
    }
    #endregion
    #region 属性
    public ushort[] msgIDs;
    #endregion
}
