/// <summary>
/// 当Type为NULL时候是无参数的
/// </summary>
public class OpenPanelMsg : MsgBase
{
    /// <summary>
    /// The Type parameter is not stored.
    /// </summary>
    public string panelName;
    public OpenPanelMsg(ushort msgID,string panelName,System.Type t)
    {
        this.msgID = msgID;
        this.panelName = panelName;
    }
}
