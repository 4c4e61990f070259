/*
 * Base component for audio-side handlers. It registers, unregisters and sends messages through
 * AudiosManager.Instance, and on destroy it unregisters whatever IDs a subclass stored in msgIDs.
 * ProcessEvent ignores every message unless a subclass overrides it.
 */
using UnityEngine;

/// <summary>
/// 音乐管理基础类
/// 用于音乐管理的派生类继承
/// </summary>
public class AudioBase : MonoBase
{
    public ushort[] msgIDs;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        ;
    }

    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        AudiosManager.Instance.RegistMsg(mono, msgs);
    }
    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        AudiosManager.Instance.UnRegistMsg(mono, msgs);
    }

    public void SendMsg(MsgBase msg)
    {
        AudiosManager.Instance.SendMsg(msg);
    }

    protected virtual void OnDestroy()
    {
        if (msgIDs != null)
            UnRegistSelf(this, msgIDs);
    }
}
