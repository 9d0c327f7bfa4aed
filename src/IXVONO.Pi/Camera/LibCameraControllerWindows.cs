/*
 * Implements the camera interface with no camera behind it. Video, prepare, shutdown and dispose
 * do nothing, and a capture copies test.jpg from the working directory over image.jpg. A test
 * capture just reads the named file, and settings updates are stored and logged.
 */
using Microsoft.Extensions.Logging;
using System;
using System.IO;
using System.Net.Sockets;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Threading.Tasks;

namespace IXVONO.Pi.Camera
{
    public class LibCameraControllerWindows : ICamera, IDisposable
    {
        private readonly ILogger<LibCameraControllerWindows> logger;

            StillCaptureSettings stillSettings = new StillCaptureSettings();
        PreviewVideoCaptureSettings videoSettings = new PreviewVideoCaptureSettings();
        public static readonly string ImageCaptureFile = "image.jpg";

        public LibCameraControllerWindows(ILogger<LibCameraControllerWindows> logger)
        {
            this.logger = logger;
            StopVideoStream();
        }

        public void UpdateStillCaptureSettings(StillCaptureSettings settings)
        {
            stillSettings = settings;
            logger.LogInformation(stillSettings.ToString());
        }

        public void UpdatePreviewVideoCaptureSettings(PreviewVideoCaptureSettings settings)
        {
            videoSettings = settings;
            logger.LogInformation(videoSettings.ToString());
        }

        public void StartVideoStream(Uri url)
        {
        }

        public void StopVideoStream()
        {
        }

        public void PrepairCaptureImage()
        {
        }

        public void CaptureImage()
        {
            logger.LogInformation("CaptureImage -- Start");
            // Overwrites any earlier image.jpg; throws if test.jpg is not in the working
            // directory.
            File.Copy("test.jpg", ImageCaptureFile,true);
        }

        public string GetCaptureImage()
        {
            logger.LogInformation("CaptureImage -- End");
            // Returns the name only, so CaptureImage must have run first for the file to hold an
            // image.
            return ImageCaptureFile;
        }

        public async Task<byte[]> CaptureTestImage(string testImageFile)
        {
            logger.LogInformation("CaptureTestImage -- Start");
            logger.LogInformation("Grabbing: " + testImageFile);
            // No capture takes place; the given file must already exist or the read throws.
            byte[] imageData = await File.ReadAllBytesAsync(testImageFile);
            logger.LogInformation("CaptureTestImage -- End");
            return imageData;
        }

        public void Shutdown()
        {
        }

        public void Dispose()
        {
        }
    }
}
