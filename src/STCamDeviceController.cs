using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Shows the first camera's live feed in shotImage once the user grants webcam permission; the feed
/// only starts from the coroutine begun in Start.
/// </summary>
public class STCamDeviceController : MonoBehaviour{
    private WebCamTexture camTexture;
    public Image shotImage;

    void Start()
    {
        // Flipping both axes then turning 90 degrees about z compensates for the sensor
        // orientation so the picture appears upright.
        shotImage.transform.localScale = new Vector3(-1, -1, -1);
        shotImage.transform.Rotate(new Vector3(0f, 0f, 90f));
        StartCoroutine(CallCamera());
    }

    IEnumerator CallCamera()
    {
        yield return Application.RequestUserAuthorization(UserAuthorization.WebCam);
        if (Application.HasUserAuthorization(UserAuthorization.WebCam))
        {
            // initialize webcam texture.
            if (camTexture != null)
            {
                camTexture.Stop();
            }
            //Get device name array. [0] : CamNumber
            WebCamDevice[] devices = WebCamTexture.devices;
            // With no camera present, nothing is shown and no texture is created.
            if (devices == null || devices.Length == 0)
            {
                yield break;
            }
            string deviceName = devices[0].name;

            // create webcam image texture with device name, width and height and frame rate.
            camTexture = new WebCamTexture(deviceName, Screen.height, Screen.width, 60);

            // set texture to the UI component.
            shotImage.canvasRenderer.SetTexture(camTexture);

            // visualize webcam texture.
            camTexture.Play();
        }
    }

    void OnDestroy()
    {
        // The device camera is let go with the screen.
        if (camTexture != null)
        {
            camTexture.Stop();
        }
    }
}
