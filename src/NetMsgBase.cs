/*
 * Network message carrying raw bytes; its id is read from bytes 4 and 5 in machine byte order, so
 * an array shorter than six bytes throws.
 */
using System;
using UnityEngine;

public class NetMsgBase :MsgBase
{
    protected byte[] buffer;

    public NetMsgBase() { }
    /// <summary>
    /// 将获得的字节数据转为net消息
    /// </summary>
    /// <param name="arr"></param>
    public NetMsgBase(byte[] arr)
    {
        buffer = arr;
        msgID = BitConverter.ToUInt16(arr, 4);
    }
    public virtual byte[] GetNetBytes()
    {
        return buffer;
    }
}
