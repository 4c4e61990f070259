/*
 * Keeps a named set of sprites for a scene's asset bundle and refreshes them at run time through
 * request and reply messages. Serialized name and sprite lists, paired index by index, build a
 * lookup from display name to sprite, and each live instance joins a static registry that the
 * static lookup searches. After Start, requests go out for the listed sprites and replies replace
 * lookup entries. Each reply later triggers release requests, and destroying the instance asks for
 * removal and release.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PreloadingData : AssetBase, ISerializationCallbackReceiver
{
    #region 功能函数
    public bool AutoStartPreload = true;
    /// <summary>
    /// 序列化前执行
    /// </summary>
    public void OnBeforeSerialize()
    {
    }
    /// <summary>
    /// 序列化后执行
    /// </summary>
    public void OnAfterDeserialize()
    {
        _objectDict.Clear();
        // Stops at the shorter of the two lists; with a repeated name only the first pair is kept.
        for (int i = 0; i != Math.Min(_objectName.Count, _object.Count); i++)
        {
            if (!_objectDict.ContainsKey(_objectName
                [i]))
            {
                // When useAssetName is set every entry is skipped, leaving the lookup empty here;
                // Start can still refill it from the lists.
                if (useAssetName)
                {
                    continue;
                }
                _objectDict.Add(_objectName[i], _object[i]);
            }
        }
    }
    public static Sprite GetPreLoadingData_Sprite(string name)
    {
        // Only the text after the last '@' is the key: "menu@play" looks up "play", and a name
        // without '@' is used whole.
        string[] nameList = name.Split(new char[] { '@' });
        // Instances are searched in the order they woke, so the first one holding the key wins; a
        // miss is logged and gives null.
        for (int i = 0; i < allPreloading.Count; i++)
        {
            if (allPreloading[i]._objectDict.ContainsKey(nameList[nameList.Length - 1]))
            {
                return allPreloading[i]._objectDict[nameList[nameList.Length - 1]];
            }

        }
        Debug.Log(name + " return - null");
        return null;
    }
    public static void ClearAll()
    {
        // Instances stay alive but lose their lists and leave the registry, so the static lookup
        // no longer sees them and their later OnDestroy has nothing to release.
        for (int i = 0; i < allPreloading.Count; i++)
        {
            allPreloading[i].Clear();
        }
        allPreloading.Clear();
    }

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        if (tmpMsg.msgID == recvAssetMsg)
        {
            // Any message carrying recvAssetMsg must be a HunkAssetResBack; another type with that
            // id fails the cast.
            HunkAssetResBack msg = (HunkAssetResBack)tmpMsg;
            RecvAsset(msg.value);
        }
    }
    #endregion
    #region 属性
    private static List<PreloadingData> allPreloading = new List<PreloadingData>();
    public bool useAssetName;
    public string sceneName;
    public string bundleName;
    [SerializeField]
    public List<string> _objectName;
    [SerializeField]
    public List<Sprite> _object;
    public bool showDebugInfo;
    private Dictionary<string, Sprite> _objectDict = new Dictionary<string, Sprite>();
    #endregion
    #region idea
    void Awake()
    {
        allPreloading.Add(this);
    }

    void Start()
    {
        msgIDs = new ushort[] { recvAssetMsg };
        RegistSelf(this, msgIDs);
        // The name list must have at least as many entries as the sprite list, with distinct
        // names, or this loop throws.
        if (_objectDict != null && _objectDict.Count == 0 && _object.Count > 0)
        {
            for (int i = 0; i < _object.Count; i++)
            {
                _objectDict.Add(_objectName[i], _object[i]);
            }
        }
        if (AutoStartPreload)
        {
            StartCoroutine(SendLoadAssetBundleAssetMsg());
        }
    }

    IEnumerator SendLoadAssetBundleAssetMsg()
    {
        // Requests start 0.2 seconds of scaled time after Start, and only when the name list
        // exists and both sceneName and bundleName are set.
        yield return new WaitForSeconds(0.2f);
        if (_objectName != null && !string.IsNullOrEmpty(sceneName) && !string.IsNullOrEmpty(bundleName))
        {
            for (int i = 0; i < _object.Count; i++)
            {
                if (showDebugInfo)
                {
                    Debug.Log(sceneName + " - " + bundleName + " - " + (_object[i] != null ? _object[i].name : "null"));
                }
                if (_object[i] != null)
                {
                    // Each request names the asset by the sprite's own name and asks for the reply
                    // on recvAssetMsg; a NetReleaseUnusedAssets message follows every request.
                    SendMsg(new HunkAssetRes(true, sceneName, bundleName, _object[i].name
                        , recvAssetMsg, (ushort)AssetMsgID.LoadRes));
                    SendMsg(new MsgBase((ushort)AssetBundleMsgID.NetReleaseUnusedAssets));
                }

            }
        }
    }
    /// <summary>
    /// 子类实现接受部分
    /// </summary>
    /// <param name="objs"></param>
    public virtual void RecvAsset(object[] objs)
    {
        if (objs == null || objs.Length == 0)
        {
            return;
        }
        Sprite spr = objs[0] as Sprite;
        Texture2D tex = objs[0] as Texture2D;
        if (spr != null)
        {
            AddSpriteToDict(spr);
            if (showDebugInfo)
            {
                Debug.Log("PreloadingData ======================> " + spr.name);
            }
        }
        else if (tex != null)
        {
            // A texture becomes a sprite covering all of it with a centred pivot, so 256x128 gives
            // Rect(0, 0, 256, 128) and pivot (0.5, 0.5); the texture's name lets AddSpriteToDict
            // match it.
            Sprite toSpr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            toSpr.name = tex.name;
            if (showDebugInfo)
            {
                Debug.Log("PreloadingData ======================> " + toSpr.name);
            }
            AddSpriteToDict(toSpr);
        }
        else
        {
            Debug.Log("PreloadingData 读取失败 objs[0] type is -- " + objs[0]);
        }

        // Reached after every non-empty reply, failed ones included; each reply schedules a
        // release of the whole list two seconds later, so N replies bring N rounds of release
        // requests.
        SendMsg(new MsgBase((ushort)AssetBundleMsgID.NetLoadSystemAssetBundles));
        StartCoroutine(LateReleaseBundle());
    }
    IEnumerator LateReleaseBundle()
    {
        yield return new WaitForSeconds(2f);
        ReleaseBundle();
    }
    void ReleaseBundle()
    {
        for (int i = 0; i < _object.Count; i++)
        {
            if (_object[i] != null)
            {
                SendMsg(new HunkAssetRes(true, sceneName, bundleName, _object[i].name
                    , recvAssetMsg, (ushort)AssetMsgID.ReleaseRes));
            }
        }
    }
    /// <summary>
    /// 将图像加入_objectDict
    /// </summary>
    /// <param name="sp"></param>
    void AddSpriteToDict(Sprite sp)
    {
        // A received sprite takes the display name of the listed sprite with the same asset name.
        // If _object[2] is "btn_ok" and _objectName[2] is "ok", it is stored under "ok"; with no
        // match it is stored under its own name.
        int index = -1;
        for (int i = 0; i < _object.Count; i++)
        {
            if (_object[i] == null)
            {
                continue;
            }
            if (sp.name == _object[i].name)
            {
                index = i;
                break;
            }
        }
        if (index != -1)
        {
            if (_objectDict.ContainsKey(_objectName[index]))
            {
                _objectDict[_objectName[index]] = sp;
            }
            else
            {
                _objectDict.Add(_objectName[index], sp);
            }

        }
        else
        {
            _objectDict[sp.name] = sp;
        }

    }
    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        _object.Clear();
        _objectDict.Clear();
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        allPreloading.Remove(this);
        // These requests read _object, so they must go out before Clear empties it.
        foreach (Sprite spr in _object)
        {
            if (spr != null)
            {
                SendMsg(new HunkAssetRes(true, sceneName, bundleName, spr.name
                    , recvAssetMsg, (ushort)AssetMsgID.RemoveRes));
                SendMsg(new HunkAssetRes(true, sceneName, bundleName, spr.name
                    , recvAssetMsg, (ushort)AssetMsgID.ReleaseRes));
            }
        }
        Clear();
    }
    #endregion
}
