/*
 * Name-based audio player. Every clip from the effect, BGM and lines arrays is stored in an
 * AudioInfoDictionary keyed by the hash of its name and given a numeric ID. A play request either
 * reuses the entry's single dedicated source or spawns a throwaway source for that call. Optional
 * AudioCallBack delegates are driven by a coroutine that polls the source until it stops.
 * Background music uses a separate looping source that exists only when BGM clips are assigned.
 * The mute flag is persisted in GlobalData under isMute.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
 

/// <summary>
/// 声音播放的相关回调
/// </summary>
public class AudioCallBack
{
    /// <summary>
    /// 返回播放的序号与AudioClip
    /// </summary>
    public UnityAction<int, AudioClip> backAudioIndex;
    /// <summary>
    /// 播放开始
    /// </summary>
    public UnityAction<int> onStart;
    /// <summary>
    /// 播放中
    /// </summary>
    public UnityAction<int, float, float> onUpdate;
    /// <summary>
    /// 播放完成
    /// </summary>
    public UnityAction<int> onCompelte;
}

/// <summary>
/// 所有声音的信息
/// </summary>
public class AudioInfo_EX
{
    /// <summary>
    /// 声音的ID，唯一
    /// </summary>
    public int audioID;
    /// <summary>
    /// 音效资源
    /// </summary>
    public AudioClip audioClip;
    /// <summary>
    /// 当前播放源
    /// </summary>
    public AudioSource currAudioSource;
    /// <summary>
    /// 播放回调数据
    /// </summary>
    public AudioCallBack callBack;
}

/// <summary>
/// 播放声音请求
/// </summary>
public class PlayBGMMsg : MsgBase
{
    public string BGMName;
    /// <summary>
    /// Asks AudioPlayer_EX to play a clip by name on its BGM source.
    /// </summary>
    public PlayBGMMsg(string BGMName)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_PLAYBGM;
        this.BGMName = BGMName;
    }
}

/// <summary>
/// 获取资源音效
/// </summary>
public class GetAudioClipMsg : MsgBase
{
    public string infoName;
    public AudioClip clip;
    /// <summary>
    /// The handler fills clip only when infoName is known; otherwise clip keeps its default null.
    /// </summary>
    public GetAudioClipMsg(string infoName)
    {
        this.msgID = (ushort)ManagerHandlerID.AudioPlayer_GETAUDIOCLIP;
        this.infoName = infoName;
    }
}

/// <summary>
/// 声音信息字典
/// </summary>
public class AudioInfoDictionary : Dictionary<int, AudioInfo_EX>
{
    /// <summary>
    /// Static, so every AudioInfoDictionary draws IDs from one counter.
    /// </summary>
    static int IDCount;

    public AudioInfoDictionary() { }

    /// <summary>
    /// 返回音效资源字典
    /// </summary>
    /// <param name="key">声音的名字</param>
    /// <returns></returns>
    public new AudioInfo_EX this[string key]
    {
        get
        {
            // Entries are keyed by key.GetHashCode(), so the string indexer, ContainsKey and
            // AddClip all hash a name the same way. The getter throws KeyNotFoundException for
            // unknown names.
            return this[key.GetHashCode()];
        }
        set
        {
            // Assigning to a name that already has an entry replaces that entry.
            if (this.ContainsKey(key.GetHashCode()))
            {
                this[key.GetHashCode()] = value;
            }
            else
            {
                this.Add(key.GetHashCode(), value);
            }
        }
    }

    /// <summary>
    /// 添加音效
    /// </summary>
    /// <param name="clip"></param>
    public void AddClip(AudioClip clip)
    {
        // A clip whose name matches an earlier clip replaces that entry and receives a fresh ID.
        this[clip.name] = new AudioInfo_EX();
        this[clip.name].audioID = DistributionID();
        this[clip.name].audioClip = clip;
    }

    /// <summary>
    /// 判断是否已经有该音效
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public new bool ContainsKey(string key)
    {
        // Null or empty names report false instead of throwing from GetHashCode.
        if (string.IsNullOrEmpty(key))
            return false;
        return base.ContainsKey(key.GetHashCode());
    }

    /// <summary>
    /// 从音效ID中心获取音效
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public AudioInfo_EX GetInfoFromID(int id)
    {
        // Linear scan over all entries; returns null when no entry has the ID.
        foreach (var v in this)
        {
            if (v.Value.audioID == id)
            {
                return v.Value;
            }
        }
        return null;
    }

    int DistributionID()
    {
        // Wraps without overflowing: after the counter hands out int.MaxValue - 1 it holds
        // int.MaxValue, so the next call resets it and returns int.MinValue, then int.MinValue +
        // 1.
        if (IDCount >= int.MaxValue)
            IDCount = int.MinValue;

        return IDCount++;
    }
}

/// <summary>
/// 升级的音效播放工具
/// </summary>
public class AudioPlayer_EX : AudioBase
{
    bool _isMute;
    public bool isMute
    {
        get
        {
            // The getter reloads the flag from GlobalData on every read, where 1 means muted.
            _isMute = GlobalData.GetInt("isMute") == 1;
            return _isMute;

        }
        set
        {
            _isMute = GlobalData.GetInt("isMute") == 1;
            _isMute = value;
            // Applies the value to the BGM source and each entry's dedicated source, then stores
            // it as 1 or 0. Before Init builds the dictionary, the setter returns early and writes
            // nothing to GlobalData.
            if (BGMAudioSource != null) BGMAudioSource.mute = _isMute;
            if (audioInfoDict == null) return;
            foreach (var v in audioInfoDict)
            {
                if (v.Value.currAudioSource != null)
                    v.Value.currAudioSource.mute = _isMute;
            }

            GlobalData.SetInt("isMute", (_isMute ? 1 : 0));
        }
    }

    /// <summary>
    /// 自动播放的BGM名称
    /// </summary>
    public string autoPlayBGM;

    public AudioClip[] effectClips;
    public AudioClip[] bgmClips;
    public AudioClip[] linesClips;
    AudioInfoDictionary audioInfoDict;
    AudioSource BGMAudioSource;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            case (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO:
                PlayAudioMsg tmpA = (PlayAudioMsg)tmpMsg;
                // A Once tag selects the dedicated-source path; any other tag spawns a separate
                // source. breakBefore is always false here, so a message never interrupts a
                // dedicated source that is playing.
                bool onlyOne = tmpA.playTag == AudioPlayTag.Once;
                if (!string.IsNullOrEmpty(tmpA.audioname))
                    PlaySource(tmpA.audioname, onlyOne, tmpA.volume, tmpA.loop, false, tmpA.callBack);
                break;
            case (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO:
                StopAudioMsg tmpSA = tmpMsg as StopAudioMsg;
                // A non-empty name takes precedence; otherwise the message's audioID is used.
                if (!string.IsNullOrEmpty(tmpSA.audioName))
                    StopSource(tmpSA.audioName);
                else
                    StopSource(tmpSA.audioID);
                break;
            case (ushort)ManagerHandlerID.AudioPlayer_SETMUTE:
                SetMuteMsg tmpMA = (SetMuteMsg)tmpMsg;
                this.isMute = tmpMA.isMute;
                break;
            case (ushort)ManagerHandlerID.AudioPlayer_GETMUTE:
                GetMuteMsg tmpMsgGetMute = (GetMuteMsg)tmpMsg;
                tmpMsgGetMute.isMute = this.isMute;
                break;

            case (ushort)ManagerHandlerID.AudioPlayer_PLAYBGM:
                PlayBGMMsg tmpBGM = (PlayBGMMsg)tmpMsg;
                PlayBGM(tmpBGM.BGMName);
                break;

            case (ushort)ManagerHandlerID.System_AudioInit_Msg:
                AudioInit();
                break;
            case (ushort)ManagerHandlerID.System_AudioStart_Msg:
                AudioStart();
                break;
            case (ushort)ManagerHandlerID.AudioPlayer_GETAUDIOCLIP:
                GetAudioClipMsg tmpGA = (GetAudioClipMsg)tmpMsg;
                // Checked first because GetClip goes through the indexer, which throws for unknown
                // names.
                if (audioInfoDict.ContainsKey(tmpGA.infoName))
                {
                    tmpGA.clip = GetClip(tmpGA.infoName);
                }
                break;
        }
    }

    protected void Start()
    {
        // Subclasses that hide Start must call this one, because it both registers the message IDs
        // and builds audioInfoDict through Init.
        this.msgIDs = new ushort[]
        {
            (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO,
            (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO,
            (ushort)ManagerHandlerID.AudioPlayer_GETEFFECT,
            (ushort)ManagerHandlerID.AudioPlayer_SETMUTE,
            (ushort)ManagerHandlerID.AudioPlayer_GETMUTE,

            //升级
            (ushort)ManagerHandlerID.AudioPlayer_PLAYBGM,

            (ushort)ManagerHandlerID.System_AudioInit_Msg,
            (ushort)ManagerHandlerID.System_AudioStart_Msg,
            (ushort)ManagerHandlerID.AudioPlayer_GETAUDIOCLIP
        };

        RegistSelf(this, msgIDs);
        Init();
    }

    void Init()
    {
        // The BGM source is created only when BGM clips exist; without it PlayBGM returns early.
        if (bgmClips != null && bgmClips.Length > 0)
        {
            this.BGMAudioSource = this.GetAndAddComponent<AudioSource>();
            this.BGMAudioSource.playOnAwake = false;
            this.BGMAudioSource.loop = true;
            this.BGMAudioSource.Stop();
        }

        // Effects, then BGM, then lines are added, so when two names clash the clip from the later
        // array wins.
        audioInfoDict = new AudioInfoDictionary();

        if (effectClips != null)
        {
            foreach (var v in effectClips)
            {
                audioInfoDict.AddClip(v);
            }
        }

        if (bgmClips != null)
        {
            foreach (var v in bgmClips)
            {
                audioInfoDict.AddClip(v);
            }
        }

        if (linesClips != null)
        {
            foreach (var v in linesClips)
            {
                audioInfoDict.AddClip(v);
            }
        }
    }

    void AudioInit()
    { 
    }

    void AudioStart()
    {
        // Playback of autoPlayBGM waits for the System_AudioStart_Msg message; PlayBGM ignores an
        // unknown name.
        if (!string.IsNullOrEmpty(autoPlayBGM))
        {
            PlayBGM(autoPlayBGM);
        }
    }

    /// <summary>
    /// Throws for unknown names, so callers check ContainsKey first.
    /// </summary>
    AudioClip GetClip(string name) { return audioInfoDict[name].audioClip; }

    public void SimplePlaySource(string audioname)
    {
        // Passing false always spawns a new source, so repeated calls overlap instead of being
        // dropped.
        PlaySource(audioname, false);
    }
    

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="name">播放的名称</param>
    /// <param name="onlyThisPlay">只播放这一个</param>
    /// <param name="volume">声音大小</param>
    /// <param name="loop">循环</param>
    /// <param name="breakBefore">把之前的直接停掉</param>
    protected void PlaySource(string name, bool onlyThisPlay = true, float volume = 1f, bool loop = false, bool breakBefore = false, AudioCallBack callBack = null)
    {
        // Unknown or empty names are ignored.
        if (!audioInfoDict.ContainsKey(name)) return;

        if (onlyThisPlay)
        {
            // The dedicated source is created on first use and kept on the entry, named after its
            // audio ID.
            if (audioInfoDict[name].currAudioSource == null)
                audioInfoDict[name].currAudioSource = CreateNewAudioSourceWithGameObject(audioInfoDict[name].audioID.ToString());

            // While the source is playing, breakBefore stops it so it can restart; otherwise the
            // request is dropped.
            if (audioInfoDict[name].currAudioSource.isPlaying)
                if (breakBefore)
                    audioInfoDict[name].currAudioSource.Stop();
                else
                    return;  // 不继续执行
            audioInfoDict[name].currAudioSource.clip = audioInfoDict[name].audioClip;
            audioInfoDict[name].currAudioSource.mute = isMute;
            audioInfoDict[name].currAudioSource.volume = volume;
            audioInfoDict[name].currAudioSource.loop = loop;
            // The callback is stored on the entry and replaces the one from the previous request.
            audioInfoDict[name].callBack = callBack;

            audioInfoDict[name].currAudioSource.Play();
            // Callback，通知业务
            if (callBack != null)
            {
                if (callBack.backAudioIndex != null)
                {
                    // backAudioIndex fires synchronously right after Play; the coroutine then
                    // drives onStart, onUpdate and onCompelte.
                    callBack.backAudioIndex(audioInfoDict[name].audioID, audioInfoDict[name].audioClip);
                }
                StartCoroutine(ListenCallBack(audioInfoDict[name].currAudioSource, audioInfoDict[name].callBack, audioInfoDict[name].audioID));
            }

        }
        else
        {
            // Each call gets its own child object that is not stored in audioInfoDict, so
            // StopSource and the isMute setter cannot reach it later.
            AudioSource tmpSource = CreateNewAudioSourceWithGameObject(audioInfoDict[name].audioID.ToString() + " - complex");
            tmpSource.clip = audioInfoDict[name].audioClip;
            tmpSource.mute = isMute;
            tmpSource.volume = volume;
            tmpSource.loop = loop;
            tmpSource.Play();
            if (callBack != null)
            {
                if (callBack.backAudioIndex != null)
                {
                    callBack.backAudioIndex(audioInfoDict[name].audioID, audioInfoDict[name].audioClip);
                }
                StartCoroutine(ListenCallBack(tmpSource, callBack, audioInfoDict[name].audioID));
            }
            
            
            // Unless it loops, the object is destroyed one second after the clip length: a 2 s clip
            // is removed 3 s after it starts.
            if (!loop)
                Destroy(tmpSource.gameObject, tmpSource.clip.length + 1);
        }
    }

    protected void PlayBGM(string name)
    {
        if (BGMAudioSource == null) return;
        if (!audioInfoDict.ContainsKey(name)) return;

        BGMAudioSource.clip = audioInfoDict[name].audioClip;
        // BGM volume is fixed at 0.25. Looping was set once in Init, and a new clip replaces the
        // current one.
        BGMAudioSource.volume = 0.25f;
        BGMAudioSource.mute = isMute;
        BGMAudioSource.Play();
    }

    /// <summary>
    /// 根据名称停止播放
    /// </summary>
    /// <param name="name"></param>
    protected void StopSource(string name)
    {
        if (!audioInfoDict.ContainsKey(name))
            return;

        // Only the entry's dedicated source is stopped; sources spawned per call are not tracked.
        if (audioInfoDict[name].currAudioSource != null)
        {
            audioInfoDict[name].currAudioSource.Stop();
        }
    }

    /// <summary>
    /// 根据id停止播放
    /// </summary>
    /// <param name="id"></param>
    protected void StopSource(int id)
    {
        // Looks up the ID with a linear scan in GetInfoFromID; an unknown ID does nothing.
        AudioInfo_EX tmpInfo = audioInfoDict.GetInfoFromID(id);
        if (tmpInfo != null)
        {
            if (tmpInfo.currAudioSource != null)
            {
                tmpInfo.currAudioSource.Stop();
            }
        }
    }

    protected AudioSource CreateNewAudioSourceWithGameObject(string name = "")
    {
        GameObject tmpGo = new GameObject("[EffectSource]-SoundID : " + name);
        AudioSource tmpSource = tmpGo.AddComponent<AudioSource>();
        tmpGo.transform.SetParent(this.transform);
        return tmpSource;
    }

    // 监听CallBack
    protected IEnumerator ListenCallBack(AudioSource source, AudioCallBack callBack, int audioID)
    {
        // onStart fires first. onUpdate then runs about once a frame with progress time / length
        // and elapsed seconds, e.g. 1.5 s into a 3 s clip gives 0.5 and 1.5.
        if (source != null && callBack != null)
        {
            if (callBack.onStart != null)
            {
                callBack.onStart(audioID);
            }
            while (source.isPlaying)
            {
                if (callBack.onUpdate != null)
                    callBack.onUpdate(audioID, source.time / source.clip.length, source.time);

                yield return new WaitForSeconds(Time.deltaTime);
            }
            // onCompelte fires once isPlaying turns false, which happens when the clip ends, when
            // it is stopped and when it is paused.
            if (callBack.onCompelte != null)
            {
                callBack.onCompelte(audioID);
            }
        }
    }
}
