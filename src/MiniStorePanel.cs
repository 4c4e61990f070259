/*
 * Shows a small purchase pop-up that opens the in-app purchase service on Start and wires its five
 * buttons. OnInit receives a callback and an optional offer type; after a short delay, the type
 * picks the sprite and price shown on the change button and the purchase that button makes. The
 * other buttons buy the full version, run the free callback, jump to the full store panel or just
 * close. Any successful purchase also closes the panel. Opening scales the inner panel up with a
 * small overshoot, and closing shrinks it, fades it and destroys the object.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class MiniStorePanel : PanelBase
{
    /// <summary>
    /// Sprites for offer types 0 to 2, replaced at runtime by preloaded sprites with the same
    /// names.
    /// </summary>
    public Sprite[] texs;
    public GameObject[] price;

    private Transform _panel;
    private Transform panel
    {
        get
        {
            if (_panel == null)
            {
                _panel = GetUIBehaivorByName("MiniStoreBG").transform;
            }
            return _panel;
        }
    }

    private UnityAction getitAction;
    /// <summary>
    /// Stays 0 when OnInit gets no second parameter, so the tools offer is the default.
    /// </summary>
    private int type;

    // Use this for initialization
    void Start()
    {
        IapManager.OpenIap();
        InitBtn();
    }

    private void InitBtn()
    {
        GetUIBehaivorByName("MiniFullBtn").AddButtonListener(MiniFullBtn);
        GetUIBehaivorByName("MiniChangeBtn").AddButtonListener(MiniChangeBtn);
        GetUIBehaivorByName("MiniGoStoreBtn").AddButtonListener(MiniGoStoreBtn);
        GetUIBehaivorByName("GetItForFreeBtn").AddButtonListener(GetItForFreeBtn);
        GetUIBehaivorByName("MiniCloseBtn").AddButtonListener(MiniCloseBtn);
    }

    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        // The first parameter is the free-path callback; as yields null for any other type, and
        // GetItForFreeBtn then only closes.
        getitAction = initParams[0] as UnityAction;

        if (initParams.Length > 1)
        {
            // The second parameter must be a boxed int or this cast throws.
            type = (int)initParams[1];
            StartCoroutine(InitChangeBtn());
        }
        Debug.Log("type : -------------> " + type);
    }

    private IEnumerator InitChangeBtn()
    {
        // Waits 0.1s before touching the sprites and the button.
        yield return new WaitForSeconds(0.1f);
        if (texs.Length > 0)
            texs[0] = PreloadingData.GetPreLoadingData_Sprite(texs[0].name);
        if (texs.Length > 1)
            texs[1] = PreloadingData.GetPreLoadingData_Sprite(texs[1].name);
        if (texs.Length > 2)
            texs[2] = PreloadingData.GetPreLoadingData_Sprite(texs[2].name);


        Transform changebtn = GetUIBehaivorByName("MiniChangeBtn").transform;
        // Types 3 and above leave the button's sprite and price as they are.
        if (type < 3)
        {
            Debug.Log("changebtn!!!!!!!!===" + texs[type].name);
            changebtn.GetComponent<Image>().sprite = texs[type];
            if (type < price.Length)
            {
                price[type].SetActive(true);
            }

        }
        yield return 0;
    }

    private void MiniStoreCloseBtn()
    {
        IapManager.CloseIap();
        Close();
    }

    private void MiniFullBtn()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1f, null));
        IapManager.PurchaseFullVersion(OnPurchaseSuccess);
    }

    private void MiniChangeBtn()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1f, null));
        // Types 0, 1 and 2 map to tools, levels and character pack; any other type only plays the
        // click sound.
        if (type == 0)
        {
            IapManager.PurchaseAllTools(OnPurchaseSuccess);
        }
        else if (type == 1)
        {
            IapManager.PurchaseAllLevels(OnPurchaseSuccess);
        }
        else if (type == 2)
        {
            IapManager.PurchaseCharacterPack(OnPurchaseSuccess);
        }
    }

    private void MiniGoStoreBtn()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1f, null));
        Close();
        // Closes this pop-up first, then opens the full store on the tips layer.
        OpenPanel<StorePanel>("StorePanel", PanelLayer.Tips);

    }

    private void MiniCloseBtn()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1f, null));
        Close();
    }

    void GetItForFreeBtn()
    {
        SendMsg(new PlayAudioMsg("BtnSound", AudioPlayTag.None, false, 1f, null));
        if (getitAction != null)
        {
            getitAction();
        }
        Close();
    }

    void OnPurchaseSuccess()
    {
        Close();
    }

    protected override void OnShowed()
    {
        StartCoroutine(_Show());
    }

    protected override void OnClosed()
    {
        StartCoroutine(_Close());
    }

    private IEnumerator _Show()
    {
        Vector3 scale = transform.localScale;
        // The inner panel starts at zero scale and grows toward the root's own scale, read on the
        // line above.
        panel.localScale = new Vector3(0, 0, 1);
        SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.None, false, 1f, null));
        yield return GetComponent<Image>().DOFade(0.6f, 0.6f).WaitForCompletion();
        // Overshoots by 0.1 on x and y, then settles back in 0.2s.
        yield return panel.DOScale(scale + new Vector3(0.1f, 0.1f, 0), 0.4f).WaitForCompletion();
        yield return panel.DOScale(scale, 0.2f).WaitForCompletion();
    }

    private IEnumerator _Close()
    {
        SendMsg(new PlayAudioMsg("Closebtn", AudioPlayTag.None, false, 1f, null));
        yield return panel.DOScale(new Vector3(1.1f, 1.1f), 0.2f).WaitForCompletion();
        yield return panel.DOScale(new Vector3(0, 0), 0.3f).WaitForCompletion();
        // The backdrop fades only after the panel has shrunk, and the object is destroyed at the
        // end.
        yield return GetComponent<Image>().DOFade(0, 0.3f).WaitForCompletion();
        Destroy(gameObject);
    }
}
