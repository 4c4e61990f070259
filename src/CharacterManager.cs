using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : ManagerBase
{
    #region 功能函数
    /// <summary>
    /// 发送消息给manager
    /// </summary>
    /// <param name="msg"></param>
    public void SendMsg(MsgBase msg)
    {
        // IDs inside this manager's range are handled here. Anything else goes to MsgCenter for
        // routing.
        if (msg.GetManager() == ManagerID.CharacterManager)
        {
            ProcessEvent(msg);
        }
        else
        {
            MsgCenter.Instance.SendToMsg(msg);
        }
    }
    /// <summary>
    /// 注册指定名称的角色组件
    /// </summary>
    /// <param name="name"></param>
    /// <param name="obj"></param>
    public void RegistCharacterComponentGameObject(string name,GameObject obj)
    {
        // The first object registered under a name keeps the entry, and later objects with the
        // same name are ignored.
        if (!sonMemebers.ContainsKey(name))
        {
            sonMemebers.Add(name, obj);
        }
    }
    /// <summary>
    /// 取消注册角色子组件
    /// </summary>
    /// <param name="name"></param>
    /// <param name="obj"></param>
    public void UnRegistCharacterComponentGameObject(string name,GameObject obj)
    {
        // Only the object registered under the name drops the entry; a later one with the same
        // name that was ignored leaves it.
        if (sonMemebers.ContainsKey(name) && sonMemebers[name] == obj)
        {
            sonMemebers.Remove(name);
        }
    }
    /// <summary>
    /// 获得指定名称的GameObject
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject GetCharacterComponentGameObject(string name)
    {
        if (sonMemebers.ContainsKey(name))
        {
            return sonMemebers[name];
        }
        // Returns null for unknown names. Callers must check the result.
        return null;
    }
    #endregion
    #region 属性
    private static CharacterManager instance;
    public static CharacterManager Instance
    {
        get
        {
            return CharacterManager.instance;
        }
    }
    #endregion
    #region 数据
    private Dictionary<string, GameObject> sonMemebers = new Dictionary<string, GameObject>();
    #endregion
    #region idea
    void Awake()
    {
        // Instance stays null until this Awake runs.
        instance = this;
    }
    #endregion
}
