/*
 * Shows a store panel that fades in its backdrop and pops up its inner frame, hooks six store
 * buttons to IapManager, and greys out each product already marked as unlocked in the lock-state
 * bitmask from LockManager. Start registers for message 3138, opens the IAP layer and sets up the
 * buttons. Both message 3138 and the restore callback re-run CheckBtnState. The purchase callback
 * and the close button both call Close. OnClosed then shuts IAP, plays the shrink animation, sends
 * message 24003, destroys the object and invokes the onClose callback that OnInit may have stored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class StorePanel : PanelBase {
    private bool debugMode = false;

    private Transform _panel;
    /// <summary>
    /// Looks up the StorePanelBG child on first use and caches its transform. The scale animations
    /// act on this child, while the fades act on the Image attached to this panel's own object.
    /// </summary>
    private Transform panel {
        get {
            if (_panel == null) {
                _panel = GetUIBehaivorByName("StorePanelBG").transform;
            }
            return _panel;
        }
    }

    /// <summary>
    /// Bitmask read by CheckBtnState: bit 1 is AllLevels, 2 is CharacterPack, 4 is AllTools and 8
    /// is NoAds.
    /// </summary>
    int storeState;

    UnityAction onShow;
    UnityAction onClose;

    UIBehaivour AllLevelsBtn;
    UIBehaivour CharacterPackBtn;
    UIBehaivour FullVersionBtn;
    UIBehaivour AllToolsBtn;
    UIBehaivour NoAdsBtn;
    UIBehaivour ReStoreBtn;

    /// <summary>
    /// 当前选中商品的Id
    /// </summary>
    string productId;

    /// <summary>
    /// When another sender posts message 3138, the buttons are refreshed from the current lock
    /// state.
    /// </summary>
    public override void ProcessEvent(MsgBase tmpMsg) {
        base.ProcessEvent(tmpMsg);

        switch (tmpMsg.msgID) {
            case 3138:
                CheckBtnState();
                break;
        }
    }

    protected void Start() {
        msgIDs = new ushort[] {
            3138
        };

        RegistSelf(this, msgIDs);

        IapManager.OpenIap();

        InitBtn();
    }

    /// <summary>
    /// Parameter 0 becomes onShow and parameter 1 becomes onClose. A missing parameter, or one that
    /// is not a UnityAction, leaves that callback null because the cast uses "as".
    /// </summary>
    protected override void OnInit(params object[] initParams) {
        base.OnInit(initParams);

        if (initParams.Length >= 1) {
            onShow = initParams[0] as UnityAction;
        }
        if (initParams.Length >= 2) {
            onClose = initParams[1] as UnityAction;
        }
    }

    protected override void OnShowed() {
        StartCoroutine(_Show());
    }

    IEnumerator _Show() {
        // The designed scale is saved before it is set to zero, so the pop can overshoot it and
        // then settle back on it.
        Vector3 scale = panel.transform.localScale;
        panel.localScale = new Vector3(0, 0, 1.0f);

        //背景图缓慢变黑
        yield return GetComponent<Image>().DOFade(0.6f, 0.6f).WaitForCompletion();
        //气泡破裂声
        SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.None, false, 1f, null));

        //面板缓慢放大
        yield return panel.DOScale(scale + new Vector3(0.1f, 0.1f, 0), 0.4f).WaitForCompletion();
        // Example: a design scale of (1,1,1) grows to (1.1,1.1,1) in 0.4s and returns in 0.2s.
        // onShow runs only after the 0.6s fade and both scale steps have finished.
        yield return panel.DOScale(scale, 0.2f).WaitForCompletion();

        if (onShow != null) {
            onShow();
        }
    }

    /// <summary>
    /// The IAP layer is closed as soon as closing starts, before the animation runs.
    /// </summary>
    protected override void OnClosed() {
        IapManager.CloseIap();

        StartCoroutine(_Close());
    }

    IEnumerator _Close() {
        //按钮音效
        SendMsg(new PlayAudioMsg("Closebtn", AudioPlayTag.None, false, 1f, null));
        //面板突然放大   
        Vector3 scale = panel.transform.localScale;
        // new Vector3(0.1f, 0.1f) has z = 0, so this step leaves z unchanged. The next step,
        // scaling to (0,0), also sets z to 0.
        yield return panel.DOScale(scale + new Vector3(0.1f, 0.1f), 0.2f).WaitForCompletion();
        //面板缓慢变小
        yield return panel.DOScale(new Vector3(0, 0), 0.3f).WaitForCompletion();

        //背景图渐渐透明
        yield return GetComponent<Image>().DOFade(0f, 0.2f).WaitForCompletion();

        //通知菜单界面按钮变回来
        SendMsg(new MsgBase(24003));
        // Destroy takes effect at the end of the frame, so the code after it still runs and
        // onClose is called after message 24003 is sent.
        Destroy(gameObject);

        if (onClose != null) {
            onClose();
        }
    }

    /// <summary>
    /// 初始化按钮
    /// </summary>
    void InitBtn() {
        //AllLevelsBtn
        AllLevelsBtn = GetUIBehaivorByName("AllLevelsBtn");
        AllLevelsBtn.AddButtonListener(OnAllLevelsBtnClick);

        //CharacterPackBtn
        CharacterPackBtn = GetUIBehaivorByName("CharacterPackBtn");
        CharacterPackBtn.AddButtonListener(OnCharacterPackBtnClick);

        //FullVersionBtn
        FullVersionBtn = GetUIBehaivorByName("FullVersionBtn");
        FullVersionBtn.AddButtonListener(OnFullVersionBtnClick);

        //AllToolsBtn
        AllToolsBtn = GetUIBehaivorByName("AllToolsBtn");
        AllToolsBtn.AddButtonListener(OnAllToolsBtnClick);

        //NoAdsBtn
        NoAdsBtn = GetUIBehaivorByName("NoAdsBtn");
        NoAdsBtn.AddButtonListener(OnNoAdsBtnClick);

        //ReStoreBtn
        ReStoreBtn = GetUIBehaivorByName("ReStoreBtn");
        ReStoreBtn.AddButtonListener(OnReStoreBtnClick);

        //关闭按钮
        GetUIBehaivorByName("StoreCloseBtn").AddButtonListener(StoreCloseBtn);

        // When debugMode is on, the Full state is written to LockManager before CheckBtnState
        // reads it back.
        if (debugMode) {
            //方便测试使用
            LockManager.SaveLockState(StorePanelState.Full);
        }

        CheckBtnState();
    }

    /// <summary>
    /// Every call first makes the five product buttons interactable with a white PBG. It then
    /// disables and tints grey (170/255 ≈ 0.67) each button whose bit is set, so the result depends
    /// only on the current state. ReStoreBtn is never changed here.
    /// </summary>
    void CheckBtnState() {
        storeState = LockManager.GetLockState();
        //默认功能按钮为激活状态
        FullVersionBtn.SetButtonInteractable(true);
        FullVersionBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(1, 1, 1f);

        AllToolsBtn.SetButtonInteractable(true);
        AllToolsBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(1, 1, 1f);

        NoAdsBtn.SetButtonInteractable(true);
        NoAdsBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(1, 1, 1f);

        CharacterPackBtn.SetButtonInteractable(true);
        CharacterPackBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(1, 1, 1f);

        AllLevelsBtn.SetButtonInteractable(true);
        AllLevelsBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(1, 1, 1f);

        if ((storeState & 1) != 0) {
            //将AllLevelsBtn置为禁用状态
            if (AllLevelsBtn != null) {
                AllLevelsBtn.SetButtonInteractable(false);
                AllLevelsBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(170f / 255f, 170f / 255f, 170f / 255f);
            }
        }
        if ((storeState & 8) != 0) {
            //将NoAdsBtn置为禁用状态
            if (NoAdsBtn != null) {
                NoAdsBtn.SetButtonInteractable(false);
                NoAdsBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(170f / 255f, 170f / 255f, 170f / 255f);
            }
        }
        if ((storeState & 2) != 0) {
            //将CharacterPackBtn置为禁用状态
            if (CharacterPackBtn != null) {
                CharacterPackBtn.SetButtonInteractable(false);
                CharacterPackBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(170f / 255f, 170f / 255f, 170f / 255f);
            }
        }
        if ((storeState & 4) != 0) {
            //将AllToolsBtn置为禁用状态
            if (AllToolsBtn != null) {
                AllToolsBtn.SetButtonInteractable(false);
                AllToolsBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(170f / 255f, 170f / 255f, 170f / 255f);
            }
        }
        // FullVersion is disabled only when the state is exactly 13 (1+4+8). For example, 15,
        // which also has the CharacterPack bit set, leaves it enabled.
        if (storeState == 13) {
            //将FullVersionBtn置为禁用状态
            if (FullVersionBtn != null) {
                FullVersionBtn.SetButtonInteractable(false);
                FullVersionBtn.transform.Find("PBG").GetComponent<Image>().color = new Color(170f / 255f, 170f / 255f, 170f / 255f);
            }
        }
    }

    #region 相应按钮的点击事件
    /// <summary>
    /// Each purchase button plays the click sound and passes OnPurchase as the callback, and
    /// OnPurchase closes the panel.
    /// </summary>
    void OnAllLevelsBtnClick() {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        IapManager.PurchaseAllLevels(OnPurchase);
    }
    void OnCharacterPackBtnClick() {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        IapManager.PurchaseCharacterPack(OnPurchase);
    }
    void OnFullVersionBtnClick() {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        IapManager.PurchaseFullVersion(OnPurchase);
    }
    void OnAllToolsBtnClick() {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        IapManager.PurchaseAllTools(OnPurchase);
    }
    void OnNoAdsBtnClick() {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        IapManager.PurchaseNoAds(OnPurchase);
    }
    void OnReStoreBtnClick() {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.Once, false, 1f, null));
        // Restore passes CheckBtnState as its callback instead, so the panel stays open and its
        // buttons are refreshed.
        IapManager.PurchaseReStore(CheckBtnState);
    }
    void OnPurchase() {
        Close();
    }
    void StoreCloseBtn() {
        Close();
    }
    #endregion
}
