/*
 * Home screen panel. Start looks up the buttons and title, wires their listeners, collapses them
 * to zero scale, registers for MSG_UI_AG_SHOW_COMPLETE and restores the mute setting from
 * GlobalData. When that message arrives, PanelBegin pops in the Facebook, music, shop, privacy and
 * start buttons 0.2 s apart, each with a decaying bounce, and then the title with its optional
 * one-shot audio. The start button plays sounds and particles and loads the opening scene; the
 * others play a click sound and then open a panel, toggle mute or open a URL.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using DG.Tweening;

public class HomePanel : PanelBase {
    /// <summary>
    /// privacy policy URL
    /// </summary>
    public string PrvacyPolicyURL;
    /// <summary>
    /// facebook URL
    /// </summary>
    public string FaceBookURL;

    /// <summary>
    /// title Audio音频名 (只有一次的音频)
    /// </summary>
    public string titleAudioName;

    /// <summary>
    /// Particle effect played when Start is tapped and stopped after the scene load is requested.
    /// </summary>
    public Particle2DUGUI ps;
    #region 组件
    /// <summary>
    /// 开始按钮
    /// </summary>
    private Transform StartBtn;
    /// <summary>
    /// 商店按钮
    /// </summary>
    private Transform ShopBtn;
    /// <summary>
    /// 静音按钮
    /// </summary>
    private Transform MusicTog;
    /// <summary>
    /// 隐私按钮
    /// </summary>
    private Transform PrvacyPolicyBtn;
    /// <summary>
    /// Facebook按钮
    /// </summary>
    private Transform FaceBookBtn;
    /// <summary>
    /// 标题图片
    /// </summary>
    private Transform title;
    #endregion

    /// <summary>
    /// Only MSG_UI_AG_SHOW_COMPLETE, sent by the home scene's start animation (HomeStartAction),
    /// starts the intro, so buttons stay invisible until the scene starts.
    /// </summary>
    public override void ProcessEvent(MsgBase tmpMsg)
    {
        base.ProcessEvent(tmpMsg);

        switch (tmpMsg.msgID)
        {
            case MessageDefine.MSG_UI_AG_SHOW_COMPLETE:
                StartCoroutine(PanelBegin());
                break;
            default:
                break;
        }
    }

    void Start () 
    {
        GlobalData.SetInt("ShowRateUs", 1);

        /*--------------查找组件---------------*/
        //startGame
        StartBtn = GetUIBehaivorByName("StartBtn").transform;
        //ShopBtn
        ShopBtn = GetUIBehaivorByName("ShopBtn").transform;
        //Music
        MusicTog = GetUIBehaivorByName("MuiscTog").transform;
        //FaceBookBtn
        FaceBookBtn = GetUIBehaivorByName("FaceBookBtn").transform;
        //PrvacyPolicyBtn
        PrvacyPolicyBtn = GetUIBehaivorByName("PrvacyPolicyBtn").transform;
        //title
        title = GetUIBehaivorByName("TitleIma").transform;

        /*--------------添加事件----------------*/
        //FaceBookBtn
        GetUIBehaivorByName("FaceBookBtn").AddButtonListener(OnFacebookBtnClick);
        //Music
        GetUIBehaivorByName("MuiscTog").AddToggleListener(OnMuiscTogClick);
        //ShopBtn
        GetUIBehaivorByName("ShopBtn").AddButtonListener(OnShopBtnClick);
        //startGame
        GetUIBehaivorByName("StartBtn").AddButtonListener(OnStartBtnClick);
        //PrvacyPolicyBtn
        GetUIBehaivorByName("PrvacyPolicyBtn").AddButtonListener(PrvacyPolicyOpenURL);

        /*------------------统一初始化按钮大小----------*/
        StartBtn.localScale = new Vector3(0, 0, 1);
        // Like StartBtn above, x and y are zeroed and z is kept at 1, so each element stays hidden
        // until BtnShow scales it back.
        ShopBtn.localScale = new Vector3(0, 0, 1);
        MusicTog.localScale = new Vector3(0, 0, 1);
        FaceBookBtn.localScale = new Vector3(0, 0, 1);
        PrvacyPolicyBtn.localScale = new Vector3(0, 0, 1);
        title.localScale = new Vector3(0, 0, 1);

        msgIDs = new ushort[] { MessageDefine.MSG_UI_AG_SHOW_COMPLETE };
        RegistSelf(this, msgIDs);

        //默认静音处理
        if(GlobalData.GetInt("AudioInit") == 0)
        {
            // Runs only while AudioInit is 0. Sound is switched on and AudioInit is set, so later
            // starts skip this block and keep the player's choice.
            GlobalData.SetInt("AudioOpen", 1);
            GlobalData.SetInt("AudioInit", 1);
            SendMsg(new SetMuteMsg(false));
        }

        //初始静音静音按钮处理
        if(GlobalData.GetInt("AudioOpen") == 0)
        {
            // A stored AudioOpen of 0 means muted, which the toggle shows as on, matching
            // OnMuiscTogClick.
            GetUIBehaivorByName("MuiscTog").SetToggleIsOn(true);
        }
    }
    /// <summary>
    /// 总执行协程
    /// </summary>
    private IEnumerator PanelBegin()
    {
        // Timeline: the Facebook button starts at 0.4 s, then music, shop, privacy and start
        // follow every 0.2 s, and the title comes at 1.4 s. Each BtnShow runs as its own
        // coroutine, so the bounces overlap.
        yield return new WaitForSeconds(0.4f);
        //Facebook
        StartCoroutine(BtnShow(FaceBookBtn, () => { }));
        yield return new WaitForSeconds(0.2f);

        //静音
        StartCoroutine(BtnShow(MusicTog, () => { }));
        yield return new WaitForSeconds(0.2f);

        //商店
        StartCoroutine(BtnShow(ShopBtn, () => { }));
        yield return new WaitForSeconds(0.2f);

        //隐私
        StartCoroutine(BtnShow(PrvacyPolicyBtn, () => { }));
         yield return new WaitForSeconds(0.2f);

        //开始遊戲
        StartCoroutine(BtnShow(StartBtn, () =>
        {
            // Runs when StartBtn's BtnShow ends. It starts at 1.2 s and takes 0.9 s of tweens plus
            // a 0.3 s pause, so these effects switch on at about 2.4 s.
            PrvacyPolicyBtn.GetComponent<BreathingScale>().enabled = true;
            StartBtn.GetComponent<LoopSnake>().enabled = true;
            StartBtn.GetComponent<BreathingScale>().enabled = true;
        }));
        yield return new WaitForSeconds(0.2f);

        //title
        if (!string.IsNullOrEmpty(titleAudioName))
        {
            // Sent just before the title pops in, and skipped when titleAudioName is null or
            // empty.
            SendMsg(new PlayAudioMsg(titleAudioName));
        }
        StartCoroutine(BtnShow(title, () => { }));
    }

    /// <summary>
    /// 按钮显示
    /// </summary>
    /// <param name="btn">按钮</param>
    /// <param name="onCompleteCallback">回调</param>
    /// <returns></returns>
    private IEnumerator BtnShow(Transform btn,UnityAction onCompleteCallback = null)
    {
        // Every element plays the Pop sound as its bounce begins.
        this.SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.None));
        // Overshoots to 1.2, 0.8, 1.15, 0.85 and 1.05 and settles at 1, each step awaited before
        // the next, for 0.9 s of tweens in all.
        yield return btn.DOScale(new Vector3(1.2f, 1.2f, 1), 0.2f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(1.15f, 1.15f, 1), 0.15f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(0.85f, 0.85f, 1), 0.15f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(1.05f, 1.05f, 1), 0.1f).WaitForCompletion();
        yield return btn.DOScale(new Vector3(1, 1, 1), 0.1f).WaitForCompletion();
        yield return new WaitForSeconds(0.3f);
        // Fires 0.3 s after the bounce settles, which is 1.2 s after BtnShow began.
        if (onCompleteCallback != null)
            onCompleteCallback();
    }

    /// <summary>
    /// 打开隐私政策
    /// </summary>
    private void PrvacyPolicyOpenURL()
    {
        // The click sound is sent in LateOpenURL.
        StartCoroutine(LateOpenURL(PrvacyPolicyURL));
    }

    /// <summary>
    /// 打开隐私政策URL
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private IEnumerator LateOpenURL(string url)
    {
        this.SendMsg(new PlayAudioMsg("BtnSound"));
        // The URL opens 0.4 s after the click sound is sent.
        yield return new WaitForSeconds(0.4f);
        Application.OpenURL(url);
    }

    #region 监听事件
    /// <summary>
    /// 开始按钮点击 
    /// </summary>
    /// <param name="src"></param>
    public void OnStartBtnClick(MonoBehaviour src)
    {
        //禁用射线碰撞
        GetUIBehaivorByName("StartBtn").SetImageRaycastTarget(false);
        // The start button's own raycast target was switched off just before this, so further taps
        // can't start a second load; StartBtnAction also disables its children's raycast targets.
        StartCoroutine(StartBtnAction());
      
    }
    private IEnumerator StartBtnAction()
    {
        SendMsg(new PlayAudioMsg("2. Lets play"));
        SendMsg(new PlayAudioMsg("shine"));
        StartBtn.GetComponent<UIBehaivour>().SetChildImageRaycstTarget(false);
        ps.Play();
        // Sounds and particles run for 1 s before the opening scene load is requested through the
        // LoadingPanel; the particles are stopped after that call.
        yield return new WaitForSeconds(1);
        LoadScene.LoadSceneStart("OpeningScene_Weldezo4004", "LoadingPanel");
        ps.Stop(false);
    }
    /// <summary>
    /// Facebook 按钮 点击
    /// </summary>
    /// <param name="src"></param>
    private void OnFacebookBtnClick(MonoBehaviour src)
    {
        SendMsg(new PlayAudioMsg("BtnSound"));
        // Despite the Facebook name, this opens the RateUsPanel_Why RatePanel on the Tips layer.
        OpenPanel<RatePanel>("RateUsPanel_Why", PanelLayer.Tips);
    }
    /// <summary>
    /// 静音按钮 回调
    /// </summary>
    /// <param name="b"></param>
    /// <param name="src"></param>
    private void OnMuiscTogClick(bool b, MonoBehaviour src)
    {
        this.SendMsg(new PlayAudioMsg("BtnSound"));
        // b being true means muted, so AudioOpen is stored as 0 and a mute message is sent; false
        // stores 1 and unmutes, matching the check in Start.
        if(b)
        {
            GlobalData.SetInt("AudioOpen", 0);
            SendMsg(new SetMuteMsg(true));
        }
        else
        {
            GlobalData.SetInt("AudioOpen", 1);
            SendMsg(new SetMuteMsg(false));
        }
    }
    /// <summary>
    /// 商店按钮 点击
    /// </summary>
    /// <param name="src"></param>
    private void OnShopBtnClick(MonoBehaviour src)
    {
        SendMsg(new PlayAudioMsg("BtnSound"));
        // Opens the StorePanel on the Tips layer after the click sound.
        OpenPanel<StorePanel>("StorePanel",PanelLayer.Tips);
    }
    #endregion

}
