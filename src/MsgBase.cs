/// <summary>
/// 消息类型基类
/// </summary>
public class MsgBase
{
    #region 属性
    /// <summary>
    /// 消息ID
    /// </summary>
    public ushort msgID;
    #endregion
    #region 构造
    public MsgBase()
    {
        msgID = 0;
    }
    public MsgBase(ushort msgID)
    {
        this.msgID = msgID;
    }
    #endregion
    #region 功能函数
    /// <summary>
    /// 获得消息对应的执行者
    /// </summary>
    /// <returns></returns>
    public ManagerID GetManager()
    {
        // Ids are grouped in blocks of 3000, and integer division drops the offset inside the
        // block: id 6005 gives 6005 / 3000 = 2, so 6000, cast to ManagerID.
        int intIndex = msgID / 3000;
        return (ManagerID)(intIndex * 3000);
    }
    #endregion
}
