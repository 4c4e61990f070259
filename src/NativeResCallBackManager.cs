/*
 * Keeps one singly linked chain of callback nodes for each bundle name. AddBundle appends to a
 * chain or starts one. CallBackRes invokes each node's callback with that node. Dispose disposes
 * the whole chain and removes the entry. Callbacks stay registered after CallBackRes until Dispose
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
public class NativeResCallBackManager
{
    
    Dictionary<string, NativeResCallBackNode> manager;

    public NativeResCallBackManager()
    {
        this.manager = new Dictionary<string, NativeResCallBackNode>();
    }
    
    public void AddBundle(string bundle,NativeResCallBackNode node)
    {
        if (manager.ContainsKey(bundle))
        {
            NativeResCallBackNode cache = manager[bundle];
            // Walking to the tail keeps callbacks in registration order.
            while(cache.nextNode!=null)
            {
                cache = cache.nextNode;
            }

            cache.nextNode = node;
        }
        else
        {
            manager.Add(bundle, node);
        }
    }

    public void Dispose(string bundleName)
    {
        if (manager.ContainsKey(bundleName))
        {
            NativeResCallBackNode cache = manager[bundleName];
            while (cache != null)
            {
                NativeResCallBackNode node = cache;
                // The next link is read before the node is disposed, so the walk does not rely on
                // the node afterwards.
                cache = cache.nextNode;
                node.Dispose();
            }

            manager.Remove(bundleName);
        }
    }

    public void CallBackRes(string bundleName)
    {
        if(manager.ContainsKey(bundleName))
        {
            NativeResCallBackNode node = manager[bundleName];
            Debug.Log("返回资源"+ bundleName);
            // A stored chain always has at least one node, so do-while is enough.
            do
            {
                node.callBack(node);
                node = node.nextNode;
            }
            while (node!=null);
        }
    }
}
