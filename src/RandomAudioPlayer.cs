/*
 * Persistent single-instance effect player. When RandomPlayEffect is called, it plays a random
 * effect clip by name, with a chance set by randomPercent.
 */
using UnityEngine;

public class RandomAudioPlayer : AudioPlayer_EX
{
    static RandomAudioPlayer _instance;
    ushort[] randomAudioMsg;

    /// <summary>
    /// 点击后有几率产生音效
    /// </summary>
    [Range(0, 1)]
    public float randomPercent;

    void Awake()
    {
        // A second copy destroys its own object, so only the first instance survives scene loads.
        if (_instance != null)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        _instance = this;
    }

    new protected void Start()
    {
        // base.Start registers the standard IDs and builds the clip dictionary before the extra ID
        // is registered.
        base.Start();
        randomAudioMsg = new ushort[] { (ushort)ManagerHandlerID.Special_Random_Audio_Player };
        RegistSelf(this, randomAudioMsg);
    }

    public static void RandomPlayEffect_S()
    {
        _instance.RandomPlayEffect();
    }

    public void RandomPlayEffect()
    {
        if (!CommonFunction.RandomRangeJudge(new Range(0, 1f), randomPercent))
            return;

        // Each effect clip is equally likely. The message uses the Once tag, so a clip that is
        // already playing is not restarted.
        int tmpIndex = Random.Range(0, effectClips.Length);
        SendMsg(new PlayAudioMsg(effectClips[tmpIndex].name));
    }
}
