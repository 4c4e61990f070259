/// <summary>
/// Clips by number: the effects count up from PlaySoundEffect_001 in the order of
/// AudioPlayer.EffectClips and the music from PlayMiuse_001 in the order of BGMClips.
/// </summary>
public enum AudioNumber
{
    PlaySoundEffect_001 = 1,
    PlaySoundEffect_002 = 2,
    PlaySoundEffect_003 = 3,
    PlaySoundEffect_011 = 11,
    PlaySoundEffect_014 = 14,
    PlaySoundEffect_044 = 44,
    PlayMiuse_001 = 100,
}
