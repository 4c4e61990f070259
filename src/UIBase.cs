/*
 * Base for UI components that talk through UIManager: RegistSelf, UnRegistSelf and SendMsg forward
 * to UIManager.Instance, and ProcessEvent is an empty override point.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBase : MonoBase
{
    /// <summary>
    /// msg在update中更新
    /// </summary>
    public ushort[] msgIDs;



    public override void ProcessEvent(MsgBase tmpMsg)
    {

    }

    /// <summary>
    /// 由于UIBase继承mono所以可以直接注册，无需额外添加component组件,并也无需添加解除注册
    /// 写给继承的自己看的
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="msgs"></param>
    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        UIManager.Instance.RegistMsg(mono, msgs);
    }

    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        UIManager.Instance.UnRegistMsg(mono, msgs);
    }

    public void SendMsg(MsgBase msg)
    {
        UIManager.Instance.SendMsg(msg);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only the IDs held in msgIDs are unregistered here; IDs registered through another array
        // are unregistered by their owner, as PanelBase does.
        if (msgIDs != null)
        {
            UnRegistSelf(this,msgIDs);
        }
    }


}
