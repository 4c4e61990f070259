/*
 * Plays numbered clips when request messages arrive. Inspector clip arrays are mapped to
 * consecutive AudioNumber values: values at or above PlayMiuse_001 go to one shared background
 * source, and lower values are sound effects. Effects tagged Once each keep a dedicated source
 * keyed by number, which is reused and not restarted while it plays. Other effects borrow an idle
 * source from a growing pool of child objects. Start must run before messages arrive, because it
 * builds the dictionaries and registers with AudiosManager. The mute flag is read from GlobalData
 * and applied to each source as it starts playing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Per-number record for a Once effect: its dedicated source, its current clip and the play count
/// ID it was last given.
/// </summary>
public class AudioInfo
{
    public int AudioID;
    public AudioNumber number;
    public AudioClip clip;
    public AudioSource source;
}

public class AudioPlayer : AudioBase
{
    /// <summary>
    /// Shared by all AudioPlayer instances; it is incremented on each Once effect play and put into
    /// the child object's name.
    /// </summary>
    static int IDCount;
    bool _isMute;
    public bool isMute
    {
        get
        {
            return _isMute;
        }
        set
        {
            // Skipping unchanged values avoids walking every source. Pooled sources are not
            // touched here; they take the flag each time PlaySoundEffect reuses them.
            if (_isMute == value)
                return;
            _isMute = value;
            audioSource.mute = _isMute;
            foreach (var v in onceAudioDict)
            {
                v.Value.source.mute = _isMute;
            }
        }
    }
    public AudioNumber beginBGM = AudioNumber.PlayMiuse_001;
    public AudioClip[] linesClips;
    public AudioClip[] EffectClips;
    public AudioClip[] BGMClips;
    private AudioSource audioSource;

    /// <summary>
    /// Holds one entry per AudioNumber that has been played with the Once tag, created lazily in
    /// PlaySoundEffect.
    /// </summary>
    private Dictionary<AudioNumber, AudioInfo> onceAudioDict;
    private List<AudioSource> normalAudioSources;

    /// <summary>
    /// Filled by InitAudioClips: BGM numbers count up from PlayMiuse_001 and effect numbers count
    /// up from PlaySoundEffect_001.
    /// </summary>
    private Dictionary<AudioNumber, AudioClip> audioClipsDict;

    private Dictionary<string, AudioClip> linesClipsDict;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        switch (tmpMsg.msgID)
        {
            // This ID carries either a PlayAudioMsg or a PlayLinesMsg, so the type test picks the
            // path; a message of any other type is ignored.
            case (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO:
                PlayAudioMsg tmpMsgA = tmpMsg as PlayAudioMsg;
                if (tmpMsgA != null)
                    PlayAudio(tmpMsg);
                else
                {
                    PlayLinesMsg tmpMsgB = tmpMsg as PlayLinesMsg;
                    if (tmpMsgB != null)
                        PlayLines(tmpMsgB.linesName, tmpMsgB.breakBefore);
                }
                break;
            case (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO:
                StopAudio(tmpMsg);
                break;
            case (ushort)ManagerHandlerID.AudioPlayer_SETMUTE:
                SetMuteMsg tmpMsgMute = (SetMuteMsg)tmpMsg;
                this.isMute = tmpMsgMute.isMute;
                break;
            case (ushort)ManagerHandlerID.AudioPlayer_GETMUTE:
                GetMuteMsg tmpMsgGetMute = (GetMuteMsg)tmpMsg;
                tmpMsgGetMute.isMute = this.isMute;
                break;
        }
    }

    void Awake()
    {

    }

    void Start()
    {
        // The dictionaries and audioSource must exist before Init, because setting isMute there
        // touches audioSource and iterates onceAudioDict.
        this.audioSource = this.GetAndAddComponent<AudioSource>();
        this.linesClipsDict = new Dictionary<string, AudioClip>();
        this.audioClipsDict = new Dictionary<AudioNumber, AudioClip>();
        this.onceAudioDict = new Dictionary<AudioNumber, AudioInfo>();
        this.normalAudioSources = new List<AudioSource>();


        this.msgIDs = new ushort[]
        {
            (ushort)ManagerHandlerID.AudioPlayer_PLAYAUDIO,
            (ushort)ManagerHandlerID.AudioPlayer_STOPAUDIO,
            (ushort)ManagerHandlerID.AudioPlayer_GETEFFECT,
            (ushort)ManagerHandlerID.AudioPlayer_SETMUTE,
            (ushort)ManagerHandlerID.AudioPlayer_GETMUTE
        };

        RegistSelf(this, msgIDs);
        Init();
    }

    void Init()
    {
        // A stored AudioOpen of 0 means muted; any other value leaves sound on.
        this.isMute = GlobalData.GetInt("AudioOpen") == 0;

        InitAudioClips();

        StartCoroutine(LatePlayBGM());
    }

    IEnumerator LatePlayBGM()
    {
        // The starting BGM plays looped 3.5 seconds after Start, and only if beginBGM has a mapped
        // clip, since PlayBGM checks for one.
        yield return new WaitForSeconds(3.5f);

        PlayBGM(beginBGM, true);
    }

    void InitAudioClips()
    {
        if (BGMClips != null)
        {
            // Clips take consecutive enum values in array order. With three BGM clips they map to
            // PlayMiuse_001, PlayMiuse_001 + 1 and PlayMiuse_001 + 2. Dictionary.Add throws if a
            // number is already present.
            AudioNumber beginNumber = AudioNumber.PlayMiuse_001;
            for (int i = 0; i < BGMClips.Length; i++)
            {
                audioClipsDict.Add(beginNumber, BGMClips[i]);
                beginNumber += 1;
            }
        }

        if (EffectClips != null)
        {
            AudioNumber beginNumber = AudioNumber.PlaySoundEffect_001;
            for (int j = 0; j < EffectClips.Length; j++)
            {
                audioClipsDict.Add(beginNumber, EffectClips[j]);
                beginNumber += 1;
                // Effect numbers must stay below PlayMiuse_001. Once the count reaches it, only a
                // warning is logged, and later effects take numbers in the BGM range.
                if (beginNumber == AudioNumber.PlayMiuse_001)
                    Debug.LogWarning("SoundEffect OutSize!");
            }
        }

        if (linesClips != null)
        {
            for (int i = 0; i < linesClips.Length; i++)
            {
                // Lines are keyed by clip name, so two clips with the same name make Add throw.
                linesClipsDict.Add(linesClips[i].name, linesClips[i]);
            }
        }
    }

    void PlayAudio(MsgBase msg)
    {
        PlayAudioMsg tmpMsg = (PlayAudioMsg)msg;

        // Numbers with no mapped clip are ignored. The PlayMiuse_001 boundary decides between BGM
        // and effect.
        if (audioClipsDict.ContainsKey(tmpMsg.audioNumber))
        {
            if (tmpMsg.audioNumber >= AudioNumber.PlayMiuse_001)
            {
                PlayBGM(tmpMsg);
            }
            else
            {
                PlaySoundEffect(tmpMsg);
            }
        }
    }

    void PlayBGM(PlayAudioMsg msg)
    {
        PlayBGM(audioClipsDict[msg.audioNumber], msg.loop);
    }

    void PlayBGM(AudioNumber bgmNum, bool loop)
    {
        if (bgmNum >= AudioNumber.PlayMiuse_001 && audioClipsDict.ContainsKey(bgmNum))
        {
            PlayBGM(audioClipsDict[bgmNum], loop);
        }
    }

    /// <summary>
    /// A single background source is shared, so a new BGM request stops whatever was playing and
    /// replaces it.
    /// </summary>
    void PlayBGM(AudioClip clip, bool loop)
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        audioSource.clip = clip;
        audioSource.loop = loop;
        audioSource.mute = isMute;
        audioSource.Play();
    }

    void PlaySoundEffect(PlayAudioMsg msg)
    {
        if (msg.playTag == AudioPlayTag.Once)
        {
            // A Once effect that is already playing is not restarted; the request is dropped.
            if (onceAudioDict.ContainsKey(msg.audioNumber) && onceAudioDict[msg.audioNumber].source.isPlaying)
            {
                return;
            }

            if (!onceAudioDict.ContainsKey(msg.audioNumber))
            {
                onceAudioDict.Add(msg.audioNumber, null);
            }

            if (onceAudioDict[msg.audioNumber] == null)
            {
                onceAudioDict[msg.audioNumber] = new AudioInfo();
                onceAudioDict[msg.audioNumber].source = CreateNewAudioSourceWithGameObject(IDCount.ToString());
            }

            AudioInfo tmpInfo = onceAudioDict[msg.audioNumber];
            tmpInfo.clip = audioClipsDict[msg.audioNumber];
            tmpInfo.source.gameObject.name = "[EffectSource]-SoundID : " + IDCount + " " + msg.audioNumber.ToString();
            // The AudioID is the shared counter's value at this play, so each replay of the same
            // number gets a new ID.
            tmpInfo.AudioID = IDCount++;
            tmpInfo.number = msg.audioNumber;
            tmpInfo.source.clip = tmpInfo.clip;
            tmpInfo.source.mute = isMute;
            tmpInfo.source.loop = msg.loop;
            tmpInfo.source.volume = msg.volume;
            tmpInfo.source.Play();
        }
        else
        {
            // Non-Once effects go through the pool, and the message's loop and volume settings are
            // not applied to them.
            PlaySoundEffect(msg.audioNumber);
        }
    }
    void PlayLines(string lines, bool breakBefore = true)
    {

    }

    void PlaySoundEffect(AudioNumber num)
    {
        if (num < AudioNumber.PlayMiuse_001 && audioClipsDict.ContainsKey(num))
        {
            PlaySoundEffect(audioClipsDict[num]);
        }
    }

    void PlaySoundEffect(AudioClip clip)
    {
        AudioSource tmpSource = GetLeisureAudioSource();
        tmpSource.clip = clip;
        tmpSource.mute = isMute;
        tmpSource.Play();
    }

    AudioSource GetLeisureAudioSource()
    {
        // Returns the first idle pooled source. If all are busy, a new child source is created and
        // added; nothing here removes pooled sources.
        if (normalAudioSources.Count > 0)
        {
            for (int i = 0; i < normalAudioSources.Count; i++)
            {
                if (!normalAudioSources[i].isPlaying)
                {
                    return normalAudioSources[i];
                }
            }
        }
        AudioSource tmpAudio = CreateNewAudioSourceWithGameObject(string.Empty);
        normalAudioSources.Add(tmpAudio);
        return tmpAudio;
    }

    AudioSource CreateNewAudioSourceWithGameObject(string name = "")
    {
        GameObject tmpGo = new GameObject("[EffectSource]-SoundID : " + name);
        AudioSource tmpSource = tmpGo.AddComponent<AudioSource>();
        tmpGo.transform.SetParent(this.transform);
        return tmpSource;
    }

    /// <summary>
    /// Only Once effects can be stopped, and only while they are playing. BGM and pooled sources
    /// are left alone.
    /// </summary>
    void StopAudio(MsgBase msg)
    {
        StopAudioMsg tmpMsg = msg as StopAudioMsg;
        if (onceAudioDict.ContainsKey(tmpMsg.audioNumber) && onceAudioDict[tmpMsg.audioNumber].source.isPlaying)
        {
            onceAudioDict[tmpMsg.audioNumber].source.Stop();
        }
    }

    /// <summary>
    /// Returns null for numbers with no mapped clip.
    /// </summary>
    AudioClip GetClip(AudioNumber num)
    {
        if (audioClipsDict.ContainsKey(num))
        {
            return audioClipsDict[num];
        }
        return null;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
