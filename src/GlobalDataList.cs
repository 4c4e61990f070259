/*
 * Named value stores keyed by string: Data<T> wraps a dictionary, and StringData narrows it to
 * strings with a read that never adds keys. The generic read stores a default instance for a
 * missing key, so reading changes what HasValue reports afterwards; for an int store a new key
 * reads as 0 and stays.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Data<T>
{
    public Data()
    {
        dataDict = new Dictionary<string, T>();
    }

    public T GetData(string name)
    {
        if(!dataDict.ContainsKey(name))
        {
            dataDict.Add(name, Activator.CreateInstance<T>());
        }
        return dataDict[name];
    }
    /// <summary>
    /// 保存
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    public void SetData(string name, T value)
    {
        if (dataDict.ContainsKey(name))
        {
            dataDict[name] = value;
        }
        else
        {
            dataDict.Add(name, value);
        }
    }
    /// <summary>
    /// 是否有这个值
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool HasValue(string name)
    {
        return dataDict.ContainsKey(name);
    }
    /// <summary>
    /// 清空数据
    /// </summary>
    public void Clear()
    {
        dataDict.Clear();
    }
    #region 属性
    protected Dictionary<string, T> dataDict;
    #endregion
}
/// <summary>
/// string数据
/// </summary>
public class StringData : Data<string>
{
    public StringData() { }
    /// <summary>
    /// 重写获取数据的方法，不进行初始化
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public string GetData(string name)
    {
        // This method hides the base GetData rather than overriding it, so a call made through a
        // Data<string> reference still adds the missing key.
        if(!dataDict.ContainsKey(name))
        {
            return string.Empty;
        }
        return dataDict[name];
    }
}
