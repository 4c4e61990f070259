/*
 * Drives three audio players through messages sent on AudiosManager.Instance. AudioPlayer_EX finds
 * clips by name, AudioPlayer finds them by AudioNumber, and RandomAudioPlayer plays a random
 * effect by chance. The clips are silent, and their length in seconds sets their sample count at
 * 1000 Hz, so a source's time and playing state can be checked against the spans given to
 * Host.Run. Mute is expected to be saved in GlobalData under isMute, or read from AudioOpen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The audio players are scene components holding their clips, added here as a scene would.
/// </summary>
public class AudioTests : GameTest
{
    /// <summary>
    /// At 1000 samples per second, 1.5 s gives 1500 samples; the int cast drops any fraction of a
    /// sample.
    /// </summary>
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false); }

    static void Send(MsgBase msg) { AudiosManager.Instance.SendMsg(msg); }

    /// <summary>
    /// First throws if no child source holds the clip yet, so call this only after that clip has
    /// been played once.
    /// </summary>
    static AudioSource Source(Component player, string clip)
    {
        return player.GetComponentsInChildren<AudioSource>().First(s => s.clip != null && s.clip.name == clip);
    }

    static AudioPlayer_EX PlayerEX()
    {
        AudioPlayer_EX player = new GameObject("AudioPlayer_EX").AddComponent<AudioPlayer_EX>();
        player.effectClips = new[] { Clip("click", 1f) };
        player.bgmClips = new[] { Clip("bgm", 2f), Clip("bgm2", 2f) };
        player.autoPlayBGM = "bgm";
        // One frame lets the player start and create its sources before any message arrives.
        Host.Step();
        return player;
    }

    [Fact]
    public void SoundByNamePlaysOnceCallsBackAndStops()
    {
        AudioPlayer_EX player = PlayerEX();
        List<string> calls = new List<string>();
        AudioCallBack callBack = new AudioCallBack
        {
            onStart = id => calls.Add("start"),
            onUpdate = (id, part, time) => { if (!calls.Contains("update")) calls.Add("update"); },
            onCompelte = id => calls.Add("complete"),
        };

        Send(new PlayAudioMsg("click", callBack));
        AudioSource click = Source(player, "click");
        Host.Run(0.5f);
        // Playing the same clip again while it runs is expected to let it continue rather than
        // restart, so its time is still past 0.4 s.
        Send(new PlayAudioMsg("click"));
        Assert.True(click.isPlaying);
        Assert.True(click.time > 0.4f);
        Host.Run(0.6f);
        Assert.False(click.isPlaying);
        // The update callback records itself only once, however many frames report progress, so
        // the list holds exactly three entries.
        Assert.Equal(new[] { "start", "update", "complete" }, calls);

        Send(new PlayAudioMsg("click"));
        Assert.True(click.isPlaying);
        Send(new StopAudioMsg("click"));
        Assert.False(click.isPlaying);
        GetAudioClipMsg get = new GetAudioClipMsg("click");
        Send(get);
        Assert.Same(player.effectClips[0], get.clip);
    }

    [Fact]
    public void TheLevelStartPlaysTheSceneMusicAndMuteIsSavedUnderIsMute()
    {
        AudioPlayer_EX player = PlayerEX();
        AudioSource music = player.GetComponent<AudioSource>();

        // The two messages LvBase sends when its level starts.
        Send(new MsgBase((ushort)AudioEvent.AudioInit));
        Send(new MsgBase((ushort)AudioEvent.AudioStart));
        Assert.Equal("bgm", music.clip.name);
        Send(new PlayBGMMsg("bgm2"));
        // Three seconds outlast the 2 s clip, and bgm2 is still expected to be the clip and to be
        // playing.
        Host.Run(3f);
        Assert.Equal("bgm2", music.clip.name);
        Assert.True(music.isPlaying);

        Send(new SetMuteMsg(true));
        GetMuteMsg mute = new GetMuteMsg();
        Send(mute);
        Assert.True(mute.isMute && music.mute);
        Assert.Equal(1, GlobalData.GetInt("isMute"));
        // With the saved flag back at 0, a newly played effect is expected to be unmuted,
        // following the saved value at play time rather than the earlier SetMuteMsg.
        GlobalData.SetInt("isMute", 0);
        Send(new PlayAudioMsg("click"));
        Assert.False(Source(player, "click").mute);
    }

    [Fact]
    public void SoundByNumberPlaysEffectsOnceAndOneMusicTrackMutedByAudioOpen()
    {
        // AudioOpen set to 0 is expected to start this player muted, as the later checks on
        // music.mute and effect.mute show.
        GlobalData.SetInt("AudioOpen", 0);
        AudioPlayer player = new GameObject("AudioPlayer").AddComponent<AudioPlayer>();
        player.EffectClips = new[] { Clip("e1", 1f), Clip("e2", 1f) };
        player.BGMClips = new[] { Clip("m1", 2f), Clip("m2", 2f) };
        Host.Step();
        AudioSource music = player.GetComponent<AudioSource>();

        Host.Run(3.6f);
        Assert.Equal("m1", music.clip.name);
        Assert.True(music.isPlaying && music.loop && music.mute);
        // One past PlayMiuse_001 selects m2, the second music clip. The single-playing check below
        // expects the old track to stop.
        Send(new PlayAudioMsg(AudioNumber.PlayMiuse_001 + 1));
        Assert.Equal("m2", music.clip.name);
        Assert.Single(player.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);

        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002));
        AudioSource effect = Source(player, "e2");
        Host.Run(0.5f);
        Send(new PlayAudioMsg(AudioNumber.PlaySoundEffect_002));
        Assert.True(effect.time > 0.4f && effect.mute);
        Send(new StopAudioMsg(AudioNumber.PlaySoundEffect_002));
        Assert.False(effect.isPlaying);
        Send(new SetMuteMsg(false));
        Assert.False(music.mute);
    }

    [Fact]
    public void TheRandomClickSoundPlaysOneOfItsEffectsWithItsChance()
    {
        RandomAudioPlayer player = new GameObject("RandomAudioPlayer").AddComponent<RandomAudioPlayer>();
        player.effectClips = new[] { Clip("a", 1f), Clip("b", 1f) };
        GameObject copy = new GameObject("RandomAudioPlayer");
        copy.AddComponent<RandomAudioPlayer>();
        Host.Step();
        // A second object with the same name and component is expected to be destroyed, leaving
        // player as the only one.
        Assert.True(copy == null);

        // With randomPercent at its default, fifty calls are expected to play nothing. After it is
        // set to 1, the next call must play exactly one of the two clips.
        for (int i = 0; i < 50; i++) RandomAudioPlayer.RandomPlayEffect_S();
        Assert.DoesNotContain(player.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
        player.randomPercent = 1;
        RandomAudioPlayer.RandomPlayEffect_S();
        AudioSource played = Assert.Single(player.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);
        Assert.Contains(played.clip, player.effectClips);
    }
}
