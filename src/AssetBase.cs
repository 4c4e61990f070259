using UnityEngine;

/// <summary>
/// Base of the asset users: routes registration and messages through AssetManager. Each one gets
/// its own reply ID, recvAssetMsg, in the AssetManager block above the framework's IDs.
/// </summary>
public class AssetBase : MonoBase
{
    public ushort[] msgIDs;
    protected ushort recvAssetMsg = NextRecvMsgID();

    private static ushort recvMsgCount;

    private static ushort NextRecvMsgID()
    {
        recvMsgCount = (ushort)(recvMsgCount % 2000 + 1);
        return (ushort)(ManagerID.AssetManager + 100 + recvMsgCount);
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
    }

    public void RegistSelf(MonoBase mono, params ushort[] msgs)
    {
        AssetManager.Instance.RegistMsg(mono, msgs);
    }

    public void UnRegistSelf(MonoBase mono, params ushort[] msgs)
    {
        AssetManager.Instance.UnRegistMsg(mono, msgs);
    }

    public void SendMsg(MsgBase msg)
    {
        AssetManager.Instance.SendMsg(msg);
    }

    protected override void OnDestroy()
    {
        if (msgIDs != null)
        {
            UnRegistSelf(this, msgIDs);
        }
    }
}
