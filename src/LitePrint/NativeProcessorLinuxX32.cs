/*
 * Exposes the printer functions of the 32-bit native library libLitePrintNative-X32.so through
 * INativeProcessorUnix, so callers reach a printer by its int device number without writing
 * P/Invoke code themselves. Each private extern declaration is paired with a public
 * Native-prefixed method that forwards its arguments unchanged and returns the native result as
 * is, with no checking, conversion or retry. The class has no fields, so calls share no managed
 * state and may come in any order the native library accepts. The members from NativeSetCreaseLine
 * on return false or 0 directly and never call into the library.
 */
using System;
using System.Runtime.InteropServices;

namespace LitePrint;

public class NativeProcessorLinuxX32 : INativeProcessorUnix
{
    /// <summary>
    /// The runtime resolves the library on the first call to any extern here, not when the class is
    /// constructed. If the .so file or the export cannot be found, that first call throws
    /// DllNotFoundException or EntryPointNotFoundException rather than returning a failure value.
    /// </summary>
    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetMedia(int device);

    /// <summary>
    /// Returns the native int untouched. No range or error check happens here, so any special value
    /// the library returns reaches the caller as an ordinary number.
    /// </summary>
    public int NativeGetMedia(int device)
    {
        return GetMedia(device);
    }

    /// <summary>
    /// With no MarshalAs attribute, the bool return uses default P/Invoke marshaling as a 4-byte
    /// integer, where any nonzero value becomes true. CharSet.Unicode has no effect on these
    /// signatures because none of them passes strings or chars.
    /// </summary>
    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GetFirmwareVersion(int device, nint buffer, int buffer_size);

    /// <summary>
    /// The caller allocates the memory behind buffer and must keep it valid and unmoved for the
    /// whole call. Only the pointer and buffer_size cross the boundary, so buffer_size is the
    /// native side's only record of how large that memory is and must match the real allocation.
    /// </summary>
    public bool NativeGetFirmwareVersion(int device, nint buffer, int buffer_size)
    {
        return GetFirmwareVersion(device, buffer, buffer_size);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetMediaCounter(int device);

    public int NativeGetMediaCounter(int device)
    {
        return GetMediaCounter(device);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GetSerialNo(int device, nint buffer, int buffer_size);

    public bool NativeGetSerialNo(int device, nint buffer, int buffer_size)
    {
        return GetSerialNo(device, buffer, buffer_size);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetStatus(int device);

    /// <summary>
    /// Status comes back as one raw int; decoding it into states is left entirely to callers.
    /// </summary>
    public int NativeGetStatus(int device)
    {
        return GetStatus(device);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetResolution(int device, int res);

    public bool NativeSetResolution(int device, int res)
    {
        return SetResolution(device, res);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetOvercoatFinish(int device, int overcoat);

    public bool NativeSetOvercoatFinish(int device, int overcoat)
    {
        return SetOvercoatFinish(device, overcoat);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetCutterMode(int device, int cutter);

    public bool NativeSetCutterMode(int device, int cutter)
    {
        return SetCutterMode(device, cutter);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetMediaSize(int device, int mediaSizeType);

    public bool NativeSetMediaSize(int device, int mediaSizeType)
    {
        return SetMediaSize(device, mediaSizeType);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetRetryControl(int device, int retry);

    public bool NativeSetRetryControl(int device, int retry)
    {
        return SetRetryControl(device, retry);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SendImageData(int device, nint cBuffer, nint mBuffer, nint yBuffer, int buffer_size);

    /// <summary>
    /// cBuffer, mBuffer and yBuffer share a single buffer_size, so all three allocations need at
    /// least that size. A zero pointer is passed through with no managed check.
    /// </summary>
    public bool NativeSendImageData(int device, nint cBuffer, nint mBuffer, nint yBuffer, int buffer_size)
    {
        return SendImageData(device, cBuffer, mBuffer, yBuffer, buffer_size);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetQTY(int device, int qty);

    public bool NativeSetQTY(int device, int qty)
    {
        return SetQTY(device, qty);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetCounterL(int device);

    public int NativeGetCounterL(int device)
    {
        return GetCounterL(device);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GetColorDataVersion(int device, nint buffer, int buffer_size);

    public bool NativeGetColorDataVersion(int device, nint buffer, int buffer_size)
    {
        return GetColorDataVersion(device, buffer, buffer_size);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetRfidMediaClass(int device);

    public int NativeGetRfidMediaClass(int device)
    {
        return GetRfidMediaClass(device);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GetMediaLotNo(int device, nint buffer, int buffer_size);

    public bool NativeGetMediaLotNo(int device, nint buffer, int buffer_size)
    {
        return GetMediaLotNo(device, buffer, buffer_size);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetDecurlCtrl(int device, int mode);

    public bool NativeSetDecurlCtrl(int device, int mode)
    {
        return SetDecurlCtrl(device, mode);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetStandbyTime(int device, int time);

    public bool NativeSetStandbyTime(int device, int time)
    {
        return SetStandbyTime(device, time);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GetFreeBuffer(int device, nint buffer, int buffer_size);

    public bool NativeGetFreeBuffer(int device, nint buffer, int buffer_size)
    {
        return GetFreeBuffer(device, buffer, buffer_size);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GetMediaCounterH(int device, nint buffer, int buffer_size);

    public bool NativeGetMediaCounterH(int device, nint buffer, int buffer_size)
    {
        return GetMediaCounterH(device, buffer, buffer_size);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetDeviceList();

    /// <summary>
    /// Takes no device number and returns the native int directly, without validation.
    /// </summary>
    public int NativeGetDeviceList()
    {
        return GetDeviceList();
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern int GetPrinterType(int device);

    public int NativeGetPrinterType(int device)
    {
        return GetPrinterType(device);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool IsDeviceConnected(int device);

    public bool NativeIsDeviceConnected(int device)
    {
        return IsDeviceConnected(device);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool ApplyIcmProfiles(nint inputIcm, nint outputIcm, nint inputBuffer, nint outputBuffer,
        int scanline, int width, int height);

    /// <summary>
    /// Unlike the other forwarding methods, this one takes no device number. It passes two profile
    /// pointers and an input and an output image buffer together with scanline, width and height,
    /// all unchanged. None of the sizes is checked against the buffers on the managed side.
    /// </summary>
    public bool NativeApplyIcmProfiles(nint inputIcm, nint outputIcm, nint inputBuffer, nint outputBuffer,
        int scanline, int width, int height)
    {
        return ApplyIcmProfiles(inputIcm, outputIcm, inputBuffer, outputBuffer, scanline, width, height);
    }

    [DllImport("libLitePrintNative-X32.so", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
    private static extern bool SetFullCutterSetUp(int device, nint buffer, int buffer_size);

    public bool NativeSetFullCutterSetUp(int device, nint buffer, int buffer_size)
    {
        return SetFullCutterSetUp(device, buffer, buffer_size);
    }

    /// <summary>
    /// Returns false without calling native code. posOfCreaseLine is never read, so a null or empty
    /// array gives the same result.
    /// </summary>
    public bool NativeSetCreaseLine(int device, int numOfCreaseLine, int numOfPerPos, int pitchOfPerPos,
        ushort[] posOfCreaseLine)
    {
        return false;
    }

    public bool NativeSetSlitterCtrl(int device, int pos)
    {
        return false;
    }

    /// <summary>
    /// Returns false and leaves the buffer untouched, so a caller that reads the buffer afterwards
    /// sees whatever it held before.
    /// </summary>
    public bool NativeGetSensorInfo(int device, nint buffer, int buffer_size)
    {
        return false;
    }

    public bool NativeSetPanorama(int device, int continuous, int overlap)
    {
        return false;
    }

    /// <summary>
    /// All six arguments are ignored and false is returned.
    /// </summary>
    public bool NativeSetCommand(int device, nint arg1, nint arg2, int arg3_len, nint buffer, int buffer_size)
    {
        return false;
    }

    public bool NativeSetPrintSpeed(int device, int speed)
    {
        return false;
    }

    /// <summary>
    /// Returns 0 without any native call; each NativePP_ method below behaves the same way.
    /// </summary>
    public long NativePP_Reset()
    {
        return 0;
    }

    /// <summary>
    /// pParam is taken by ref but never written, so the caller's struct keeps the values it had
    /// before the call.
    /// </summary>
    public long NativePP_Divide(nint pImgDst0, nint pImgDst1, nint pImgDst2, nint pImgSrc,
        ref StructDivideParamUnix pParam)
    {
        return 0;
    }

    /// <summary>
    /// Returns 0 whatever the image pointer or dimensions; overlapWidth, srcWidth and srcHeight are
    /// neither compared nor checked.
    /// </summary>
    public long NativePP_ProcessLhs(nint pImgData, nint iccTblFilename, nint lutFilename, ulong overlapWidth,
        ulong srcWidth, ulong srcHeight)
    {
        return 0;
    }

    public long NativePP_ProcessRhs(nint pImgData, nint iccTblFilename, nint lutFilename, ulong overlapWidth,
        ulong srcWidth, ulong srcHeight)
    {
        return 0;
    }

    public long NativePP_ProcessBoth(nint pImgData, nint iccTblFilename, nint lutFilename, ulong overlapWidth,
        ulong srcWidth, ulong srcHeight)
    {
        return 0;
    }

    /// <summary>
    /// temp, humidity and envTblFilename are ignored and 0 is returned.
    /// </summary>
    public long NativePP_SetCorrectionParam(double temp, double humidity, nint envTblFilename)
    {
        return 0;
    }
}
