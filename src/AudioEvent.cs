using UnityEngine;

///<summary>
///声音事件
///</summary>
public enum AudioEvent
{
    ///<summary>
    ///音效播放请求
    ///</summary>
    Play = 18001, //音效播放请求

    ///<summary>
    ///BGM播放请求
    ///</summary>
    PlayBGM = 18002, //BGM播放请求

    ///<summary>
    ///音乐音效停止播放请求
    ///</summary>
    Stop = 18003, //音乐音效停止播放请求

    ///<summary>
    ///暂停音频播放
    ///</summary>
    Pause = 18004, //暂停音频播放

    ///<summary>
    ///设置静音
    ///</summary>
    SetMute = 18005, //设置静音

    ///<summary>
    ///获取静音
    ///</summary>
    GetMute = 18006, //获取静音

    ///<summary>
    ///获取声音剪辑
    ///</summary>
    GetClip = 18007, //获取声音剪辑

    ///<summary>
    ///播放随机的声音剪辑
    ///</summary>
    RandomPlay = 18008, //播放随机的声音剪辑

    ///<summary>
    ///初始化声音播放器
    ///</summary>
    InitAudio = 18009, //初始化声音播放器

    ///<summary>
    ///声音初始化
    ///</summary>
    AudioInit = 18010, //声音初始化

    ///<summary>
    ///开始声音
    ///</summary>
    AudioStart = 18011, //开始声音

    ///<summary>
    ///最大音频消息值
    ///</summary>
    MAXVALUE = 18012, //最大音频消息值
}
