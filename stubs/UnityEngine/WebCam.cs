// Stand-in for the Unity engine (not rebuilt): the device camera and the user's authorization for
// it. There is no camera device: WebCamTexture.devices lists one stand-in camera (the host may
// set the list, empty for a device with no camera), and a WebCamTexture gives blank frames of the
// size asked for. The user answers an authorization request with yes unless the host sets
// Application.authorizationRefused.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct WebCamDevice
    {
        public string name { get; set; }
        public bool isFrontFacing { get; set; }
    }

    public class WebCamTexture : Texture
    {
        /// <summary>The cameras of the device; the host may replace the list.</summary>
        public static WebCamDevice[] devices { get; set; } = { new WebCamDevice { name = "Stand-in Camera", isFrontFacing = true } };

        public string deviceName { get; private set; }
        public bool isPlaying { get; private set; }
        public int videoRotationAngle { get { return 0; } }
        public bool videoVerticallyMirrored { get { return false; } }

        public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight, int requestedFPS)
        {
            this.deviceName = deviceName;
            Init(requestedWidth, requestedHeight);
        }

        public void Play() { isPlaying = true; }
        /// <summary>The last frame stays in the texture.</summary>
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public enum UserAuthorization { WebCam = 1, Microphone = 2 }

    public static partial class Application
    {
        /// <summary>Stand-in: set by the host to make the user refuse every authorization request.</summary>
        public static bool authorizationRefused { get; set; }
        static readonly HashSet<UserAuthorization> authorized = new HashSet<UserAuthorization>();

        /// <summary>The user answers at once; the operation is done.</summary>
        public static AsyncOperation RequestUserAuthorization(UserAuthorization mode)
        {
            if (authorizationRefused) authorized.Remove(mode); else authorized.Add(mode);
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }

        public static bool HasUserAuthorization(UserAuthorization mode) { return authorized.Contains(mode); }
    }
}
