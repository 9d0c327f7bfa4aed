/*
 * Applies an ICM colour-profile conversion to an IImage using the Windows Color System functions
 * in mscms.dll. Both public methods follow the same path: the image is written as an in-memory
 * BMP, decoded into a System.Drawing bitmap, and its pixels are locked. When a usable profile path
 * is given, the bundled input.icm and that profile are opened and chained into one transform,
 * which is applied to the locked pixels in place. ApplyIcmProfiles returns the pixel bytes, and
 * ApplyIcmToImage wraps them in a new IImage through BitmapAccess.GetImage and the injected
 * factory. Exceptions are logged, not thrown.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using IXVONO.Images;
using Microsoft.Extensions.Logging;

namespace LitePrint
{
    public class ApplyIcm
    {
        /// <summary>
        /// Used only to build the translated image in ApplyIcmToImage.
        /// </summary>
        private readonly IImageFactory _imageFactory;

        /// <summary>
        /// Receives every exception caught by both methods; nothing is rethrown.
        /// </summary>
        private readonly ILogger<IPrintSystem> _logger;

        /// <summary>
        /// Pixel layout codes passed to TranslateBitmapBits; both calls here use BM_RGBTRIPLETS for
        /// input and output.
        /// </summary>
        public enum BMFORMAT
        {
            /// <summary>
            /// RGB 5:5:5, BMNamedProfile not allowed
            /// </summary>
            BM_x555RGB = 0x00000000,
            /// <summary>
            /// XYZ 5:5:5, BMNamedProfile not allowed
            /// </summary>
            BM_x555XYZ = 0x00000101,
            /// <summary>
            /// Yxy 5:5:5, BMNamedProfile not allowed
            /// </summary>
            BM_x555Yxy = 0x00000102,
            /// <summary>
            /// Lab 5:5:5, BMNamedProfile not allowed
            /// </summary>
            BM_x555Lab = 0x00000103,
            /// <summary>
            /// generic 3 component 5:5:5, BMNamedProfile not allowed
            /// </summary>
            BM_x555G3CH = 0x00000104,

            BM_RGBTRIPLETS = 0x00000002,
            BM_BGRTRIPLETS = 0x00000004,
            BM_XYZTRIPLETS = 0x00000201,
            BM_YxyTRIPLETS = 0x00000202,
            BM_LabTRIPLETS = 0x00000203,
            BM_G3CHTRIPLETS = 0x00000204,
            BM_5CHANNEL = 0x00000205,
            BM_6CHANNEL = 0x00000206,
            BM_7CHANNEL = 0x00000207,
            BM_8CHANNEL = 0x00000208,

            BM_GRAY = 0x00000209,

            BM_xRGBQUADS = 0x00000008,
            BM_xBGRQUADS = 0x00000010,
            BM_xG3CHQUADS = 0x00000304,
            BM_KYMCQUADS = 0x00000305,
            BM_CMYKQUADS = 0x00000020,


            BM_10b_RGB = 0x00000009,
            BM_10b_XYZ = 0x00000401,
            BM_10b_Yxy = 0x00000402,
            BM_10b_Lab = 0x00000403,
            BM_10b_G3CH = 0x00000404,
            BM_NAMED_INDEX = 0x00000405,

            BM_16b_RGB = 0x0000000A,
            BM_16b_XYZ = 0x00000501,
            BM_16b_Yxy = 0x00000502,
            BM_16b_Lab = 0x00000503,
            BM_16b_G3CH = 0x00000504,
            BM_16b_GRAY = 0x00000505,
            BM_565RGB = 0x00000001
        }

        /// <summary>
        /// Marshalled into unmanaged memory and handed to OpenColorProfile. Ansi marshalling turns
        /// pProfileData into a pointer to a null-terminated ANSI string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct tagPROFILE
        {
            public uint dwType;         // profile data type
            public string pProfileData; // data buffer
            public uint cbDataSize;     // size of buffer
        }

        /// <summary>
        /// Progress callback signature for TranslateBitmapBits; the calls here pass null.
        /// </summary>
        public delegate bool ICMProgressProcCallback(uint ulMax, uint ulCurrent, int ulCallbackData);

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the native failure code after a failing
        /// call.
        /// </summary>
        [DllImport("mscms.dll", EntryPoint = "OpenColorProfile", SetLastError = true)]
        public static extern IntPtr OpenColorProfile(IntPtr pProfile, uint AccessMode, uint ShareMode, uint CreateMode);

        /// <summary>
        /// Chains the opened profiles in array order into one transform; here index 0 is the source
        /// and index 1 the target.
        /// </summary>
        [DllImport("mscms.dll", EntryPoint = "CreateMultiProfileTransform", SetLastError = true)]
        public static extern IntPtr CreateMultiProfileTransform(IntPtr[] profiles, uint numOfProfiles, uint[] intents, uint numOfIntents, uint flags, uint indexPreferredCMM);
        [DllImport("mscms.dll", EntryPoint = "TranslateBitmapBits", SetLastError = true)]
        public static extern bool TranslateBitmapBits(IntPtr pTransform, IntPtr inBuffer, BMFORMAT inFormat, uint width,
         uint height, uint stride, IntPtr outBuffer, BMFORMAT outFormat, uint outStride, ICMProgressProcCallback pfCallback, int CallBackParam);
        [DllImport("mscms.dll", EntryPoint = "CloseColorProfile", SetLastError = true)]
        public static extern bool CloseColorProfile(IntPtr profile);
        [DllImport("mscms.dll", EntryPoint = "DeleteColorTransform", SetLastError = true)]
        public static extern bool DeleteColorTransform(IntPtr transform);

        /// <summary>
        /// Stores the image factory used by ApplyIcmToImage and the logger used by both methods.
        /// </summary>
        public ApplyIcm(IImageFactory imageFactory, ILogger<IPrintSystem> logger)
        {
            _imageFactory = imageFactory;
            _logger = logger;
        }

        #region WinAPIs

        /// <summary>
        /// apply icm to raw rgb data
        /// </summary>
        public byte[] ApplyIcmProfiles(IImage image, string icmFile)
        {
            // The outer try turns failures before translation, such as a BMP encode or decode
            // error, into a logged null return.
            try
            {
                byte[] rawData;
                using (MemoryStream tempStream = new MemoryStream())
                {
                    // The BMP round trip gives System.Drawing a bitmap whose locked pixel buffer
                    // can be handed to the native translation.
                    image.SaveAsBmp(tempStream, IXVONO.Images.PixelFormat.Rgb);
                    tempStream.Seek(0, SeekOrigin.Begin);
                    using (Bitmap bitmap = new Bitmap(tempStream))
                    {
                        Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                        // The lock keeps whatever pixel format the BMP decoded to. Scan0 is valid
                        // only until UnlockBits, so every translation and copy must happen before
                        // that call.
                        BitmapData bmpData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
                        // Stride includes row padding up to a multiple of 4 bytes. For a 5x2
                        // 24-bit image, each row holds 15 pixel bytes but the stride is 16, so
                        // length is 32.
                        int length = bmpData.Stride * bitmap.Height;
                        rawData = new byte[length];

                        //apply only if an output calibration file is passed and it is not "none"
                        string defaultIcm = ResourceFileExt.GetResourceFileInfo("./Res/ICM/input.icm").FullName;
                        // Translation runs only when icmFile is not "none" in any casing, is
                        // non-empty, names an existing file, and the bundled input.icm also
                        // exists. A null icmFile passes the Compare test and is stopped by
                        // IsNullOrEmpty. Otherwise the untranslated pixels are copied below.
                        if (string.Compare(icmFile, "none", true) != 0 && !string.IsNullOrEmpty(icmFile) && File.Exists(icmFile) && File.Exists(defaultIcm))
                        {
                            try
                            {
                                // Index 0 holds the bundled input profile and index 1 the caller's
                                // profile; this order sets the direction of the conversion.
                                IntPtr[] hProfiles = new IntPtr[2];

                                tagPROFILE prfSRGB = new tagPROFILE();
                                prfSRGB.dwType = 1; // path to disk profile
                                prfSRGB.pProfileData = defaultIcm;
                                // The size counts the terminating null character after the path.
                                prfSRGB.cbDataSize = (uint)(prfSRGB.pProfileData.Length + 1);
                                // This unmanaged block must outlive OpenColorProfile. It is later
                                // released with DestroyStructure, which frees the marshalled path
                                // string, and then FreeHGlobal.
                                IntPtr prfSRGBPtr = Marshal.AllocHGlobal(Marshal.SizeOf(prfSRGB));
                                Marshal.StructureToPtr(prfSRGB, prfSRGBPtr, false);
                                hProfiles[0] = OpenColorProfile(prfSRGBPtr, 0x00000001, 0x00000001, 3);

                                tagPROFILE prfPGC = new tagPROFILE();
                                prfPGC.dwType = 1; // path to disk profile
                                prfPGC.pProfileData = icmFile;
                                prfPGC.cbDataSize = (uint)(prfPGC.pProfileData.Length + 1);
                                IntPtr prfPGCPtr = Marshal.AllocHGlobal(Marshal.SizeOf(prfPGC));
                                Marshal.StructureToPtr(prfPGC, prfPGCPtr, false);
                                hProfiles[1] = OpenColorProfile(prfPGCPtr, 0x00000001, 0x00000001, 3);

                                // Holds one intent per profile, left at the default value.
                                uint[] intents = new uint[2];
                                IntPtr trSRGBPGCInChtransform = CreateMultiProfileTransform(hProfiles, 2, intents, 2, 0x00000003, 0);  // last parameter  0x00000003 INDEX_DONT_CARE 0x00000000

                                // Input and output point at the same locked buffer with the same
                                // stride, so the pixels are converted in place before being copied
                                // out.
                                bool blytransbits = TranslateBitmapBits(trSRGBPGCInChtransform, bmpData.Scan0, BMFORMAT.BM_RGBTRIPLETS, (uint)bmpData.Width,
                            (uint)bmpData.Height, (uint)bmpData.Stride, bmpData.Scan0, BMFORMAT.BM_RGBTRIPLETS, (uint)bmpData.Stride, null, 0);

                                // copy data into buffer
                                Marshal.Copy(bmpData.Scan0, rawData, 0, length);
                                bitmap.UnlockBits(bmpData);

                                Marshal.DestroyStructure<tagPROFILE>(prfSRGBPtr);
                                Marshal.DestroyStructure<tagPROFILE>(prfPGCPtr);
                                Marshal.FreeHGlobal(prfSRGBPtr);    // free alloc with structure marshal data
                                Marshal.FreeHGlobal(prfPGCPtr);     // free alloc with structure marshal data

                                CloseColorProfile(hProfiles[0]);
                                CloseColorProfile(hProfiles[1]);

                                DeleteColorTransform(trSRGBPGCInChtransform);
                                // On success, returns the translated bytes after the bitmap is
                                // unlocked and the native handles are released.
                                return rawData;
                            }
                            catch (Exception ex)
                            {
                                // After the failure is logged, execution continues to the plain
                                // copy below, so the caller still gets bytes.
                                _logger.LogError($"ApplyIcm::ApplyIcmProfiles() exception on applying icm {ex}");
                            }
                        }

                        // copy data into buffer
                        Marshal.Copy(bmpData.Scan0, rawData, 0, length);
                        bitmap.UnlockBits(bmpData);
                    }
                }

                // Untranslated pixel bytes, row padding included.
                return rawData;
            }
            catch (Exception e)
            {
                _logger.LogError($"ApplyIcm::ApplyIcmProfiles() exception {e}");
            }
            // Reached only when the outer try caught an exception.
            return null;
        }

        /// <summary>
        /// Follows the same pipeline as ApplyIcmProfiles but returns an IImage. It returns a new
        /// translated image, or the input image itself whenever translation is skipped or fails.
        /// </summary>
        public IImage ApplyIcmToImage(IImage image, string icmFile)
        {
            try
            {
                byte[] rawData;
                using (MemoryStream tempStream = new MemoryStream())
                {
                    image.SaveAsBmp(tempStream, IXVONO.Images.PixelFormat.Rgb);
                    tempStream.Seek(0, SeekOrigin.Begin);
                    using (Bitmap bitmap = new Bitmap(tempStream))
                    {
                        Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
                        BitmapData bmpData = bitmap.LockBits(rect, ImageLockMode.ReadWrite, bitmap.PixelFormat);
                        int length = bmpData.Stride * bitmap.Height;
                        rawData = new byte[length];

                        //apply only if an output calibration file is passed and it is not "none"
                        string defaultIcm = ResourceFileExt.GetResourceFileInfo("./Res/ICM/input.icm").FullName;
                        if (string.Compare(icmFile, "none", true) != 0 && !string.IsNullOrEmpty(icmFile) && File.Exists(icmFile) && File.Exists(defaultIcm))
                        {
                            try
                            {
                                IntPtr[] hProfiles = new IntPtr[2];

                                tagPROFILE prfSRGB = new tagPROFILE();
                                prfSRGB.dwType = 1; // path to disk profile
                                prfSRGB.pProfileData = defaultIcm;
                                prfSRGB.cbDataSize = (uint)(prfSRGB.pProfileData.Length + 1);
                                IntPtr prfSRGBPtr = Marshal.AllocHGlobal(Marshal.SizeOf(prfSRGB));
                                Marshal.StructureToPtr(prfSRGB, prfSRGBPtr, false);
                                hProfiles[0] = OpenColorProfile(prfSRGBPtr, 0x00000001, 0x00000001, 3);

                                tagPROFILE prfPGC = new tagPROFILE();
                                prfPGC.dwType = 1; // path to disk profile
                                prfPGC.pProfileData = icmFile;
                                prfPGC.cbDataSize = (uint)(prfPGC.pProfileData.Length + 1);
                                IntPtr prfPGCPtr = Marshal.AllocHGlobal(Marshal.SizeOf(prfPGC));
                                Marshal.StructureToPtr(prfPGC, prfPGCPtr, false);
                                hProfiles[1] = OpenColorProfile(prfPGCPtr, 0x00000001, 0x00000001, 3);

                                uint[] intents = new uint[2];
                                IntPtr trSRGBPGCInChtransform = CreateMultiProfileTransform(hProfiles, 2, intents, 2, 0x00000003, 0);  // last parameter  0x00000003 INDEX_DONT_CARE 0x00000000

                                bool blytransbits = TranslateBitmapBits(trSRGBPGCInChtransform, bmpData.Scan0, BMFORMAT.BM_RGBTRIPLETS, (uint)bmpData.Width,
                            (uint)bmpData.Height, (uint)bmpData.Stride, bmpData.Scan0, BMFORMAT.BM_RGBTRIPLETS, (uint)bmpData.Stride, null, 0);

                                // copy data into buffer
                                Marshal.Copy(bmpData.Scan0, rawData, 0, length);
                                // Must run before UnlockBits because GetImage reads from Scan0. It
                                // also strips row padding when Width*3 is not a multiple of 4, for
                                // example packing 15-byte rows out of 16-byte strides for width 5,
                                // and tags the data as Bgr.
                                IImage iccImage = BitmapAccess.GetImage(bmpData, _imageFactory);
                                bitmap.UnlockBits(bmpData);

                                Marshal.DestroyStructure<tagPROFILE>(prfSRGBPtr);
                                Marshal.DestroyStructure<tagPROFILE>(prfPGCPtr);
                                Marshal.FreeHGlobal(prfSRGBPtr);    // free alloc with structure marshal data
                                Marshal.FreeHGlobal(prfPGCPtr);     // free alloc with structure marshal data

                                CloseColorProfile(hProfiles[0]);
                                CloseColorProfile(hProfiles[1]);

                                DeleteColorTransform(trSRGBPGCInChtransform);

                                // The input is disposed only here, where the returned image
                                // replaces it; on every other path the caller keeps the original.
                                image.Dispose();
                                return iccImage;
                            }
                            catch (Exception ex)
                            {
                                _logger.LogError($"ApplyIcm::ApplyIcmToImage() exception on applying icm {ex}");
                            }
                        }

                        // With no profile to apply, the original image is returned unchanged.
                        return image;
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError($"ApplyIcm::ApplyIcmToImage() exception {e}");
            }
            // Exceptions during BMP encoding or decoding also fall back to returning the original
            // image.
            return image;
        }
        #endregion
    }
}
