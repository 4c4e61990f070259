/*
 * Singleton audio manager assigned in Awake. SendMsg handles messages addressed to
 * ManagerID.AudioManager itself and forwards all others to MsgCenter.Instance. Instance stays null
 * until Awake runs.
 */
using UnityEngine;

public class AudiosManager : ManagerBase
{
    static AudiosManager instance;

    AudioPlayer audioPlayer;

    public AudiosManager()
    {
    }

    public static AudiosManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        instance = this;
    }

    public void SendMsg(MsgBase msg)
    {
        if (msg.GetManager() == ManagerID.AudioManager)
        {
            ProcessEvent(msg);
        }
        else
        {
            MsgCenter.Instance.SendToMsg(msg);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
