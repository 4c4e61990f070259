/// <summary>
/// Messages of GlobalData, in the DataManager block.
/// </summary>
public enum DataGlobalMsgID
{
    ClearIntData = ManagerID.DataManager + 1,
    ClearGameObject,
}
