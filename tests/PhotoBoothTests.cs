/*
 * Tests the nail try-on camera and the photo it leads to, the camera zoom, the device camera
 * controller and the sticker handles. The constructor gives every test one front camera, granted
 * authorization and permission, a tagged main camera, a 750 by 1334 canvas and five small nail
 * sprites. OpenTryOn opens CameraShotPanel with a close action that counts into closed, those
 * nails and nail index 2. From there a shot freezes the feed and shows the nails, yes opens
 * CameraPanel with the picture, and that panel's yes closes both and runs the action.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PhotoBoothTests : GameTest
{
    readonly Camera mainCamera;
    readonly SpriteRenderer[] nails = new SpriteRenderer[5];
    int closed;

    public PhotoBoothTests()
    {
        // Tests that need no camera or a refused authorization override these values before
        // opening a panel.
        WebCamTexture.devices = new[] { new WebCamDevice { name = "front" } };
        Application.authorizationRefused = false;
        PluginManager.Instance.PermissionRefused = false;
        // The scene's camera and the canvas size its scaler gives.
        mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
        mainCamera.tag = "MainCamera";
        // The requested webcam size is this canvas size with width and height swapped, which is
        // the 1334 by 750 that the first test checks.
        GameObject.Find("Canvas").GetComponent<RectTransform>().sizeDelta = new Vector2(750, 1334);
        for (int i = 0; i < nails.Length; i++)
        {
            nails[i] = new GameObject("nail" + i).AddComponent<SpriteRenderer>();
            nails[i].sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
        }
    }

    /// <summary>Opens the try-on as level 2 does, with its nails and nail index.</summary>
    CameraShotPanel OpenTryOn()
    {
        // After the layer and a 0 delay, the remaining arguments go to the panel in order: null,
        // the close action, the nail renderers and the index 2.
        CameraShotPanel panel = PanelBase.OpenPanel<CameraShotPanel>("CameraShotPanel", PanelLayer.Tips, 0, null,
            new UnityAction(() => closed++), nails, 2);
        Host.Run(2f);
        return panel;
    }

    static void Send<T>(Component c, ExecuteEvents.EventFunction<T> f, Vector2 at) where T : IEventSystemHandler
    {
        // ExecuteEvents sends the event straight to that object at the given screen position,
        // without a raycast, so the tests reach handlers behind other UI.
        ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current) { position = at }, f);
    }

    static Transform Find(Component panel, string path) { return panel.transform.Find(path); }

    static WebCamTexture Preview(CameraShotPanel panel)
    {
        // The feed is read back from the preview Image's canvas renderer. It is null when no
        // camera feed was started.
        return Find(panel, "CameraShotPanelBG/Preview").GetComponent<Image>().canvasRenderer.texture as WebCamTexture;
    }

    [Fact]
    public void TheTryOnPreviewsTheCameraUnderTheChosenNailsThenShootsAndOpensThePhoto()
    {
        CameraShotPanel panel = OpenTryOn();
        WebCamTexture cam = Preview(panel);
        // The try-on must have made the permission request recorded as the pair (0x65, 4).
        Assert.Contains(new System.Collections.Generic.KeyValuePair<int, long>(0x65, 4L), RuntimePermissionScript.getInstance().requests);
        Assert.True(cam.isPlaying);
        Assert.Equal((1334, 750), (cam.width, cam.height));
        // The panel copies the nail sprites in the order given, and the nails stay hidden while
        // the live preview runs.
        Assert.Equal(nails.Select(n => n.sprite), panel.nailSp.Select(n => n.sprite));
        Assert.False(panel.nail.activeSelf);

        // Shooting stops the feed, reveals the nails over the frozen picture and shows the yes
        // button.
        Tap(panel.shotBtn);
        Host.Run(1.5f);
        Assert.False(cam.isPlaying);
        Assert.True(panel.nail.activeSelf);
        Assert.True(panel.yesBtn.gameObject.activeSelf);

        Tap(panel.yesBtn);
        Host.Run(2f);
        CameraPanel photo = Object.FindObjectOfType<CameraPanel>();
        Assert.NotNull(Find(photo, "ShowPanelBG/APhoto").GetComponent<Image>().sprite);

        // Confirming the photo closes the photo panel and the try-on together and runs the close
        // action exactly once.
        Tap(Find(photo, "ShowPanelBG/YesBtn"));
        Host.Run(1.5f);
        Assert.True(photo == null && panel == null);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void ATryOnNailDraggedAcrossThePreviewStaysWhereItIsLetGo()
    {
        CameraShotPanel panel = OpenTryOn();
        Tap(panel.shotBtn);
        Host.Run(1.5f);
        Transform nail = Find(panel, "CameraShotPanelBG/Nails/Nail_2");
        // The target is taken before dragging. Dropping the nail 120 right and 80 down must leave
        // it exactly there, with its scale handle showing.
        Vector2 to = (Vector2)nail.position + new Vector2(120, -80);
        DragBy(nail, new Vector2(120, -80));
        Host.Run(1f);
        Assert.Equal(to, (Vector2)nail.position);
        Assert.True(Find(nail, "ScaleBtn").gameObject.activeSelf);
    }

    [Fact]
    public void ClosingTheTryOnStopsTheCameraAndRunsTheCloseAction()
    {
        CameraShotPanel panel = OpenTryOn();
        WebCamTexture cam = Preview(panel);
        // Closing directly also stops the camera and runs the close action once.
        panel.Close();
        Host.Run(1.5f);
        Assert.False(cam.isPlaying);
        Assert.True(panel == null);
        Assert.Equal(1, closed);
    }

    [Fact]
    public void WithNoCameraOrARefusedAuthorizationNoFeedStarts()
    {
        // With no device, neither the try-on nor the device controller starts a feed. With a
        // camera present but authorization refused, no feed starts either, and "No
        // UserAuthorization" is logged.
        WebCamTexture.devices = new WebCamDevice[0];
        Assert.Null(Preview(OpenTryOn()));
        Image image = new GameObject("Shot").AddComponent<Image>();
        image.gameObject.AddComponent<STCamDeviceController>().shotImage = image;
        Host.Run(0.5f);
        Assert.Null(image.canvasRenderer.texture);

        WebCamTexture.devices = new[] { new WebCamDevice { name = "front" } };
        Application.authorizationRefused = true;
        Assert.Null(Preview(OpenTryOn()));
        Assert.Contains(Host.log, l => l.Contains("No UserAuthorization"));
    }

    [Fact]
    public void ThePhotoIsTakenOfTheScreenPopsInAndIsSavedAsAPng()
    {
        bool back = false;
        // Arguments after the delay: the action run when the panel goes back, and 2.
        CameraPanel panel = PanelBase.OpenPanel<CameraPanel>("CameraPanel", PanelLayer.Tips, 0f, new UnityAction(() => back = true), 2);
        Transform pop = Find(panel, "ShowPanelBG");
        Host.Run(2.5f);
        Texture2D photo = Find(panel, "ShowPanelBG/APhoto").GetComponent<Image>().sprite.texture;
        // The photo is a capture of the whole screen, so its size equals the screen size.
        Assert.Equal((Screen.width, Screen.height), (photo.width, photo.height));
        // The shot has no alpha: the camera's clear background comes out opaque.
        Color sky = panel.GetComponent<Camera>().backgroundColor;
        Assert.Equal(new Color(sky.r, sky.g, sky.b, 1f), photo.GetPixel(10, 10));
        // After 2.5 seconds the photo box has popped in to full scale and full alpha.
        Assert.Equal(Vector3.one, pop.localScale);
        Assert.Equal(1f, pop.GetComponent<CanvasGroup>().alpha);

        // Downloading writes a PNG to LastSavedPath. Loaded back, it has the photo's size and
        // every pixel opaque; the success alert is logged, the back action runs and the panel
        // closes.
        Tap(Find(panel, "ShowPanelBG/DownloadBtn"));
        Host.Run(1f);
        Texture2D saved = new Texture2D(1, 1);
        Assert.True(saved.LoadImage(File.ReadAllBytes(PluginManager.Instance.sharePlugin.LastSavedPath)));
        Assert.Equal((photo.width, photo.height), (saved.width, saved.height));
        Assert.True(saved.GetPixels().All(c => c.a == 1f));
        Assert.Contains("Alert: Photo Saved Successfully.", Host.log);
        Assert.True(back && panel == null);
    }

    [Fact]
    public void ARefusedPermissionSavesNothingAndAlertsTheFailure()
    {
        // With permission refused, LastSavedPath keeps its earlier value and a failure alert is
        // logged, but the panel still closes.
        PluginManager.Instance.PermissionRefused = true;
        CameraPanel panel = PanelBase.OpenPanel<CameraPanel>("CameraPanel", PanelLayer.Tips, 0f, null, 2);
        Host.Run(2.5f);
        string before = PluginManager.Instance.sharePlugin.LastSavedPath;
        Tap(Find(panel, "ShowPanelBG/DownloadBtn"));
        Host.Run(1f);
        Assert.Equal(before, PluginManager.Instance.sharePlugin.LastSavedPath);
        Assert.Contains(Host.log, l => l.StartsWith("Alert: Fail to save."));
        Assert.True(panel == null);
    }

    [Fact]
    public void TheCameraZoomsToItsLookPointAndBack()
    {
        Native2DLayerScaler scaler = new GameObject("Game").AddComponent<Native2DLayerScaler>();
        Transform look = new GameObject("look").transform;
        look.position = new Vector3(2, 1, 5);
        mainCamera.transform.position = new Vector3(0, 0, -10);
        CameraScale zoom = mainCamera.gameObject.AddComponent<CameraScale>();
        zoom.lookPoint = look;
        Host.Step();
        // One step after a CameraScale appears, the layer scaler is found disabled.
        Assert.False(scaler.enabled);

        // Activied moves the camera to the look point's x and y, keeping its own z of -10, and
        // zooms to size 3 within 1.1 seconds. UnActivied returns it to size 5, the orthographic
        // camera's default, and to its start position.
        zoom.Activied();
        Host.Run(1.1f);
        Assert.Equal(3f, mainCamera.orthographicSize, 3);
        Assert.Equal(new Vector3(2, 1, -10), mainCamera.transform.position);

        zoom.UnActivied();
        Host.Run(1.1f);
        Assert.Equal(5f, mainCamera.orthographicSize, 3);
        Assert.Equal(new Vector3(0, 0, -10), mainCamera.transform.position);
    }

    [Fact]
    public void TheDeviceCameraControllerShowsTheFeedTurnedUpright()
    {
        Image image = new GameObject("Shot").AddComponent<Image>();
        image.gameObject.AddComponent<STCamDeviceController>().shotImage = image;
        Host.Run(0.5f);
        WebCamTexture cam = (WebCamTexture)image.canvasRenderer.texture;
        Assert.True(cam.isPlaying);
        // The controller requests screen height by screen width, flips the Image with a scale of
        // (-1, -1, -1) and turns it 90 degrees about z.
        Assert.Equal((Screen.height, Screen.width), (cam.width, cam.height));
        Assert.Equal(new Vector3(-1, -1, -1), image.transform.localScale);
        Assert.Equal(90f, image.transform.eulerAngles.z, 3);

        // Leaving the screen lets the camera go.
        Object.Destroy(image.gameObject);
        // Destroy is deferred to the end of the frame, so a step must pass before the camera is
        // seen stopped.
        Host.Step();
        Assert.False(cam.isPlaying);
    }

    [Fact]
    public void OneStickerIsSelectedPerGroupAndItsHandlesScaleAndTurnIt()
    {
        CameraShotPanel panel = OpenTryOn();
        Tap(panel.shotBtn);
        Host.Run(1.5f);
        UGUITranfrom[] items = panel.nail.GetComponentsInChildren<UGUITranfrom>();
        // Pressing items[1] and then items[0] leaves only items[0] with its scale and rotate
        // handles showing, because one selection in the group clears the others.
        Send(items[1], ExecuteEvents.pointerDownHandler, Vector2.zero);
        Send(items[0], ExecuteEvents.pointerDownHandler, Vector2.zero);
        Assert.Equal(new[] { true, false, false, false, false }, items.Select(i => i.scaleImage.gameObject.activeSelf));
        Assert.Equal(new[] { true, false, false, false, false }, items.Select(i => i.rotateImage.gameObject.activeSelf));

        UGUITranfrom item = items[0];
        Vector2 centre = mainCamera.WorldToScreenPoint(item.transform.position);
        Vector2 right = centre + new Vector2(300, 0), left = centre - new Vector2(300, 0);
        UGUITransform_Item handle = item.scaleImage.GetComponent<UGUITransform_Item>();
        int begins = 0, ends = 0;
        handle.onBeginDrag += e => begins++;
        handle.onEndDrag += e => ends++;
        Send(item.scaleImage, ExecuteEvents.pointerDownHandler, right);
        Send(item.scaleImage, ExecuteEvents.beginDragHandler, right);
        // Dragging the scale handle at 300 pixels right of the centre for three frames brings the
        // scale to 3. Six frames on the left side bring it to 0.5.
        for (int i = 0; i < 3; i++) { Host.Step(); Send(item.scaleImage, ExecuteEvents.dragHandler, right); }
        Assert.Equal(3f, item.ima.localScale.x, 3);
        for (int i = 0; i < 6; i++) { Host.Step(); Send(item.scaleImage, ExecuteEvents.dragHandler, left); }
        Assert.Equal(0.5f, item.ima.localScale.x, 3);
        Send(item.scaleImage, ExecuteEvents.pointerUpHandler, left);
        Send(item.scaleImage, ExecuteEvents.endDragHandler, left);
        // However many drag frames pass, one press-and-release gives one begin and one end event.
        Assert.Equal((1, 1), (begins, ends));

        Send(item.rotateImage, ExecuteEvents.beginDragHandler, right);
        // The drag starts to the right of the centre and moves to a point above it. Those two
        // directions are 90 degrees apart, so the sticker turns to 90 degrees.
        Send(item.rotateImage, ExecuteEvents.dragHandler, centre + new Vector2(0, 200));
        Assert.Equal(90f, item.transform.eulerAngles.z, 3);

        // Starting a drag on another item deselects this one and hides its handles.
        Send(items[2], ExecuteEvents.beginDragHandler, Vector2.zero);
        Assert.False(item.scaleImage.gameObject.activeSelf);
    }
}
