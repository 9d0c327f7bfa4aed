/*
 * Declares P/Invoke entry points and marshaling layouts for two native libraries loaded from a DLL
 * subfolder: an engine library for color processing and object detection, and an IO library for
 * creating, loading, saving and freeing images. Engine functions take the handle returned by
 * CLG_Create, and IO functions take the handle from I2EIO_Create. Both kinds of handle are passed
 * as nint. Many functions take bare nint pointers instead of ref structs, so the caller must copy
 * the matching struct into unmanaged memory and free it afterwards. ExactSpelling stops the
 * marshaler from looking for A or W suffixed names. Strings use the default ANSI marshaling, and
 * entries without a CallingConvention use the platform default.
 */
using System.Runtime.InteropServices;

namespace LitePrint.ColorScience;

/// <summary>
/// I2E Color wrapper. Entry points copied from I2E_CI.h
/// </summary>
public class NativeColorScience
{
    // I2E Color SDK -- Color Science
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern nint CLG_Create();

    /// <summary>
    /// Releases an engine handle from CLG_Create. ColorScienceWindows calls it right after
    /// CLG_Exit.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_Destroy(nint i2eObject);

    /// <summary>
    /// Both strings are marshaled as ANSI. ColorScienceWindows treats a return of 0 as success.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_Initialize(nint i2eObject, string applicationID, string password);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_Exit(nint i2eObject, string applicationID);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_Register(nint i2eObject, string name, string code);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern uint CLG_GetRegistrationCode(nint i2eObject);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern uint CLG_GetRegistrationCodeEx(nint i2eObject, int type,
        nint userName, nint userKey);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_StartOrder(nint i2eObject, nint statistics);

    /// <summary>
    /// The native side writes an image index back through imageindex.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_AddImage(nint i2eObject, nint image,
        ref int imageindex);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_EndOrder(nint i2eObject, nint statistics);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_ProcessImage(nint i2eObject, int imageindex,
        nint source, nint destination);

    /// <summary>
    /// All four pointers must refer to unmanaged copies of the matching structs.
    /// ColorScienceWindows passes one CLG_Image pointer as both source and destination, and it
    /// treats 0 as success.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_Execute(nint i2eObject, nint statistics, nint source,
        nint destination, nint imageinfo);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_UMSharpen(nint i2eObject, nint source,
        nint destination, int radius, float factor, float threshold, float limit);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_NoiseRemoval(nint i2eObject, nint source,
        nint destination, float strength, float precision);

    /// <summary>
    /// The seven int switches are positional, so their order must match the native signature
    /// exactly.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_SetProcessing(nint i2eObject,
        int applyABE, int applyACE, int applySHE, int applyMCE, int applyLSE, int applyLNR,
        int applyRER);

    /// <summary>
    /// Fills the seven switches through ref ints in the same order that CLG_SetProcessing uses.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_GetProcessing(nint i2eObject,
        ref int applyABE, ref int applyACE, ref int applySHE, ref int applyMCE, ref int applyLSE, ref int applyLNR,
        ref int applyRER);

    /// <summary>
    /// CLG_Parameters is passed by ref, which marshals as a pointer to its 16 floats in declaration
    /// order.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_SetParameters(
        nint i2eObject,
        ref CLG_Parameters paramaters);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_GetParameters(
        nint i2eObject,
        ref CLG_Parameters paramaters);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_ResetParameters(nint i2eObject);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_SetCorrections(nint i2eObject,
        int imageindex, float brightness, float blue, float green, float red, float hlcnt,
        float shcnt);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_GetCorrections(nint i2eObject,
        int imageindex, ref float brightness, ref float blue, ref float green, ref float red,
        ref float hlcnt, ref float shcnt);

    /// <summary>
    /// Takes a raw pointer, so the caller has to marshal a CLG_J12Parameters struct itself. Its
    /// arrays must hold exactly 9 and 3 elements to fill the ByValArray slots.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_SetJ12Parameters(nint i2eObject,
        nint paramaters);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_GetJ12Parameters(nint i2eObject,
        nint paramaters);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_ResetJ12Parameters(nint i2eObject);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_SetExtParam(nint i2eObject, int stage, int index,
        float par);

    /// <summary>
    /// The path is marshaled as an ANSI string.
    /// </summary>
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_SetExtParamsFromFile(nint i2eObject, string filepath);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_SetRERmode(nint i2eObject, int mode);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_GetRERmode(nint i2eObject);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_SetColorTable(nint i2eObject, string filename);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_ResetColorTable(nint i2eObject);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_GetImageInfo(nint i2eObject,
        int imageindex, nint imageinfo);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_GetImageInfoEx(nint i2eObject, int imageindex, nint imageinfo);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern void CLG_GetVersion(nint i2eObject, nint version);

    // Object detection
    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern nint CLG_GetObjects(nint i2eObject,
        CLG_ObjectType objectType);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern void CLG_DisposeObjects(nint i2eObject,
        nint objects);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern nint CLG_DetectFaces(nint i2eObject,
        nint image, int forceAllOrientations);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_GetObjectParameters(nint i2eObject,
        ref CLG_ObjectParameters objpara);

    [DllImport("DLL\\I2E_CINT64.dll", ExactSpelling = true)]
    public static extern int CLG_SetObjectParameters(nint i2eObject,
        ref CLG_ObjectParameters objpara);

    // I2EIO functions
    [DllImport("DLL\\I2E_CIIO64.dll", ExactSpelling = true)]
    public static extern nint I2EIO_Create();

    /// <summary>
    /// Releases a handle from I2EIO_Create. ColorScienceWindows calls it only while its engine
    /// handle is also nonzero.
    /// </summary>
    [DllImport("DLL\\I2E_CIIO64.dll", ExactSpelling = true)]
    public static extern void I2EIO_Destroy(nint i2eIOObject);

    [DllImport("DLL\\I2E_CIIO64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_LoadImage(nint i2eIOObject, string path, nint image);

    [DllImport("DLL\\I2E_CIIO64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_LoadRAWImageEx(nint i2eIOObject, string path,
        nint image, int interleaved, int invert);

    [DllImport("DLL\\I2E_CIIO64.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
    public static extern int CLG_SaveAsJPG(nint i2eIOObject, string path, nint image);

    /// <summary>
    /// Takes the IO handle together with an image pointer.
    /// </summary>
    [DllImport("DLL\\I2E_CIIO64.dll", ExactSpelling = true)]
    public static extern int CLG_FreeImage(nint i2eIOObject, nint image);

    [DllImport("DLL\\I2E_CIIO64.dll", ExactSpelling = true)]
    public static extern int CLG_CreateImage(nint i2eIOObject, nint image);

    /// <summary>
    /// bool Valid marshals as a 4-byte Win32 BOOL by default, not as a 1-byte value.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CLG_FaceRect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;
        public int Neighbors;
        public int DeltaLum;
        public int RedEyePixelCount;
        public double SkinPixelRatio;
        public double AvgSkinL;
        public double AvgSkinLa;
        public double AvgSkinLb;

        public bool Valid;
    }

    /// <summary>
    /// Fields follow the order of the Win32 BITMAP structure. Every field is private with no
    /// accessors, so managed code can only pass the block around as a whole.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CLG_GDIBitmap
    {
        private uint type;

        private uint width;

        private uint height;

        private uint widthBytes;

        private ushort planes;

        private ushort bitsPixel;

        private nint bits;
    }

    /// <summary>
    /// ColorScienceWindows marshals a default instance of this struct into memory that CLG_Execute
    /// receives. The three-element arrays take fixed slots through ByValArray.
    /// </summary>
    public struct CLG_ImageInfo
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrfacs;

        //Statistics
        public CLG_SourceType sourcetype;
        public CLG_DataType datatype;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmeans;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrsigmas;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmins;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmaxs;

        public float satmin;
        public float satmean;
        public float satmax;
        public float satsigma;

        public float lcmin;
        public float lcmean;
        public float lcmax;
        public float lcsigma;

        public float isunder;
        public float isover;
        public float haslowcontrast;
        public float hasfog;

        public bool imageOK;
    }

    public struct CLG_ImageInfoEx
    {
        public int size;
        public CLG_SourceType sourcetype;
        public CLG_DataType datatype;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmeans;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrsigmas;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmins;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmaxs;

        public float satmin;
        public float satmean;
        public float satmax;
        public float satsigma;

        public float lcmin;
        public float lcmean;
        public float lcmax;
        public float lcsigma;

        public float densshfac;
        public float denshlfac;

        public bool imageOK;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] negbgrfacs;

        public float negsharpness;
        public float negExpLevel;

        public bool negskipStatistic;
    }

    /// <summary>
    /// CLG_BGR is 0. It matches the blue-green-red byte order of 24-bit GDI bitmaps, which
    /// ColorScienceWindows relies on.
    /// </summary>
    public enum CLG_ColorOrder
    {
        CLG_BGR = 0,
        CLG_RGB,
        CLG_Gray,
        CLG_BGRA
    }

    /// <summary>
    /// CLG_FilmScanner and CLG_Other share the value 0. CLG_Camera follows CLG_Other with no
    /// initializer, so it becomes 0 + 1 = 1.
    /// </summary>
    public enum CLG_SourceType
    {
        CLG_FilmScanner = 0,
        CLG_Other = 0,
        CLG_Camera
    }

    /// <summary>
    /// CLG_UChar is 0 and CLG_UShort is 1. ColorScienceWindows pairs CLG_UChar with a maxval of
    /// 255.
    /// </summary>
    public enum CLG_DataType
    {
        CLG_UChar = 0,
        CLG_UShort
    }

    public struct CLG_J12Parameters
    {
        public float brightness;
        public float contrast;
        public float saturation;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public float[] ctcmatrix;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrgammas;
    }

    /// <summary>
    /// A class with sequential layout, so Marshal.SizeOf and StructureToPtr accept it. In a 64-bit
    /// process, the three enums and the three floats end at byte 24, and maxval through
    /// bytesperline end at 40. imageData fills bytes 40 to 48 and imageID fills 48 to 52, and the
    /// total is padded to 56.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CLG_Image
    {
        public CLG_SourceType sourcetype;
        public CLG_ColorOrder colororder;
        public CLG_DataType datatype;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrfacts;

        public int maxval;
        public int width;
        public int height;
        public int bytesperline;
        public nint imageData;
        public int imageID;
    }

    /// <summary>
    /// The five flags are bytes, so each takes one byte in the marshaled layout. A bool would
    /// marshal as four.
    /// </summary>
    public struct CLG_ObjectParameters
    {
        public int Size;
        public byte FaceDetectionDisabled;
        public byte BottomLineFirst;
        public byte AutoRotate;
        public byte CenterSingleFace;
        public byte ScaleSingleFace;
    }

    /// <summary>
    /// 16 floats, 64 bytes, in declaration order. ColorScienceWindows writes every field before
    /// handing the struct to CLG_SetParameters.
    /// </summary>
    public struct CLG_Parameters
    {
        public float brightness;
        public float hlcontrast;
        public float shcontrast;
        public float saturation;
        public float b;
        public float g;
        public float r;
        public float ABEfac;
        public float ACEfac;
        public float highlights;
        public float shadows;
        public float MCEfac;
        public float LSEfac;
        public float shadowdesat;
        public float huerotation;
        public float orderfac;
    }

    /// <summary>
    /// Values are fixed explicitly from 0 to 3 instead of being left to implicit numbering.
    /// </summary>
    public enum CLG_RenderingIntent
    {
        CLG_Perceptual = 0,
        CLG_Relative = 1,
        CLG_Saturation = 2,
        CLG_Absolute = 3
    }

    // Object detection
    public enum CLG_ObjectType
    {
        /// <summary>
        /// The only object type declared here is faces, with the value 1.
        /// </summary>
        CLG_ObjectTypeFace = 1
    }

    public struct CLG_Objects
    {
        public int Orientation;
        public int NumberOfObjects;
        public nint ObjectRects;
    }

    public struct CLG_Profile
    {
        public nint profile; //Type cmsHPROFILE is IntPtr

        public int profileID;
    }

    public struct CLG_Transform
    {
        public nint transform; //CLG_Transform.transform is void* in native

        public CLG_RenderingIntent renderingintent;

        public int transformID;
    }

    /// <summary>
    /// A class with sequential layout. Its size adds up as 12 bytes for the three leading fields,
    /// plus 48 for the four three-float arrays, giving 60. The eight scalar floats bring it to 92,
    /// and the two 256-element arrays add 1024 bytes each, for 2140 in total.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class CLG_Statistics
    {
        public CLG_SourceType sourcetype;
        public CLG_DataType datatype;
        public uint imagecount;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmeans;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrsigmas;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmins;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] bgrmaxs;

        public float satmin;
        public float satmean;
        public float satmax;
        public float satsigma;

        public float lcmin;
        public float lcmean;
        public float lcmax;
        public float lcsigma;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public float[] fstatdat;

        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public int[] istatdat;
    }

    /// <summary>
    /// In a 64-bit process, wmimage fills 8 bytes and the three ints add 12, so the struct is
    /// padded from 20 to 24 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct CLG_WMStruct
    {
        //Handle to loaded water mark image
        public nint wmimage;

        public int posi, posj;
        public int mode;
    }
}
