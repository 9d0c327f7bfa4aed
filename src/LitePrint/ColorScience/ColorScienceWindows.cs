/*
 * Wraps a native color-correction engine behind IColorScience. Initialize loads settings from the
 * ColorScienceParams object, or falls back to fixed stage switches, then creates the engine and IO
 * handles and pushes switches and tuning values into the engine. ApplyColorScience writes each
 * image to an in-memory BMP and reads it back as a GDI+ Bitmap. It then hands the locked pixel
 * buffer to the engine to be processed in place and builds a new image from that buffer.
 * ApplyColorScience uses the engine handle created by Initialize, so Initialize has to run first,
 * and Dispose releases both handles.
 */
#pragma warning disable IDE1006

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using IXVONO.Images;
using LitePrint.ColorScience;

namespace LitePrint.ColorScience
{
    /// <summary>
    ///     ColorScience implementation using i2e and Color Logic on Windows
    /// </summary>
    public class ColorScienceWindows : IColorScience
    {
        private readonly IImageFactory _imageFactory;
        /// <summary>
        /// Per-stage switches handed to CLG_SetProcessing in the order ABE, ACE, SHE, MCE, LSE,
        /// LNR, RER. Initialize sets them either from the loaded parameters or to the fixed
        /// defaults.
        /// </summary>
        private int _abeActivation;
        private int _aceActivation;
        /// <summary>
        /// IO library handle. It is zero until Initialize creates it. Dispose only destroys it when
        /// it is nonzero, and the failure path of ApplyColorScience passes it to CLG_FreeImage.
        /// </summary>
        private nint _i2EIoObject = IntPtr.Zero;

        /// <summary>
        /// Engine handle from CLG_Create, where zero means no engine exists. Every engine call in
        /// this class goes through it, and Dispose skips the native teardown while it is zero.
        /// </summary>
        private nint _i2EObject = IntPtr.Zero;
        /// <summary>
        /// Makes ApplyColorScience callers take turns, so only one image at a time passes through
        /// the shared engine handle.
        /// </summary>
        private readonly object _lock = new();
        private ColorScienceParams _params;
        private int _rerActivation;
        private int _sheActivation;
        private int _mceActivation;
        private int _lseActivation;
        private int _lnrActivation;

        /// <summary>
        /// Stores the dependencies only; no native resources exist until Initialize runs.
        /// </summary>
        public ColorScienceWindows(IImageFactory imageFactory, ColorScienceParams colorScienceParams)
        {
            _imageFactory = imageFactory;
            _params = colorScienceParams;
        }

        /// <summary>
        /// Returns true only when CLG_Create gives a nonzero handle, CLG_Initialize returns 0 and
        /// I2EIO_Create gives a nonzero handle. A zero IO handle marks failure, but the engine is
        /// still configured after it.
        /// </summary>
        public bool Initialize()
        {
            // These locals stay 0 unless UseDefaults is false. They are only sent to the engine in
            // that same case, so zeros never reach it from the defaults path.
            float ABE_Parameters = 0;
            float ACE_Parameters = 0;
            float SHE_Parameters = 0;
            float MCE_Parameters = 0;
            float LSE_Parameters = 0;
            float RER_Parameters = 0;
            float Brightness = 0;
            float HLContrast = 0;
            float SHContrast = 0;
            float Saturation = 0;
            float B = 0;
            float G = 0;
            float R = 0;
            float Highlights = 0;
            float Shadows = 0;
            float Shadowdesat = 0;
            float HueRotation = 0;
            float OrderFac = 0;

            _params.Load();
            if (!_params.UseDefaults)
            {
                _abeActivation = _params.ABE_Activation;
                ABE_Parameters = _params.ABE_Parameters;
                _aceActivation = _params.ACE_Activation;
                ACE_Parameters = _params.ACE_Parameters;
                _sheActivation = _params.SHE_Activation;
                SHE_Parameters = _params.SHE_Parameters;
                _mceActivation = _params.MCE_Activation;
                MCE_Parameters = _params.MCE_Parameters;
                _lseActivation = _params.LSE_Activation;
                LSE_Parameters = _params.LSE_Parameters;
                _lnrActivation = _params.LNR_Activation;
                _rerActivation = _params.RER_Activation;
                RER_Parameters = _params.RER_Parameters;
                Brightness = _params.Brightness;
                HLContrast = _params.HLContrast;
                SHContrast = _params.SHContrast;
                Saturation = _params.Saturation;
                B = _params.B;
                G = _params.G;
                R = _params.R;
                Highlights = _params.Highlights;
                Shadows = _params.Shadows;
                Shadowdesat = _params.Shadowdesat;
                HueRotation = _params.HueRotation;
                OrderFac = _params.OrderFac;
            }
            else
            {
                // Default switches: ABE, ACE and SHE set to 1, and MCE, LSE, LNR and RER set to 0.
                _abeActivation = 1;
                _aceActivation = 1;
                _sheActivation = 1;
                _mceActivation = 0;
                _lseActivation = 0;
                _lnrActivation = 0;
                _rerActivation = 0;
            }

            var initialized = true;
            _i2EObject = NativeColorScience.CLG_Create();

            if (_i2EObject != 0)
            {
                // A result of 0 counts as success. Any other value leaves initialized false and
                // skips IO creation and all engine configuration.
                var initResult = NativeColorScience.CLG_Initialize(_i2EObject, "<I2E_APPLICATION_ID>", "<I2E_PASSWORD>");

                if (initResult == 0)
                {
                    _i2EIoObject = NativeColorScience.I2EIO_Create();

                    if (_i2EIoObject == 0) initialized = false;

                    // Switches are set before tuning values in both branches below.
                    NativeColorScience.CLG_SetProcessing(_i2EObject, _abeActivation, _aceActivation, _sheActivation,
                        _mceActivation, _lseActivation, _lnrActivation, _rerActivation);

                    if (!_params.UseDefaults)
                    {
                        var parameters = new NativeColorScience.CLG_Parameters();
                        // Reads the engine's current values into the struct. Every one of its 16
                        // fields is then overwritten from the loaded settings before
                        // CLG_SetParameters sends it back.
                        NativeColorScience.CLG_GetParameters(_i2EObject, ref parameters);

                        parameters.ABEfac = ABE_Parameters;
                        parameters.ACEfac = ACE_Parameters;
                        parameters.LSEfac = LSE_Parameters;
                        parameters.MCEfac = MCE_Parameters;
                        parameters.brightness = Brightness;
                        parameters.hlcontrast = HLContrast;
                        parameters.shcontrast = SHContrast;
                        parameters.saturation = Saturation;
                        parameters.b = B;
                        parameters.g = G;
                        parameters.r = R;
                        parameters.highlights = Highlights;
                        parameters.shadows = Shadows;
                        parameters.shadowdesat = Shadowdesat;
                        parameters.huerotation = HueRotation;
                        parameters.orderfac = OrderFac;

                        NativeColorScience.CLG_SetParameters(_i2EObject, ref parameters);
                    }
                    else
                    {
                        // Sends the same switch pattern as the defaults chosen above. The tuning
                        // values stay whatever the engine holds after CLG_Initialize.
                        NativeColorScience.CLG_SetProcessing(_i2EObject, 1, 1, 1, 0, 0, 0, 0);
                    }
                }
                else
                {
                    initialized = false;
                }
            }
            else
            {
                initialized = false;
            }

            return initialized;
        }

        /// <summary>
        /// Calls CLG_Exit with an empty string before CLG_Destroy. The IO handle is destroyed only
        /// inside this branch, so it is released only when the engine handle is nonzero.
        /// </summary>
        public void Dispose()
        {
            if (_i2EObject != 0)
            {
                var exitResult = NativeColorScience.CLG_Exit(_i2EObject, "");
                NativeColorScience.CLG_Destroy(_i2EObject);

                if (_i2EIoObject != 0) NativeColorScience.I2EIO_Destroy(_i2EIoObject);
            }
        }

        /// <summary>
        /// On engine success, returns a new image built from the processed pixels and disposes the
        /// input. On a nonzero engine result or any exception, returns the input image itself.
        /// Callers should therefore use the return value in place of what they passed in.
        /// </summary>
        public IImage ApplyColorScience(IImage image)
        {
            lock (_lock)
            {
                try
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        image.SaveAsBmp(memoryStream);
                        // Rewinds the stream so the Bitmap constructor reads the BMP written just
                        // above from its start.
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        using (var bitmap = new Bitmap(memoryStream))
                        {
                            var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                            // Scan0 and Stride of this locked buffer go straight into the native
                            // image description. The engine therefore reads and writes the
                            // bitmap's own memory.
                            var bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);

                            var iCol = new NativeColorScience.CLG_Image();
                            iCol.sourcetype = NativeColorScience.CLG_SourceType.CLG_Camera;
                            iCol.colororder = NativeColorScience.CLG_ColorOrder.CLG_BGR;
                            iCol.datatype = NativeColorScience.CLG_DataType.CLG_UChar;
                            iCol.width = bitmap.Width;
                            iCol.height = bitmap.Height;
                            // Stride includes row padding. For example, a 24-bit bitmap 3 pixels
                            // wide has 9 bytes of pixels per row, padded to a stride of 12.
                            iCol.bytesperline = bitmapData.Stride;
                            // 255 is the top value of the 8-bit samples declared by CLG_UChar.
                            iCol.maxval = 255;
                            iCol.imageID = 0;
                            iCol.imageData = bitmapData.Scan0;

                            // Copies the description into unmanaged memory, because CLG_Execute
                            // takes raw pointers. The success path and the failure path below each
                            // free all three blocks.
                            var iColPtr =
                                Marshal.AllocHGlobal(Marshal.SizeOf(iCol));
                            Marshal.StructureToPtr(iCol, iColPtr, false);

                            var statistics = new NativeColorScience.CLG_Statistics();
                            statistics.sourcetype = iCol.sourcetype;
                            statistics.datatype = NativeColorScience.CLG_DataType.CLG_UChar;
                            statistics.imagecount = 0;

                            var statisticsPtr =
                                Marshal.AllocHGlobal(Marshal.SizeOf(statistics));
                            Marshal.StructureToPtr(statistics, statisticsPtr, false);

                            var imageInfo = new NativeColorScience.CLG_ImageInfo();

                            var imageInfoPtr =
                                Marshal.AllocHGlobal(Marshal.SizeOf(imageInfo));
                            Marshal.StructureToPtr(imageInfo, imageInfoPtr, false);

                            // The same pointer is passed as source and destination, so the engine
                            // writes its output back into the locked bitmap buffer.
                            var result = NativeColorScience.CLG_Execute(_i2EObject, statisticsPtr, iColPtr, iColPtr,
                                imageInfoPtr);

                            if (result == 0)
                            {
                                // The image is built while the bitmap is still alive. The bitmap
                                // is disposed when its using block ends.
                                var processedImage = BitmapAccess.GetImage(bitmapData, _imageFactory);
                                image.Dispose();
                                Marshal.FreeHGlobal(statisticsPtr);
                                Marshal.FreeHGlobal(imageInfoPtr);
                                Marshal.FreeHGlobal(iColPtr);
                                return processedImage;
                            }

                            // A nonzero result means the engine failed, so the original image is
                            // returned unchanged after cleanup.
                            bitmap.UnlockBits(bitmapData);
                            NativeColorScience.CLG_FreeImage(_i2EIoObject, iColPtr);
                            Marshal.FreeHGlobal(statisticsPtr);
                            Marshal.FreeHGlobal(imageInfoPtr);
                            Marshal.FreeHGlobal(iColPtr);

                            return image;
                        }
                    }
                }
                catch (Exception)
                {
                    return image;
                }
            }
        }
    }
}
