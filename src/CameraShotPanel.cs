/*
 * Shows the device camera live on shotImage, freezes it when the shot button is pressed, and then
 * shows the nail overlays for the player to position. Start lays out shotImage and finds camCanvas
 * before CallCamera, which sizes the WebCamTexture from that canvas. OnInit copies the nail and
 * mask sprites, and PopShowAction wires the buttons once the pop-in finishes. The yes button hands
 * off to CameraPanel, whose callback closes this panel; OnClosed stops the camera.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Camera shot panel. 
/// </summary>
public class CameraShotPanel : PopPanelBase
{
    WebCamTexture camTexture;
    public Image shotImage;
    public GameObject line;
    public GameObject nail;
    public UIBehaivour shotBtn;
    public Image backGround;
    public UIBehaivour yesBtn;
    public SpriteRenderer[] nailSp;
    public Image[] maskImage;

    int cameraRotation;
    PanelBase panelBase;
    Canvas camCanvas;

    public int TestRotation = 90;

    #region Unity Callback

    void Start()
    {
        nail.SetActive(false);
        CameraTextureInit();

        StartCoroutine(CallCamera());
    }
    #endregion

    /// <summary>
    /// initParams[2] must be a SpriteRenderer array no longer than nailSp; only its non-null
    /// sprites are copied, index for index. initParams[3] selects the "mask_" sprite applied to
    /// every maskImage.
    /// </summary>
    protected override void OnInit(params object[] initParams)
    {
        base.OnInit(initParams);
        
        // 图片
        SpriteRenderer[] nails = initParams[2] as SpriteRenderer[];
        for (int i = 0; i < nails.Length; i++)
        {
            if (nails[i].sprite != null)
            {
                nailSp[i].sprite = nails[i].sprite;
            }
        }


        // 遮罩
        int mask = (int)initParams[3];
        foreach (var item in maskImage)
        {
            item.sprite = PreloadingData.GetPreLoadingData_Sprite("mask_" + mask.ToString());
        }
        
    }

    /// <summary>
    /// The listeners are added after the button's slide-in, so taps during the animation do
    /// nothing.
    /// </summary>
    protected override IEnumerator PopShowAction()
    {
        yield return base.PopShowAction();
        yield return shotBtn.GetComponent<RectTransform>().DOAnchorPosY(300, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
        shotBtn.AddButtonListener(ShotBtnClick);
        yesBtn.AddButtonListener(OnYesBtnClick);

        //播放音效
        SendMsg(new PlayAudioMsg("28.Try it on your real hands", AudioPlayTag.Once));
    }

    /// <summary>
    /// The runtime-permission call runs whether or not authorization was granted. Only the first
    /// camera device is used. Its rotation angle is read right after Play, and shotImage fades in
    /// only when authorized, even if no device was found.
    /// </summary>
    IEnumerator CallCamera()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        RuntimePermissionScript.getInstance().requestRuntimePermissions(0x65, 4L);

        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            if (camTexture != null) { camTexture.Stop(); }

            WebCamDevice[] devices = WebCamTexture.devices;
            if (devices.Length >= 1)
            {
                string deviceName = devices[0].name;
                camTexture = new WebCamTexture(deviceName, (int)(camCanvas.GetComponent<RectTransform>().sizeDelta.y), (int)(camCanvas.GetComponent<RectTransform>().sizeDelta.x), 60);
                shotImage.canvasRenderer.SetTexture(camTexture);
                camTexture.Stop();
                camTexture.Play();

                cameraRotation = camTexture.videoRotationAngle;

                Debug.Log("======================>>>>>>>>>>>>>> Success ---------- WebCam : " + camTexture.isPlaying + " - " + camTexture.videoRotationAngle + " - " + camTexture.videoVerticallyMirrored);

                FixCameraRotation();
            }

            yield return shotImage.DOColor(new Color(1, 1, 1, 1), 0.5f).SetEase(Ease.Linear).WaitForCompletion();
        }
        else {
            Debug.Log("======================>>>>>>>>>>>>>>No UserAuthorization ---------- WebCam");
        }

    }

    // 点击拍摄按钮
    void ShotBtnClick()
    {
        StartCoroutine(_ShotBtnClick());
    }

    /// <summary>
    /// Removing the listener allows one shot per panel. Pausing the WebCamTexture freezes the last
    /// frame on shotImage, and the background flashes to half alpha and back. The nails and yes
    /// button appear after the end of the frame.
    /// </summary>
    IEnumerator _ShotBtnClick()
    {
        SendMsg(new PlayAudioMsg("BtnSound"));

        line.SetActive(false);
        SendMsg(new PlayAudioMsg("Shot", AudioPlayTag.Once));

        shotBtn.RemoveButtonListener();
        shotBtn.GetComponent<RectTransform>().DOAnchorPosY(0, 0.5f);

        if (camTexture != null)
        {
            camTexture.Pause();
        }
        yield return backGround.GetComponent<CanvasGroup>().DOFade(0.5f,0.3f).SetEase(Ease.Linear).WaitForCompletion();
        yield return backGround.GetComponent<CanvasGroup>().DOFade(0.0f,0.3f).SetEase(Ease.Linear).WaitForCompletion();

        yield return new WaitForEndOfFrame();

        SendMsg(new PlayAudioMsg("29.Swirl and zoom to make it fit", AudioPlayTag.Once));

        nail.SetActive(true);
        yesBtn.gameObject.SetActive(true);
    }

    /// <summary>
    /// The early return runs while panelBase is set. Opens CameraPanel with a callback that clears
    /// panelBase and closes this panel, plus the extra argument 2.
    /// </summary>
    void OnYesBtnClick()
    {
        if (panelBase != null) { return; }

        SendMsg(new PlayAudioMsg("BtnSound"));

        yesBtn.gameObject.SetActive(false);
        nail.GetComponent<UGUITransfrom_Group>().ActiveBtn(null);

        SendMsg(new PlayAudioMsg("30.You can share it with your friends", AudioPlayTag.Once));
        PanelBase.OpenPanel<CameraPanel>("CameraPanel", PanelLayer.Tips, 0f, new UnityAction(() =>
        {
            panelBase = null;
            Close();
        }), 2);
    }

    /// <summary>
    /// The -1 scale flips X and Y, which equals a 180° turn in 2D. Width and height are swapped
    /// from the canvas size to match the WebCamTexture request in CallCamera.
    /// </summary>
    void CameraTextureInit()
    {
        camCanvas = GameObject.Find("Canvas").GetComponent<Canvas>();
        shotImage.transform.localScale = new Vector3(-1, -1, -1);
        shotImage.rectTransform.anchorMin = new Vector2(0.5f, 0.5f);
        shotImage.rectTransform.anchorMax = new Vector2(0.5f, 0.5f);
        shotImage.rectTransform.pivot = new Vector2(0.5f, 0.5f);
        shotImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
            camCanvas.GetComponent<RectTransform>().sizeDelta.y);

        shotImage.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
            camCanvas.GetComponent<RectTransform>().sizeDelta.x);
    }

    /// <summary>
    /// The rotation is applied on top of that flip. Angle 90 rotates by +90, 270 by -90, 0 by 0 and
    /// 180 by -180; any other angle leaves shotImage unrotated.
    /// </summary>
    void FixCameraRotation()
    {
        if (cameraRotation == 90 || cameraRotation == 270)
        {
            Debug.Log(">>>>>>>>>>>>>>>> fix Camera Rotation ----------- 90 or 270" + (180 - cameraRotation));
            shotImage.transform.Rotate(new Vector3(0, 0, 180 - cameraRotation));
        }
        else if (cameraRotation == 0 || cameraRotation == 180)
        {
            Debug.Log(">>>>>>>>>>>>>>>> fix Camera Rotation ----------- 0 or 180" + (180 - cameraRotation));
            shotImage.transform.Rotate(new Vector3(0, 0, 0 - cameraRotation));
        }
    }

    protected override void OnClosed()
    {
        base.OnClosed();

        if (camTexture != null) {
            camTexture.Stop();
        }
    }
}
