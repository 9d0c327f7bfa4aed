/*
 * Exposes a printer driver library for 32-bit ARM Linux through the INativeProcessorUnix
 * interface, so callers can use one interface whatever native build is loaded underneath. Each
 * public Native* method passes its arguments unchanged to a private extern of the same base name,
 * and returns that extern's int status or bool success. Members that have no entry point in this
 * library return false or 0 without calling native code. The class keeps no fields and no state,
 * so call order and device selection are left entirely to the caller and the native side.
 */
using System;
using System.Runtime.InteropServices;

namespace LitePrint;

/// <summary>
/// Has no constructor logic, so creating an instance never loads the library. The runtime resolves
/// the .so file and each entry point on the first call to that extern, so a missing library or
/// symbol shows up then as DllNotFoundException or EntryPointNotFoundException, not at startup.
/// </summary>
public class NativeProcessorLinuxArm32 : INativeProcessorUnix
{
    /// <summary>
    /// All these imports use CharSet.Unicode, but no parameter is a string, so it changes nothing
    /// about how int and IntPtr arguments are marshaled. Nothing on the managed side checks the int
    /// return here; its meaning is defined by the native library.
    /// </summary>
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMedia")]
    static extern int GetMedia(int device);
    
    /// <summary>
    /// A bool return from a P/Invoke call is marshaled by default as a 4-byte BOOL, so any nonzero
    /// native result reads as true. The buffer is plain unmanaged memory that the caller allocates
    /// with at least buffer_size bytes and frees afterwards.
    /// </summary>
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetFirmwareVersion")]
    static extern bool GetFirmwareVersion(int device, [In] IntPtr buffer, int buffer_size);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMediaCounter")]
    static extern int GetMediaCounter(int device);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetSerialNo")]
    static extern bool GetSerialNo(int device, [In] IntPtr buffer, int buffer_size);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetStatus")]
    static extern int GetStatus(int device);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetResolution")]
    static extern bool SetResolution(int device, int res);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetOvercoatFinish")]
    static extern bool SetOvercoatFinish(int device, int overcoat);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetCutterMode")]
    static extern bool SetCutterMode(int device, int cutter);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetMediaSize")]
    static extern bool SetMediaSize(int device, int mediaSizeType);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetRetryControl")]
    static extern bool SetRetryControl(int device, int retry);
    
    /// <summary>
    /// Each colour plane arrives as its own pointer, but only one buffer_size is passed for all
    /// three. The caller must therefore give every plane at least that many bytes.
    /// </summary>
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SendImageData")]
    static extern bool SendImageData(int device, [In] IntPtr cBuffer, [In] IntPtr mBuffer, [In] IntPtr yBuffer, int buffer_size);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetQTY")]
    static extern bool SetQTY(int device, int qty);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetCounterL")]
    static extern int GetCounterL(int device);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetColorDataVersion")]
    static extern bool GetColorDataVersion(int device, [In] IntPtr buffer, int buffer_size);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetRfidMediaClass")]
    static extern int GetRfidMediaClass(int device);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMediaLotNo")]
    static extern bool GetMediaLotNo(int device, [In] IntPtr buffer, int buffer_size);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetDecurlCtrl")]
    static extern bool SetDecurlCtrl(int device, int mode);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetStandbyTime")]
    static extern bool SetStandbyTime(int device, int time);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetFreeBuffer")]
    static extern bool GetFreeBuffer(int device, [In] IntPtr buffer, int buffer_size);
    
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetMediaCounterH")]
    static extern bool GetMediaCounterH(int device, [In] IntPtr buffer, int buffer_size);

    /// <summary>
    /// Takes no device argument. The int it returns is passed through unchanged, and nothing here
    /// treats it as a count or a handle.
    /// </summary>
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetDeviceList")]
    static extern int GetDeviceList();

    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "GetPrinterType")]
    static extern int GetPrinterType(int device);

    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "IsDeviceConnected")]
    static extern bool IsDeviceConnected(int device);

    /// <summary>
    /// Works only on memory and takes no device number, so it needs no printer connection. scanline
    /// is passed separately from width, which lets the row stride differ from the visible width.
    /// </summary>
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "ApplyIcmProfiles")]
    static extern bool ApplyIcmProfiles([In] IntPtr inputIcm, [In] IntPtr outputIcm, [In] IntPtr inputBuffer, [In] IntPtr outputBuffer, int scanline, int width, int height);


    /// <summary>
    /// Unlike the other buffer parameters, this one has no [In] attribute. For a blittable IntPtr
    /// that makes no difference to how the pointer is marshaled.
    /// </summary>
    [DllImport("libLitePrintNative-Arm32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall, EntryPoint = "SetFullCutterSetUp")]
    static extern bool SetFullCutterSetUp(int device, IntPtr buffer, int buffer_size);

    #region old L86x functions

    /// <summary>
    /// Each wrapper in this region is a single forwarding call, with no validation, retry or
    /// exception handling. The device number and any error code pass straight through to and from
    /// the native library.
    /// </summary>
    public int NativeGetMedia(int device)
    {
        return GetMedia(device);
    }

    /// <summary>
    /// Does not allocate, copy or free anything. Reading the result out of buffer after a true
    /// return is up to the caller.
    /// </summary>
    public bool NativeGetFirmwareVersion(int device, IntPtr buffer, int buffer_size)
    {
        return GetFirmwareVersion(device, buffer, buffer_size);
    }

    public int NativeGetMediaCounter(int device)
    {
        return GetMediaCounter(device);
    }

    public bool NativeGetSerialNo(int device, IntPtr buffer, int buffer_size)
    {
        return GetSerialNo(device, buffer, buffer_size);
    }

    public int NativeGetStatus(int device)
    {
        return GetStatus(device);
    }

    public bool NativeSetResolution(int device, int res)
    {
        return SetResolution(device, res);
    }

    public bool NativeSetOvercoatFinish(int device, int overcoat)
    {
        return SetOvercoatFinish(device, overcoat);
    }

    public bool NativeSetCutterMode(int device, int cutter)
    {
        return SetCutterMode(device, cutter);
    }

    public bool NativeSetMediaSize(int device, int mediaSizeType)
    {
        return SetMediaSize(device, mediaSizeType);
    }

    public bool NativeSetRetryControl(int device, int retry)
    {
        return SetRetryControl(device, retry);
    }

    /// <summary>
    /// The nint parameters here are the same type as IntPtr, so these pointers reach SendImageData
    /// exactly as the caller gave them.
    /// </summary>
    public bool NativeSendImageData(int device, nint cBuffer, nint mBuffer, nint yBuffer, int buffer_size)
    {
        return SendImageData(device, cBuffer, mBuffer, yBuffer, buffer_size);
    }

    public bool NativeSetQTY(int device, int qty)
    {
        return SetQTY(device, qty);
    }
    #endregion

    #region newer functions

    /// <summary>
    /// Has the same forwarding behaviour as the block-bodied wrappers, written as an expression
    /// body.
    /// </summary>
    public int NativeGetCounterL(int device) =>  GetCounterL(device);
    
    public bool NativeGetColorDataVersion(int device, nint buffer, int buffer_size)
    {
        return GetColorDataVersion(device, buffer, buffer_size);
    }

    public int NativeGetRfidMediaClass(int device)
    {
        return GetRfidMediaClass(device);
    }

    public bool NativeGetMediaLotNo(int device, nint buffer, int buffer_size)
    {
        return GetMediaLotNo(device, buffer, buffer_size);
    }

    public bool NativeSetDecurlCtrl(int device, int mode)
    {
        return SetDecurlCtrl(device, mode);
    }

    public bool NativeSetStandbyTime(int device, int time)
    {
        return SetStandbyTime(device, time);
    }

    public bool NativeGetFreeBuffer(int device, nint buffer, int buffer_size)
    {
        return GetFreeBuffer(device, buffer, buffer_size);
    }

    public bool NativeGetMediaCounterH(int device, nint buffer, int buffer_size)
    {
        return GetMediaCounterH(device, buffer, buffer_size);
    }

    /// <summary>
    /// Forwards GetDeviceList, and its result is the only call here that needs no device argument.
    /// </summary>
    public int NativeGetDeviceList()
    {
        return GetDeviceList();
    }

    public int NativeGetPrinterType(int device)
    {
        return GetPrinterType(device);
    }

    public bool NativeIsDeviceConnected(int device)
    {
        return IsDeviceConnected(device);
    }

    /// <summary>
    /// Passes all seven arguments unchanged. Keeping inputBuffer and outputBuffer alive and
    /// correctly sized for scanline and height is the caller's job.
    /// </summary>
    public bool NativeApplyIcmProfiles(IntPtr inputIcm, IntPtr outputIcm, IntPtr inputBuffer, IntPtr outputBuffer, int scanline, int width, int height)
    {
        return ApplyIcmProfiles(inputIcm, outputIcm, inputBuffer, outputBuffer, scanline, width, height);
    }

    public bool NativeSetFullCutterSetUp(int device, IntPtr buffer, int buffer_size)
    {
        return SetFullCutterSetUp(device, buffer, buffer_size);
    }
    #endregion

    #region NotAvailable functions
    /// <summary>
    /// Returns false without using any argument, posOfCreaseLine included. A caller cannot tell
    /// this apart from a native call that failed.
    /// </summary>
    public bool NativeSetCreaseLine(int device, int numOfCreaseLine, int numOfPerPos, int pitchOfPerPos, ushort[] posOfCreaseLine)
    {
        return false;
    }

    public bool NativeSetSlitterCtrl(int device, int pos)
    {
        return false;
    }

    public bool NativeGetSensorInfo(int device, nint buffer, int buffer_size)
    {
        return false;
    }

    public bool NativeSetPanorama(int device, int continuous, int overlap)
    {
        return false;
    }

    /// <summary>
    /// None of the pointers are read or written, so any output buffer keeps its previous contents
    /// when this returns.
    /// </summary>
    public bool NativeSetCommand(int device, nint arg1, nint arg2, int arg3_len, nint buffer, int buffer_size)
    {
        return false;
    }

    public bool NativeSetPrintSpeed(int device, int speed)
    {
        return false;
    }

    #endregion

    #region Unix specific Image Processing

    /// <summary>
    /// The image-processing members in this region all return 0 and never reach the native library.
    /// A caller that checks the result has to handle 0 as the only value it gets here.
    /// </summary>
    public long NativePP_Reset()
    {
        return 0;
    }

    /// <summary>
    /// pParam is taken by ref but never assigned, so the caller's StructDivideParamUnix comes back
    /// unchanged. None of the destination images are written.
    /// </summary>
    public long NativePP_Divide(IntPtr pImgDst0, IntPtr pImgDst1, nint pImgDst2, IntPtr pImgSrc, ref StructDivideParamUnix pParam)
    {
        return 0;
    }

    /// <summary>
    /// The filename pointers and size arguments are ignored, so pImgData is left exactly as the
    /// caller supplied it.
    /// </summary>
    public long NativePP_ProcessLhs(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight)
    {
        return 0;
    }

    public long NativePP_ProcessRhs(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight)
    {
        return 0;
    }
        
    public long NativePP_ProcessBoth(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight)
    {
        return 0;
    }

    /// <summary>
    /// Does not read temp, humidity or envTblFilename, so correction settings passed here have no
    /// effect through this class.
    /// </summary>
    public long NativePP_SetCorrectionParam(double temp, double humidity, IntPtr envTblFilename)
    {
        return 0;
    }
        
    #endregion
}
