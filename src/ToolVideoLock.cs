/*
 * Tool lock that takes over a main tool button. While locked, the button's click opens the
 * MiniStorePanel, and once unlocked its original click event is put back. Unlocking comes from the
 * mask bit named by lockType, from CheckLock at Start, or from an interstitial reward ad, where
 * closing the ad unlocks the lock and records the time. Message 24004 calls the ShowLock hook,
 * which is empty here.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ToolVideoLock : VideoLock
{

    public UIBehaivour mainTool_Btn;
    private Vector3 oScale;
    private Transform LockItem;

    private bool notBtn = false;

    private UnityEngine.UI.Button.ButtonClickedEvent srcFunc;
    private bool adShow = false;

    public StorePanelState lockType = StorePanelState.Tool;

    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);
        ushort msgID = tmpMsg.msgID;
        // Lock messages are handled by the base call first; only 24004 is acted on here.
        if (msgID != 24004)
        {
        }
        else
        {
            ShowLock();
        }
    }

    protected new void Start ()
    {

        // The suffix must come before base.Start, so the time-window check there reads the
        // suffixed key.
        lockID += GlobalData.GetInt("CharacterIndex");
        LockType = lockType;

        base.Start();
        // Stored in msgIDs so LockBase.OnDestroy unregisters it.
        msgIDs = new ushort[] { 24004 };

        RegistSelf(this, msgIDs);
        
        if (CheckLock())
        {
            onUnlock.Invoke();
            // Destroy takes effect at the end of the frame, so the Item lookup below still runs.
            Destroy(this.gameObject);
        }
        else
        {
            //挂到主按钮上
            UnityEngine.UI.Button b = null;
            //事件转接到按钮的OnClick上
            if (mainTool_Btn != null)
            {
                b = mainTool_Btn.GetComponent<Button>();
                if (b == null)
                {
                    b = GetAndAddComponent<Button>();
                }
                // The old event object is kept whole and replaced by a new one, so the button's
                // existing listeners stop firing until RestoreMainButton assigns it back.
                srcFunc = b.onClick;
                b.onClick = new Button.ButtonClickedEvent();
                b.onClick.RemoveAllListeners();
                b.onClick.AddListener(this.ClickLock);
                onUnlock.AddListener(this.RestoreMainButton);
            }
            else
            {
                // Without a main button, the click comes from a Button obtained through
                // GetAndAddComponent.
                b = GetAndAddComponent<Button>();
                b.onClick.AddListener(this.ClickLock);
            }
        }


        LockItem = transform.Find("Item");
        // Item ignores raycasts so pointer hits reach the Image behind it; a missing Item child
        // throws here.
        LockItem.GetComponent<Image>().raycastTarget = false;
        oScale = LockItem.localScale;
    }

    private void ClickLock()
    {
        if (!isUnLock)
        {
            int stateType = 0;
            // Only a lock set to Level passes 1 to the panel; every other lockType passes 0.
            if (lockType == StorePanelState.Level)
                stateType = 1;

            //打开商店菜单
            PanelBase.OpenPanel<MiniStorePanel>("MiniStorePanel", PanelLayer.Tips, 0f, new UnityAction(this.SetUnLock), stateType);
        }
    }

    private void RestoreMainButton()
    {
        if (mainTool_Btn != null)
        {
            var b = mainTool_Btn.GetComponent<Button>();
            if (b != null)
            {
                mainTool_Btn.RemoveButtonListener(this.ClickLock);
                b = mainTool_Btn.GetComponent<Button>();
                // Puts back the original onClick once the lock has opened.
                b.onClick = this.srcFunc;
            }
        }

    }

    protected virtual void ShowLock()
	{
    }

    protected override void OnSetUnlockMsgCall(int state)
    {
        // Tested against the lockType field, so the inspector choice decides which bit opens this
        // lock.
        if ((state & (int) lockType) != 0)
        {
            Debug.Log("!!!!!!!!!!!!!Tool UnLock!!!!!!!!!!!!");
            onUnlock.Invoke();
            Destroy(this.gameObject);
        }
    }



    /// <summary>
    /// 播放摄影录像
    /// </summary>  
    protected override void PlayVideo()
    {
        PluginManager.Instance.ShowInterstitialRewardAd((value) =>
        {
            if (value == true)
            {

                GetMuteMsg getMuteMsg = new GetMuteMsg();

                SendMsg(getMuteMsg);

                // isMute is read back from the same message after sending it, and it is restored
                // when the ad ends or fails.
                tmpVol = getMuteMsg.isMute;
                SendMsg(new SetMuteMsg(true));

                // adShow records that the ad appeared, which later stops OnAdsFailedHandler from
                // showing the alert.
                PluginManager.Instance.OnAdsShowHandler += OnAdsShowHandler;
                PluginManager.Instance.OnAdsRewardHandler += OnAdsRewardHandler;
                PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemovedHandler;
                PluginManager.Instance.OnAdsFailedHandler += OnAdsFailedHandler;
            }
        });
    }

    /// <summary>
    /// 广告关闭回调
    /// </summary>
    protected override void OnAdsRemovedHandler(AdType adType)
    {
        if (adType == AdType.InterstitialRewardVideo)
        {
            RemoveAllVideoListeners();

            // Closing the interstitial counts as the reward: the lock opens and its time is saved
            // for CheckLockTimeLimit.
            OnUnLock();

            SaveLock();

            SendMsg(new SetMuteMsg(tmpVol));
            
        }
    }

    /// <summary>
    /// 广告加载错误回调
    /// </summary>
    protected void OnAdsFailedHandler(AdType adType)
    {
        if (adType == AdType.InterstitialRewardVideo && !adShow)
        {
            RemoveAllVideoListeners();
            PluginManager.Instance.internalSDk.popAlertDialog("Please connect to Internet and try again!");
            SendMsg(new SetMuteMsg(tmpVol));
        }
    }



    protected override void RemoveAllVideoListeners()
    {
        PluginManager.Instance.OnAdsRewardHandler -= OnAdsRewardHandler;
        PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemovedHandler;
        PluginManager.Instance.OnAdsFailedHandler -= OnAdsFailedHandler;
    }

    protected void OnAdsShowHandler(AdType adType)
    {
        this.adShow = true;
    }
}
