/*
 * Lock that opens either when its StorePanelState bit is saved in LockManager, or for 24 hours
 * after a rewarded ad, with the time stamped in PlayerPrefs under lockID. SetUnLock, passed to the
 * store panel, plays the ad if the lock is still closed. The reward handler unlocks, stamps the
 * time and restores the mute state read before the ad. Unlocking plays a particle, a sound and a
 * shrink-and-fade before Lock destroys the object.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class VideoLock : Lock {

    protected StorePanelState LockType;
    protected GameObject ps;
    protected Image item;

    /// <summary>
    /// Holds the mute flag read before the ad, not a volume.
    /// </summary>
    protected bool tmpVol;

    /// <summary>
    /// 播放摄影录像
    /// </summary>
    protected virtual void PlayVideo()
    {
        PluginManager.Instance.ShowRewardAdOrShowCrossIfRewardNotReady(delegate (string name, int count, bool isSkip)
        {
            if (!isSkip)
            {
                GetMuteMsg getMuteMsg = new GetMuteMsg();
                
                SendMsg(getMuteMsg);

                tmpVol = getMuteMsg.isMute;

                //加载广告时静音
                SendMsg(new SetMuteMsg(true));

                //注册监听事件
                PluginManager.Instance.OnAdsRewardHandler += OnAdsRewardHandler;
                PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemovedHandler;
            }
        });
    }
    
    // Use this for initialization
    protected new void Start ()
    {
        // Loaded once here and instantiated under this object in UnLockAction.
        ps = Resources.Load("Particle/IconParticle") as GameObject;

        var tmpTransform = transform.Find("Item");
        if (tmpTransform != null)
        {
            item = transform.Find("Item").GetComponent<Image>();
        }

        base.Start();
        if (CheckLock())
        {
            // Already unlocked: onUnlock runs so listeners update, and the object is removed.
            onUnlock.Invoke();
            Destroy(this.gameObject);
        }
        else
        {
            StartCoroutine(StartAction());
        }
    }

    IEnumerator StartAction()
    {
        yield return 0;
    }

    /// <summary>
    /// 是否仍在解锁时间内
    /// </summary>
    /// <returns> true：距上次解锁不足24小时</returns>
    public bool CheckLockTimeLimit()
    {
        if (PlayerPrefs.HasKey(lockID))
        {
            var lockTime = Int64.Parse(PlayerPrefs.GetString(lockID));
            // Ticks are 100 ns, so the difference times 1e-7 is seconds, and dividing by 3600
            // gives hours. A stamp 12 hours old gives 432,000,000,000 ticks, which is 43,200 s or
            // 12 h, so this returns true. A stored value that is not an integer makes Int64.Parse
            // throw.
            if (((DateTime.Now.Ticks - lockTime) * 0.0000001f / (60 * 60))   < 24f)
            {
                return true;
            }
            
        }
        return false;
    }

    /// <summary>
    /// 保存此次解锁时间
    /// </summary>
    protected void SaveLock()
    {
        PlayerPrefs.SetString(lockID, DateTime.Now.Ticks.ToString());
        PlayerPrefs.Save();
    }

    public override void SetUnLock()
    {
        base.SetUnLock();
        // Runs the ad only when neither the bit nor a time window already unlocks the lock.
        if(!CheckLock())
        {
            MiniGetItForFreeCliclk();
        }
    }

    public void MiniGetItForFreeCliclk()
    {
        PlayVideo();
    }

    protected override IEnumerator UnLockAction()
    {
        var oScale = transform.localScale;

        GameObject p = GameObject.Instantiate(ps) as GameObject;
        p.transform.SetParent(transform);
        var rt = p.GetComponent<RectTransform>();
        rt.localPosition = Vector3.zero;
        rt.anchoredPosition = Vector2.zero;
        rt.localScale = new Vector3(1, 1, 1);
        // Gives the particle half a second before playing; with item present, the whole sequence
        // takes about 2 s.
        yield return new WaitForSeconds(0.5f);

        var ptr = p.GetComponent<Particle2DUGUI>();

        ptr.Play();
        SendMsg(new PlayAudioMsg("KeyUnlock", AudioPlayTag.None, false, 1f, null));
        if (item != null)
        {
            yield return item.transform.DOScale(Vector3.zero, 0.5f).WaitForCompletion();
        }
        yield return transform.GetComponent<Image>().DOFade(0, 1f).WaitForCompletion();
    }

    protected override bool CheckLock()
    {
        // A purchased bit wins before the time window is consulted.
        if (LockManager.JudgeLockState(LockType))
        {
            return true;
        }
        if (CheckLockTimeLimit())
        {
            return true;
        }
        return false;
    }

    protected virtual void OnAdsRewardHandler(string itemName, int amount, bool isSkipped)
    {
        // Handlers are removed first so later ad events do not unlock again.
        RemoveAllVideoListeners();
        OnUnLock();
        SaveLock();

        SendMsg(new SetMuteMsg(tmpVol));

    }

    protected virtual void OnAdsRemovedHandler(AdType adType)
    {
        // Closing the reward ad removes the handlers and restores the mute state, but does not
        // unlock.
        if (adType == AdType.Reward)
        {
            RemoveAllVideoListeners();
            SendMsg(new SetMuteMsg(tmpVol));
        }
    }

    protected virtual void RemoveAllVideoListeners()
    {
        PluginManager.Instance.OnAdsRewardHandler -= OnAdsRewardHandler;
        PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
    }

}
