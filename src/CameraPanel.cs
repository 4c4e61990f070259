/*
 * Shows a captured photo in a popup preview and lets the player save or dismiss it. OnInit stores
 * a close callback and a shot mode. OnShowed uses the mode either to slide in the shot button for
 * a manual shot (mode 0) or to start a timed capture (modes 1 and 2). Each capture renders the
 * canvas through a camera on this object, keeps the full frame in tex2d for saving, crops a sprite
 * around ShotImage into APhoto, and then runs the ShotBtnAction reveal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

/// <summary>
/// 相机控制组件
/// </summary>
public class CameraPanel : PanelBase
{
    private UIBehaivour _shotBtn;
    private UIBehaivour shotBtn {
        get {
            if (_shotBtn == null) {
                _shotBtn = GetUIBehaivorByName("ShotBtn");
            }
            return _shotBtn;
        }
    }

    private UIBehaivour _closeBtn;
    private UIBehaivour CloseBtn
    {
        get
        {
            if (_closeBtn == null)
            {
                _closeBtn = GetUIBehaivorByName("CloseBtn");
            }
            return _closeBtn;
        }
    }

    private Image showPanelBG;
    private Image image;
    private Texture2D tex2d;
    private Camera shotCamera;
    private UnityAction closeCallBack;
    private Image frontGround;
    private bool doDirect = false;
    private UIBehaivour yesBtn;
    private UIBehaivour showPanelBGUI;
    private UIBehaivour APhoto;
    private UIBehaivour downloadBtn;
    private UIBehaivour title;

    /// <summary>
    /// OnShowed branches on 0, 1 and 2; any other value only adds the save listeners.
    /// </summary>
    private int ShotMode = 0;

    /// <summary>
    /// initParams[0] becomes the close callback, or null if it is not a UnityAction. initParams[1]
    /// must be a boxed int or the cast throws, and values outside 1–3 leave ShotMode at 0.
    /// </summary>
    protected override void OnInit(params object[] initParams)
    {
        if (initParams == null || initParams.Length == 0) { return; }

        closeCallBack = initParams[0] as UnityAction;

        if (initParams.Length < 2) { return; }

        if ((int)initParams[1] == 1) {
            ShotMode = 1;
        }else if ((int)initParams[1] == 2) {
            ShotMode = 2;
        }else if ((int)initParams[1] == 3) {
            ShotMode = 3;
        }
    }

    void Start()
    {
        shotBtn.AddButtonListener(OnShotBtnClick);

        image = GetUIBehaivorByName("ShotImage").GetComponent<Image>();
        image.color = new Color(1, 1, 1, 0);

        showPanelBGUI = GetUIBehaivorByName("ShowPanelBG");
        showPanelBG = showPanelBGUI.GetComponent<Image>();
        showPanelBGUI.SetCanvasGroupAlpha(0);

        APhoto = GetUIBehaivorByName("APhoto");
        frontGround = GetUIBehaivorByName("FrontGround").GetComponent<Image>();

        downloadBtn = GetUIBehaivorByName("DownloadBtn");
        downloadBtn.AddButtonListener(OnDownLoadBtnClick);

        yesBtn = GetUIBehaivorByName("YesBtn");
        yesBtn.AddButtonListener(OnYesBtnClick);

        title = GetUIBehaivorByName("CameraPanel_Title");
        title.gameObject.SetActive(false);
    }

    protected override void OnShowed()
    {
        if (ShotMode == 0)
        {
            shotBtn.GetComponent<RectTransform>().DOAnchorPosY(250, 0.6f); 
        }
        else if (ShotMode == 1)
        {
            StartCoroutine(AutoShot());
        }
        else if (ShotMode == 2)
        {
            StartCoroutine(CameraShotMode());
        }

        // Paired with RemoveSaveListen in OnClosed, so plugin save results stop reaching this
        // panel once it closes.
        AddSaveListen();
    }

    protected override void OnClosed()
    {
        RemoveSaveListen();

        SendMsg(new PlayAudioMsg("Closebtn"));
        base.OnClosed();
    }

    /// <summary>
    /// Encodes the last capture as PNG. The close callback runs immediately, while the panel itself
    /// closes later from the success or failure handler.
    /// </summary>
    void OnDownLoadBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound"));
        // 保存到手机
        byte[] bytes = tex2d.EncodeToPNG();
        SaveImage(bytes);
        
        if (closeCallBack != null)
        {
            closeCallBack();
        }
    }

    void OnYesBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound"));
        Close();

        if (closeCallBack != null)
        {
            closeCallBack();
        }
    }

    void OnCloseBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound"));
        Close();

        if (closeCallBack != null)
        {
            closeCallBack();
        }
    }

    IEnumerator LateCall(float time , UnityAction callfunc)
    {
        yield return new WaitForSeconds(time);
        callfunc();
    }

    /// <summary>
    /// ShotImage only serves as the crop frame, so its Image is destroyed once the sprite exists.
    /// ShotBtnAction then turns off the button's raycast target, which stops a second click.
    /// </summary>
    void OnShotBtnClick()
    {
        Sprite s = ShotTextureToSprite(image);
        APhoto.GetBehaivourComponent<Image>().sprite = s;

        Destroy(image);
        StartCoroutine(ShotBtnAction());
    }


    /// <summary>
    /// Mask -1 leaves the culling mask unchanged, so every layer the camera already renders is
    /// captured.
    /// </summary>
    IEnumerator CameraShotMode()
    {
        yield return new WaitForSeconds(0.2f);
        Sprite s = ShotTextureToSprite(image, -1);
        APhoto.GetBehaivourComponent<Image>().sprite = s;
        Destroy(image);
        StartCoroutine(ShotBtnAction());
    }

    /// <summary>
    /// Enabling the panel image's raycast target first catches clicks on the elements behind it
    /// during the 0.5 s wait.
    /// </summary>
    IEnumerator AutoShot()
    {
        GetComponent<Image>().raycastTarget = true;
        yield return new WaitForSeconds(0.5f);
        OnShotBtnClick();
    }

    /// <summary>
    /// The preview is collapsed to zero scale and the button slides away to y -300. FrontGround
    /// flashes to opaque while the backdrop darkens, then the preview fades in and scales 0 → 1.1 →
    /// 1. Its canvas group blocks raycasts only after 0.8 s, so its buttons can't be hit
    /// mid-animation.
    /// </summary>
    IEnumerator ShotBtnAction()
    {
        SendMsg(new PlayAudioMsg("Shot", AudioPlayTag.Once));

        showPanelBG.transform.localScale = new Vector3(0, 0, 1);
        shotBtn.SetImageRaycastTarget(false);
        GetComponent<Image>().raycastTarget = true;
        shotBtn.GetRectTransform().DOAnchorPosY(-300, 0.6f);
        yield return frontGround.DOFade(1, 0.5f).WaitForCompletion();
        GetComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f, 1);
        yield return frontGround.DOFade(0, 0.5f);

        showPanelBGUI.GetCanvasGroup().DOFade(1, 0.6f);
        SendMsg(new PlayAudioMsg("Pop", AudioPlayTag.Once));
        showPanelBG.transform.DOScale(1.1f , 0.4f).OnComplete(() =>
        {
            showPanelBG.transform.DOScale(1, 0.2f);
        });

        GetComponent<Image>().DOFade(0.4f, 0.4f);
        yield return new WaitForSeconds(0.8f);
        showPanelBGUI.SetCanvasGroupBlockRaycast(true);
    }

    /// <summary>
    /// The camera is orthographic, sits at local z -80, and has mask ANDed into its culling mask.
    /// The canvas named "Canvas" is pointed at it for the render, and the title is shown only
    /// during the capture so it appears in the photo. Both the canvas camera and the enabled state
    /// are restored afterwards.
    /// </summary>
    Sprite ShotTextureToSprite(Image shotFrame , int mask)
    {
        Camera copyCamera = this.GetAndAddComponent<Camera>();
        copyCamera.enabled = true;
        copyCamera.orthographic = true;
        copyCamera.cullingMask = copyCamera.cullingMask & mask;
        Vector3 position = copyCamera.transform.localPosition;
        position.z = - 80;
        copyCamera.transform.localPosition = position;

        Canvas canvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        Camera canvasCam = canvas.worldCamera;
        canvas.worldCamera = copyCamera;


        title.gameObject.SetActive(true);

        Sprite sp = ShotClipWithImage(shotFrame, copyCamera);

        title.gameObject.SetActive(false);

        canvas.worldCamera = canvasCam;
        copyCamera.enabled = false;
        return sp;
    }


    Sprite ShotTextureToSprite(Image shotFrame)
    {
        // -33 has every bit set except bit 5 (value 32), so ANDing it drops layer 5 and keeps the
        // others.
        return ShotTextureToSprite(shotFrame, -33);
    }

    Sprite ShotScreenWithImage(Image shotFrame , Camera camera)
    {
        Rect areaRect = new Rect(new Vector2(0, 0), new Vector2(Screen.width, Screen.height));

        tex2d = CaptureCamera(camera, areaRect);


        Vector2 size = new Vector2(areaRect.width, areaRect.height);

        Rect rect = new Rect(new Vector2(areaRect.x, areaRect.y), size);
        Debug.Log(rect);

        return Sprite.Create(tex2d, rect, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// Crops a rect as tall as the screen, with a width that follows shotFrame's aspect ratio,
    /// centred on the frame's screen point. Example: on a 1920×1080 screen, a 300×400 frame at
    /// (960, 540) gives ratio 0.75, size 810×1080 and origin (555, 0).
    /// </summary>
    Sprite ShotClipWithImage(Image shotFrame , Camera camera)
    {
        Rect area = new Rect(new Vector2(0, 0), new Vector2(Screen.width, Screen.height));
        tex2d = CaptureCamera(camera, area);

        Vector2 pos = Camera.main.WorldToScreenPoint(shotFrame.transform.position);
        float ratio = shotFrame.rectTransform.rect.size.x / shotFrame.rectTransform.rect.size.y;
        Vector2 size = new Vector2(Screen.height * ratio, Screen.height);

        pos.x -= size.x / 2.0f;
        pos.y -= size.y / 2.0f;

        Rect rect = new Rect(pos, size);

        return Sprite.Create(tex2d, rect, new Vector2(0.5f, 0.5f));
    }

    /// <summary>
    /// 从摄像机view中截图
    /// </summary>
    private Texture2D CaptureCamera(Camera camera, Rect rect)
    {
        // ReadPixels copies rect from the active render texture into the new texture at (0, 0),
        // and Apply uploads it. Clearing targetTexture and active afterwards returns the camera to
        // normal rendering before the temporary texture is destroyed.
        RenderTexture renderTexture = new RenderTexture((int)rect.width, (int)rect.height, 0);
        camera.targetTexture = renderTexture;
        camera.Render();

        RenderTexture.active = renderTexture;
        Texture2D tex = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        tex.ReadPixels(rect, 0, 0);
        tex.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(renderTexture);

        return tex;
    }


    /// <summary>
    /// The permission callback is assigned, not added, so it replaces any earlier one. If
    /// permission is granted the plugin saves the bytes and reports through the events added in
    /// AddSaveListen; if it is refused, the failure handler runs directly.
    /// </summary>
    void SaveImage(byte[] texBytes)
    {
        PluginManager.Instance.OnPermissionAction = (value , str) =>
        {
            if (value)
            {
                PluginManager.Instance.sharePlugin.SaveImage("Rainbow Unicorn Nail Salon", texBytes, texBytes.Length);
            }
            else {
                OnImageSaveFailed();
            }
        };

        PluginManager.Instance.RequestPermission();
    }

    void OnImageSaveFailed()
    {
        Debug.Log("=========================>>>>>>>>>>>> 保存图片失败");
        PluginManager.Instance.internalSDk.popAlertDialog("Fail to save. This app does not have the access to your photos or videos.");
        Close();
    }

    void OnImageSaveSuccessed()
    {
        Debug.Log("=========================>>>>>>>>>>>> 保存图片成功");
        PluginManager.Instance.internalSDk.popAlertDialog("Photo Saved Successfully.");
        Close();
    }

    void AddSaveListen()
    {
        Debug.Log("==============================>>>>>>>>>>> 加入图片保存回调");
        PluginManager.Instance.OnImageSaveFailed += OnImageSaveFailed;
        PluginManager.Instance.OnImageSaveSuccessed += OnImageSaveSuccessed;
    }

    void RemoveSaveListen()
    {
        PluginManager.Instance.OnImageSaveFailed -= OnImageSaveFailed;
        PluginManager.Instance.OnImageSaveSuccessed -= OnImageSaveSuccessed;
    }
}
