using UnityEngine.Events;

/// <summary>
/// One resource request waiting for its bundle: NativeResCallBackManager links the requests of a
/// bundle and, once it is loaded, calls each node's callBack with the node.
/// </summary>
public class NativeResCallBackNode
{
    public bool isSingle;
    public string sceneName;
    public string bundleName;
    public string resName;
    public ushort backMsgID;
    public UnityAction<NativeResCallBackNode> callBack;
    public NativeResCallBackNode nextNode;

    public NativeResCallBackNode(bool isSingle, string sceneName, string bundleName, string resName, ushort backMsgID, UnityAction<NativeResCallBackNode> callBack)
    {
        this.isSingle = isSingle;
        this.sceneName = sceneName;
        this.bundleName = bundleName;
        this.resName = resName;
        this.backMsgID = backMsgID;
        this.callBack = callBack;
    }

    public void Dispose()
    {
        callBack = null;
        nextNode = null;
    }
}
