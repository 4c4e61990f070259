/*
 * Wraps loaded objects with a reference count that starts at 1. GetObj adds one, and when
 * ReleaseObj brings the count to zero it unloads every object and then runs the callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetObj{
    List<Object> objs;
    int refCount = 1;
    public AssetObj(params Object[] obj)
    {
        objs = new List<Object>();
        objs.AddRange(obj);
    }

    public List<Object> GetObj()
    {
        refCount++;
        return objs;
    }

    public void ReleaseObj(ReleaseCallBack callback)
    {
        refCount--;

        if(refCount>0)
        {
            return;
        }

        for(int i=0;i<objs.Count;i++)
        {
            Resources.UnloadAsset(objs[i]);
        }

        if(callback!=null)
        {
            callback();
        }
    }
}
