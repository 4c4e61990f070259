using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every manager: keeps, per message ID, a linked list of the registered components
/// (EventNode), and delivers a message at once to every component registered for its ID.
/// </summary>
public class ManagerBase : MonoBase
{
    #region 属性
    private Dictionary<ushort, EventNode> eventTree = new Dictionary<ushort, EventNode>();
    #endregion

    #region 功能函数
    /// <summary>
    /// 注册消息：a component is kept once per ID, however often it registers.
    /// </summary>
    /// <param name="mono">接收消息的脚本</param>
    /// <param name="msgs">消息ID</param>
    public void RegistMsg(MonoBase mono, params ushort[] msgs)
    {
        if (mono == null || msgs == null)
        {
            return;
        }
        for (int i = 0; i < msgs.Length; i++)
        {
            EventNode node = new EventNode(mono);
            if (!eventTree.ContainsKey(msgs[i]))
            {
                eventTree.Add(msgs[i], node);
                continue;
            }
            EventNode tmp = eventTree[msgs[i]];
            while (true)
            {
                if (tmp.data == mono)
                {
                    break;
                }
                if (tmp.nextNode == null)
                {
                    tmp.nextNode = node;
                    break;
                }
                tmp = tmp.nextNode;
            }
        }
    }

    /// <summary>
    /// 取消注册
    /// </summary>
    public void UnRegistMsg(MonoBase mono, params ushort[] msgs)
    {
        if (msgs == null)
        {
            return;
        }
        for (int i = 0; i < msgs.Length; i++)
        {
            if (!eventTree.ContainsKey(msgs[i]))
            {
                continue;
            }
            EventNode tmp = eventTree[msgs[i]];
            if (ReferenceEquals(tmp.data, mono))
            {
                if (tmp.nextNode == null)
                {
                    eventTree.Remove(msgs[i]);
                }
                else
                {
                    eventTree[msgs[i]] = tmp.nextNode;
                }
                continue;
            }
            while (tmp.nextNode != null)
            {
                if (ReferenceEquals(tmp.nextNode.data, mono))
                {
                    tmp.nextNode = tmp.nextNode.nextNode;
                    break;
                }
                tmp = tmp.nextNode;
            }
        }
    }

    /// <summary>
    /// 分发消息: the listeners are read before any is called, so one may register or unregister
    /// meanwhile; one that unregistered or was destroyed before its turn is skipped.
    /// </summary>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        if (!eventTree.ContainsKey(tmpMsg.msgID))
        {
            return;
        }
        List<MonoBase> listeners = new List<MonoBase>();
        for (EventNode tmp = eventTree[tmpMsg.msgID]; tmp != null; tmp = tmp.nextNode)
        {
            listeners.Add(tmp.data);
        }
        foreach (MonoBase mono in listeners)
        {
            if (mono != null && IsRegisted(mono, tmpMsg.msgID))
            {
                mono.ProcessEvent(tmpMsg);
            }
        }
    }

    private bool IsRegisted(MonoBase mono, ushort msgID)
    {
        if (!eventTree.ContainsKey(msgID))
        {
            return false;
        }
        for (EventNode tmp = eventTree[msgID]; tmp != null; tmp = tmp.nextNode)
        {
            if (ReferenceEquals(tmp.data, mono))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 场景切换后重新绑定场景中的对象
    /// </summary>
    public virtual void ReBind()
    {
    }
    #endregion
}
