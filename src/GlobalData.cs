using UnityEngine;
/// <summary>
/// 全局数据
/// </summary>
public class GlobalData : DataBase
{
    #region 功能函数
    /// <summary>
    /// Global key–value store. Every static method goes through instance, so calling one before
    /// Awake throws a NullReferenceException.
    /// </summary>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            case (0):
                break;
            case (1):
                break;
        }
    }

    #endregion
    #region 属性
    private static GlobalData instance;
    Data<int> dataInt;
    /// <summary>
    /// Each store is created on first access, so the static methods work no matter which one is
    /// called first.
    /// </summary>
    Data<int> DataInt
    {
        get
        {
            if (dataInt == null)
            {
                dataInt = new Data<int>();
            }
            return dataInt;
        }
    }
    Data<GameObject> dataPerfab;
    Data<GameObject> DataPerfab
    {
        get
        {
            if (dataPerfab == null)
            {
                dataPerfab = new Data<GameObject>();
            }
            return dataPerfab;
        }
    }
    Data<Sprite> dataSprite;
    Data<Sprite> DataSprite
    {
        get
        {
            if (dataSprite == null)
            {
                dataSprite = new Data<Sprite>();
            }
            return dataSprite;
        }
    }
    Data<Color> dataColor;
    Data<Color> DataColor
    {
        get
        {
            if (dataColor == null)
            {
                dataColor = new Data<Color>();
            }
            return dataColor;
        }
    }
    StringData dataString;
    StringData DataString
    {
        get
        {
            if (dataString == null)
            {
                dataString = new StringData();
            }
            return dataString;
        }
    }
    #endregion
    #region 方法
    private void Awake()
    {
        // Only one store may exist. A later copy removes itself and keeps msgIDs null, so its
        // OnDestroy unregisters nothing.
        if (instance != null)
        {
            Destroy(this);
            return;
        }
        instance = this;
    }
    private void Start()
    {
        // Registration waits until Start so that DataManager.Instance is already set.
        msgIDs = new ushort[] { (ushort)DataGlobalMsgID.ClearIntData, (ushort)DataGlobalMsgID.ClearGameObject };
        RegistSelf(this, msgIDs);
    }
    protected override void OnDestroy()
    {
        // Unregisters first, then empties the integer store. Other stores are left as they are.
        base.OnDestroy();
        DataInt.Clear();
    }
    /// <summary>
    /// 清空整型存储数据
    /// </summary>
    public static void ClearInt()
    {
        instance.DataInt.Clear();
    }
    /// <summary>
    /// 设置整型数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public static void SetInt(string name, int value)
    {
        instance.DataInt.SetData(name, value);
    }
    /// <summary>
    /// 获取一个整型数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static int GetInt(string name)
    {
        // An unknown name gets 0 stored and returned, and HasIntValue is true afterwards.
        return instance.DataInt.GetData(name);
    }
    /// <summary>
    /// 从文件夹是名称
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Sprite GetSprite(string name)
    {
        // Sprites are read back from the holder objects made by SaveSprite. The key space is
        // shared with GetPerfab and SaveGameObject, so reusing a name replaces the other entry; an
        // entry that is null or holds no SpriteRenderer gives null.
        if(instance.DataPerfab.HasValue(name) && instance.DataPerfab.GetData(name) != null)
        {
            SpriteRenderer sr = instance.DataPerfab.GetData(name).GetComponent<SpriteRenderer>();
            return sr != null ? sr.sprite : null;
        }

        return null;
    }
    /// <summary>
    /// 存储sprite数据为资源体
    /// </summary>
    /// <param name="name"></param>
    /// <param name="sprite"></param>
    public static void SaveSprite(string name,Sprite sprite)
    {
        // The sprite is kept on an inactive holder so it is never drawn. It sits under the store
        // so ClearGameObject destroys it; a holder saved before under the name is destroyed.
        if (instance.DataPerfab.HasValue(name))
        {
            Destroy(instance.DataPerfab.GetData(name));
        }
        GameObject g = new GameObject(name);
        DontDestroyOnLoad(g);
        SpriteRenderer sr = g.AddComponent<SpriteRenderer>();
        sr.sprite = sprite;
        g.transform.SetParent(instance.transform);
        g.SetActive(false);
        instance.DataPerfab.SetData(name,g);
    }
    /// <summary>
    /// 判断是否有这个数据
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool HasIntValue(string name)
    {
        return instance.DataInt.HasValue(name);
    }
    /// <summary>
    /// 从路径中加载Perfab
    /// </summary>
    /// <param name="perfabPath"></param>
    /// <returns></returns>
    public static GameObject GetPerfab(string perfabPath)
    {
        if (!instance.DataPerfab.HasValue(perfabPath))
        {
            // A failed load stores null, and later calls return that null without trying again.
            GameObject load = Resources.Load<GameObject>(perfabPath);
            instance.DataPerfab.SetData(perfabPath, load);
        }
        return instance.DataPerfab.GetData(perfabPath);
    }
    /// <summary>
    /// 存储GameObject
    /// </summary>
    /// <param name="name"></param>
    /// <param name="obj"></param>
    public static void SaveGameObject(string name,GameObject obj)
    {
        DontDestroyOnLoad(obj);
        if (!instance.DataPerfab.HasValue(name))
        {
            obj.transform.SetParent(instance.transform);
            instance.DataPerfab.SetData(name, obj);
        }
        else
        {
            // The new object is saved before the old one is destroyed, so the name never points at
            // a destroyed object.
            GameObject oldGame = instance.DataPerfab.GetData(name);
            obj.transform.SetParent(instance.transform);
            instance.DataPerfab.SetData(name,obj);
            Destroy(oldGame);
        }
    }
    public static void ClearGameObject()
    {
        // Destroy is deferred to the end of the frame, so childCount and the indexes stay fixed
        // during the loop.
        for(int i=0;i<instance.transform.childCount;i++)
        {
            Destroy(instance.transform.GetChild(i).gameObject);
        }
        instance.DataPerfab.Clear();
    }
    /// <summary>
    /// 存储一个颜色
    /// </summary>
    /// <param name="name"></param>
    /// <param name="color"></param>
    public static void SaveColor(string name,Color color)
    {
        instance.DataColor.SetData(name,color);
    }
    /// <summary>
    /// 读取一个颜色
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static Color GetColor(string name)
    {
        // An unknown name gets a colour with all four components at 0 stored and returned.
        return instance.DataColor.GetData(name);
    }
    /// <summary>
    /// 保存String
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public static void SaveString(string name,string value)
    {
        instance.DataString.SetData(name,value);
    }
    /// <summary>
    /// 读取string
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetString(string name)
    {
        // Returns string.Empty for an unknown name and stores nothing.
        return instance.DataString.GetData(name);
    }
    /// <summary>
    /// 清空左右存储的string变量
    /// </summary>
    public static void ClearString()
    {
        instance.DataString.Clear();
    }
    /// <summary>
    /// 清空左右存储的color变量
    /// </summary>
    public static void ClearColor()
    {
        instance.DataColor.Clear();
    }
    #endregion
}
