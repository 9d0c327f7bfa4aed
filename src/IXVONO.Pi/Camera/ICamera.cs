/*
 * Camera contract for still capture, a test capture that yields image bytes or null, a video
 * stream sent to a URI, and preview and still settings updates. It is disposable and also has
 * Shutdown.
 */
using System;
using System.Threading.Tasks;

namespace IXVONO.Pi.Camera
{
    public interface ICamera : IDisposable
    {
        void CaptureImage();

        string GetCaptureImage();

        Task<byte[]?> CaptureTestImage(string testImageFile);

        void PrepairCaptureImage();

        void Shutdown();

        void StartVideoStream(Uri url);

        void StopVideoStream();

        void UpdatePreviewVideoCaptureSettings(PreviewVideoCaptureSettings settings);

        void UpdateStillCaptureSettings(StillCaptureSettings settings);
    }
}
