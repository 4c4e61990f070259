using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 消息中心: creates the managers on its own object, kept across scenes, and routes every message
/// to the manager of its block of IDs. A block that no manager owns is dropped.
/// </summary>
public class MsgCenter : MonoBehaviour
{
    #region 属性
    private static MsgCenter instance;
    public static MsgCenter Instance
    {
        get
        {
            return instance;
        }
    }
    #endregion

    #region idea
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        // UIManager comes first, so the UI of the other managers' objects finds its canvas.
        gameObject.AddComponent<UIManager>();
        gameObject.AddComponent<DataManager>();
        gameObject.AddComponent<AudiosManager>();
        gameObject.AddComponent<AssetManager>();
        gameObject.AddComponent<CharacterManager>();
        gameObject.AddComponent<LockManager>();
        gameObject.AddComponent<NetManager>();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    /// <summary>
    /// 场景加载完成后各个manager重新绑定
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        foreach (ManagerBase manager in GetComponents<ManagerBase>())
        {
            manager.ReBind();
        }
    }
    #endregion

    #region 功能函数
    /// <summary>
    /// 发送消息，交给对应的manager处理
    /// </summary>
    /// <param name="msg"></param>
    public void SendToMsg(MsgBase msg)
    {
        ManagerBase manager = GetManager(msg.GetManager());
        if (manager == null)
        {
            Debug.LogWarning("[MsgCenter] no manager for message " + msg.msgID);
            return;
        }
        manager.ProcessEvent(msg);
    }

    private ManagerBase GetManager(ManagerID id)
    {
        switch (id)
        {
            case ManagerID.UImanager:
                return UIManager.Instance;
            case ManagerID.AssetManager:
                return AssetManager.Instance;
            case ManagerID.DataManager:
                return DataManager.Instance;
            case ManagerID.NetManager:
                return NetManager.Instance;
            case ManagerID.CharacterManager:
                return CharacterManager.Instance;
            case ManagerID.AudioManager:
                return AudiosManager.Instance;
            case ManagerID.LockManager:
                return LockManager.Instance;
        }
        return null;
    }
    #endregion
}
