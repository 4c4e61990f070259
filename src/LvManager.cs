/*
 * Keeps the current level and the furthest reached level in PlayerPrefs behind a lazily created
 * singleton that only the static methods touch. Reads reload from PlayerPrefs first, and
 * LvComplete records whether the latest completion raised the furthest level.
 */
using UnityEngine;

/// <summary>
/// 管理游戏关卡进度
/// </summary>
public class LvManager
{
    static LvManager _instance;
    int curProgress;
    int curLv;
    bool newLv;

    LvManager()
    {
        UpdateData();
    }

    static LvManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LvManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 外部逻辑调用，通过关卡完成调用
    /// </summary>
    public static void LvComplete(int lv, int nextLvIndex)
    {
        // newLv is cleared first, so it reports only on the latest completion. Progress only moves
        // forward: with saved progress 3, nextLvIndex 2 leaves it at 3 and newLv false, while 5
        // saves 5 and sets newLv.
        Instance.newLv = false;
        Instance.UpdateData();
        Instance.curLv = lv;
        Instance.SaveInt("CurSceneIndex", lv);

        if (Instance.curProgress < nextLvIndex)
        {
            Instance.curProgress = nextLvIndex;
            Instance.SaveInt("ProgressSceneIndex", nextLvIndex);
            Instance.newLv = true;
        }
    }

    /// <summary>
    /// 重置默认值
    /// </summary>
    public static void ResetLv()
    {
        // Leaves newLv as it was.
        Instance.curProgress = 0;
        Instance.curLv = 0;
        Instance.SaveInt("CurSceneIndex", 0);
        Instance.SaveInt("ProgressSceneIndex", 0);
    }

    //从缓存中读取当前最高,本地数据
    public static int GetCurProgressSceneIndex()
    {
        Instance.UpdateData();
        return Instance.curProgress;
    }

    public static int GetCurSceneIndex()
    {
        Instance.UpdateData();
        return Instance.curLv;
    }

    public static bool IsNewLv()
    {
        return Instance.newLv;
    }

    void SaveInt(string name, int data)
    {
        PlayerPrefs.SetInt(name, data);
        PlayerPrefs.Save();
    }

    void UpdateData()
    {
        // A missing key keeps the in-memory value, which starts at 0.
        if (PlayerPrefs.HasKey("CurSceneIndex"))
        {
            curLv = PlayerPrefs.GetInt("CurSceneIndex");
        }
        if (PlayerPrefs.HasKey("ProgressSceneIndex"))
        {
            curProgress = PlayerPrefs.GetInt("ProgressSceneIndex");
        }
    }
}
