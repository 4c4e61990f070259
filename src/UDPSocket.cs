using UnityEngine;
using System.Net.Sockets;

/// <summary>
/// udp协议
/// </summary>
public class UDPMsg:MsgBase
{
    /// <summary>
    /// Carries the port to listen on (0–65535), the receive buffer size and the callback for
    /// incoming data.
    /// </summary>
    public UDPMsg(ushort msgid, ushort port, int recvLength, UDPSocket.UDPSocketDelegate recvDelegate)
    {
        msgID = msgid;
        this.port = port;
        this.recvDelegate = recvDelegate;
        this.recvBufferLength = recvLength;
    }
    public UDPSocket.UDPSocketDelegate recvDelegate;
    /// <summary>
    /// 监听端口
    /// </summary>
    public ushort port;
    /// <summary>
    /// 接受缓存区大小
    /// </summary>
    public int recvBufferLength;
}
/// <summary>
/// UDP发送消息
/// </summary>
public class UDPSendMsg : MsgBase
{
    /// <summary>
    /// The base constructor leaves msgID at 0, so GetManager maps this message to ManagerID value
    /// 0.
    /// </summary>
    public UDPSendMsg(string ip, byte[] data,ushort port)
    {
        this.ip = ip;
        this.data = data;
        this.port = port;
    }
    public string ip;
    public byte[] data;
    public ushort port;
}
/// <summary>
/// 框架的Udp通信
/// </summary>
public class FrameUDP :NetBase
{
    #region 功能函数
    public override void ProcessEvent(MsgBase Msg)
    {
    }
    #endregion
    #region 属性
    #endregion
    #region idea
    UDPSocket udpSocket;
    void Awake()
    {
    }
    #endregion
}

/// <summary>
/// UDP套接字: what arrives on the listened port is handed to a UDPSocketDelegate.
/// </summary>
public class UDPSocket
{
    public delegate void UDPSocketDelegate(byte[] data, int length, string ip, ushort port);
}
