/// <summary>
/// The managers, each owning a block of 3000 message IDs as MsgBase.GetManager computes it.
/// </summary>
public enum ManagerID
{
    UImanager = 3000,
    AssetManager = 6000,
    DataManager = 9000,
    NetManager = 12000,
    CharacterManager = 15000,
    AudioManager = 18000,
    LockManager = 24000,
}
