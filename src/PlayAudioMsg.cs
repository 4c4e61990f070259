/*
 * Request messages for the audio players. PlayAudioMsg selects a clip by AudioNumber for
 * AudioPlayer or by name for AudioPlayer_EX. Its playTag decides whether the clip plays on a
 * dedicated source or on a pooled or new one.
 */
using UnityEngine;

public class PlayAudioMsg : MsgBase
{
    public AudioNumber audioNumber;
    public bool loop;
    public bool useAudioClip;
    public AudioPlayTag playTag;
    public float volume;
    public string audioname;
    public AudioCallBack callBack;

    /// <summary>
    /// Leaves audioname null, so AudioPlayer_EX ignores messages built this way.
    /// </summary>
    public PlayAudioMsg(AudioNumber audioNumber, AudioPlayTag playTag = AudioPlayTag.Once, bool loop = false, float volume = 1)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO;
        this.audioNumber = audioNumber;
        this.loop = loop;
        this.playTag = playTag;
        this.volume = volume;
    }

    // 2017-02-17 新型的播放声音规范
    public PlayAudioMsg(string audioName, AudioPlayTag playTag = AudioPlayTag.Once, bool loop = false, float volume = 1, AudioCallBack callBack = null)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO;
        this.loop = loop;
        this.playTag = playTag;
        this.volume = volume;
        this.audioname = audioName;
        this.callBack = callBack;
    }

    /// <summary>
    /// Shorthand for a single non-looping play at full volume with the Once tag.
    /// </summary>
    public PlayAudioMsg(string audioName, AudioCallBack callBack)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO;
        this.loop = false;
        this.playTag = AudioPlayTag.Once;
        this.volume = 1;
        this.audioname = audioName;
        this.callBack = callBack;
    }
}

/// <summary>
/// 播放结束返回数据
/// </summary>
public class PlayAudioEndBackMsg : MsgBase
{
    public AudioNumber audioNumber;

    /// <summary>
    /// The caller picks the message ID.
    /// </summary>
    public PlayAudioEndBackMsg(ushort msgID, AudioNumber audioNumber)
    {
        this.msgID = msgID;
        this.audioNumber = audioNumber;
    }
}

public class PlayLinesMsg : MsgBase
{
    public string linesName;
    public bool breakBefore;
    public PlayLinesMsg(string linesName, bool breakBefore = true)
    {
        this.linesName = linesName;
        this.breakBefore = breakBefore;
    }
}
