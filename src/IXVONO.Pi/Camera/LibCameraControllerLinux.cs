/*
 * Drives the camera by launching libcamera command-line tools: a long-lived still-capture process
 * triggered through its standard input, a one-shot process for test shots, and a libcamera-vid
 * pipeline into ffmpeg for the preview stream. A capture must call PrepairCaptureImage, then
 * CaptureImage, then GetCaptureImage. The first starts the process, the second sends the trigger
 * and the third waits for the finished file. The isCapturingImage flag covers that span and keeps
 * StartVideoStream from starting in between.
 */
using IXVONO.Pi.Processing;
using Microsoft.Extensions.Logging;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace IXVONO.Pi.Camera
{
    public class LibCameraControllerLinux : ICamera, IDisposable
    {
        private readonly IProcessService processService;
        private readonly ILogger<LibCameraControllerLinux> logger;

        Process? captureProcess = null;
        StillCaptureSettings stillSettings = new StillCaptureSettings();
        PreviewVideoCaptureSettings videoSettings = new PreviewVideoCaptureSettings();

        /// <summary>
        /// True from PrepairCaptureImage until GetCaptureImage returns or throws; while set,
        /// StartVideoStream only logs a warning.
        /// </summary>
        bool isCapturingImage = false;

        private static readonly string ImageCaptureApp = "libcamera-still";

        /// <summary>
        /// {0} takes the output file name and stillSettings.Command() is appended after it; the
        /// process is left running so CaptureImage can trigger the shot with a newline.
        /// </summary>
        private static readonly string ImageCaptureAppArgs = "-n -o {0} -k -t 0";

        /// <summary>
        /// Without the keypress and timeout options the process takes one shot and exits, which
        /// CaptureTestImage waits for.
        /// </summary>
        private static readonly string TestImageCaptureAppArgs = "-n -o {0}";

        public static readonly string ImageCaptureFile = "image.jpg";

        private static readonly string VideoCaptureApp = "libcamera-vid";

        /// <summary>
        /// The whole pipeline goes to StartVideoProcess: {0} is videoSettings.FFMpegCommand, {1} is
        /// the stream URL placed after the ffmpeg options, and {2} is the still settings rendered
        /// at 640 by 480.
        /// </summary>
        private static readonly string VideoCaptureAppArgs = "libcamera-vid -n -t 0 {2} --framerate 25 --bitrate 2000000 -o - | ffmpeg -i - -f mpegts -video_size 640x480 -tune zerolatency -codec:v mpeg1video -bf 0 -an {0} {1}";



        public LibCameraControllerLinux(
            IProcessService processService,
            ILogger<LibCameraControllerLinux> logger
            )
        {
            this.processService = processService;
            this.logger = logger;
            processService.StopProcess(ImageCaptureApp);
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
            if(isCapturingImage)
            {
                logger.LogWarning("The camera is capturing an image. Video will not start");
            }
            else
            {
                // Stops the still-capture app before the video pipeline starts, so the two are not
                // run together.
                processService.StopProcess(ImageCaptureApp);

                var args = String.Format(VideoCaptureAppArgs, videoSettings.FFMpegCommand, url, stillSettings.Command(640, 480));

                processService.StartVideoProcess(args);
            }
        }

        public void StopVideoStream()
        {
            processService.StopProcess(VideoCaptureApp);
        }

        public void PrepairCaptureImage()
        {
            isCapturingImage = true;
            // Any earlier still process is killed, awaited and disposed before a new one is
            // created, so this class holds at most one.
            if (captureProcess is not null)
            {
                logger.LogInformation("stopping " + ImageCaptureApp);
                captureProcess.Kill();
                captureProcess.WaitForExit();
                captureProcess.Dispose();
                captureProcess = null;
            }

            logger.LogInformation("Calling " + ImageCaptureApp + " " + string.Format(ImageCaptureAppArgs, ImageCaptureFile) + stillSettings.Command());

            // Standard input is redirected because CaptureImage sends the trigger through it; .NET
            // requires UseShellExecute to be false for any redirection.
            captureProcess = new Process()
            {
                EnableRaisingEvents = true,
                StartInfo = new ProcessStartInfo()
                {
                    FileName = ImageCaptureApp,
                    Arguments = string.Format(ImageCaptureAppArgs, ImageCaptureFile) + stillSettings.Command(),
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                }
            };
            captureProcess.Start();
        }

        public void CaptureImage()
        {
            logger.LogInformation("LibCameraControllerLinux::CaptureImage() Start");
            // Removes the previous image so that GetCaptureImage, which waits for the file to
            // appear, sees only the one this trigger produces; deleting a missing file does not
            // throw.
            File.Delete(ImageCaptureFile);
            if (ImageCaptureFile == null)
                throw new Exception("You must first call captureProcess");
            if (captureProcess == null)
                throw new Exception("Unable to find captureProcess");

            // An empty WriteLine sends just a newline, the trigger the running still process waits
            // for. Disposing the writer closes the process's standard input, so each further
            // capture needs a new PrepairCaptureImage.
            StreamWriter sw = captureProcess.StandardInput;
            sw.AutoFlush = true;
            sw.WriteLine("");
            sw.Flush();
            sw.Dispose();
        }

        public string GetCaptureImage()
        {
            // Polls every millisecond; if the still process has exited, or there is none, and no
            // file exists, the flag is cleared and an exception ends the wait.
            while (!File.Exists(ImageCaptureFile))
            {
                if ((captureProcess?.HasExited ?? true) && !File.Exists(ImageCaptureFile))
                {
                    isCapturingImage = false;
                    throw new Exception(ImageCaptureApp + " ended without writing " + ImageCaptureFile);
                }
                Thread.Sleep(1); // Yield to OS to kick in
            }
            // The file can appear before writing has finished, so this waits in 100 ms steps until
            // lsof no longer lists it.
            while (IsFileLocked())
            {
                Thread.Sleep(100); // Yield to OS to kick in
            }
            isCapturingImage = false;
            logger.LogInformation("LibCameraControllerLinux::CaptureImage() End");
            return ImageCaptureFile;
        }

        public async Task<byte[]> CaptureTestImage(string testImageFile)
        {
            logger.LogInformation("LibCameraControllerLinux::CaptureTestImage() Start");
            using var testProcess = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = ImageCaptureApp,
                    Arguments = string.Format(TestImageCaptureAppArgs, testImageFile) + stillSettings.Command(),
                }
            };

            logger.LogInformation("Running " + testProcess.StartInfo.FileName + " " + testProcess.StartInfo.Arguments);
            testProcess.Start();
            testProcess.WaitForExit();
            logger.LogInformation("Grabbing: " + testImageFile);

            byte[] imageData = await File.ReadAllBytesAsync(testImageFile);

            logger.LogInformation("LibCameraControllerLinux::CaptureTestImage() End");
            return imageData;
        }

        public void Shutdown()
        {
            processService.StopProcess(ImageCaptureApp);
        }

        public void Dispose()
        {
            processService.StopProcess(ImageCaptureApp);
            StopVideoStream();
        }

        public bool IsFileLocked()
        {
            // Counts lsof lines containing the file name; output starting with "0" means not
            // locked, so "0" gives false and "1" gives true. Any other output, including error
            // text, counts as locked.
            var response = processService.ProcessCommand("lsof | grep " + ImageCaptureFile + " | wc -l", "/bin/bash", true);
            if(response.StartsWith("0")) {
                return false;
            } else {
                return true;
            }
        }
    }
}
