using UnityEngine;
/// <summary>
/// 监听UImanager的开启关闭
/// 根据以开启的UI判断需要开启哪个面板
/// </summary>
public class UIManagerHelper : UIBase
{
    public override void ProcessEvent(MsgBase tmpMsg)
    {
    }

    // Use this for initialization
    void Start()
    {
        // An empty message list, so this helper receives no messages yet.
        msgIDs = new ushort[]{};
        RegistSelf(this, msgIDs);
    }

    void OnPanelOpenCall(MsgBase msg)
    {
        
    }

}
