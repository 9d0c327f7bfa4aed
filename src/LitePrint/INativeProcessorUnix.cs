/*
 * Describes the native printer and image-processing calls used on Unix, each printer call
 * addressed by an int device number. Strings and result buffers cross as an IntPtr plus a size, so
 * the caller must allocate unmanaged memory, keep it alive for the call and free it afterwards.
 * Most setters report success as bool, while getters return an int or fill the buffer. The
 * NativePP_ methods form a separate image pipeline that works on raw image pointers and a
 * StructDivideParamUnix block rather than on a device.
 */
using System.Runtime.InteropServices;

namespace LitePrint;

public interface INativeProcessorUnix
{
    int NativeGetMedia(int device);
    /// <summary>
    /// The buffer must hold at least buffer_size bytes; the result is only valid when true is
    /// returned.
    /// </summary>
    bool NativeGetFirmwareVersion(int device, IntPtr buffer, int buffer_size);
    int NativeGetMediaCounter(int device);
    bool NativeGetSerialNo(int device, IntPtr buffer, int buffer_size);
    int NativeGetStatus(int device);
    bool NativeSetResolution(int device, int res);
    bool NativeSetOvercoatFinish(int device, int overcoat);
    bool NativeSetCutterMode(int device, int cutter);
    bool NativeSetMediaSize(int device, int mediaSizeType);
    bool NativeSetRetryControl(int device, int retry);
    bool NativeSendImageData(int device, IntPtr cBuffer, IntPtr mBuffer, IntPtr yBuffer, int buffer_size);
    bool NativeSetQTY(int device, int qty);
    int NativeGetCounterL(int device);
    bool NativeGetColorDataVersion(int device, IntPtr buffer, int buffer_size);
    int NativeGetRfidMediaClass(int device);
    bool NativeGetMediaLotNo(int device, IntPtr buffer, int buffer_size);
    bool NativeSetDecurlCtrl(int device, int mode);
    bool NativeSetStandbyTime(int device, int time);
    bool NativeGetFreeBuffer(int device, IntPtr buffer, int buffer_size);
    bool NativeGetMediaCounterH(int device, IntPtr buffer, int buffer_size);
    int NativeGetDeviceList();
    int NativeGetPrinterType(int device);
    bool NativeIsDeviceConnected(int device);
    bool NativeApplyIcmProfiles(IntPtr inputIcm, IntPtr outputIcm, IntPtr inputBuffer, IntPtr outputBuffer, int scanline, int width, int height);
    bool NativeSetFullCutterSetUp(int device, IntPtr buffer, int buffer_size);
    /// <summary>
    /// The ushort array is marshalled for the call, so its length should agree with
    /// numOfCreaseLine.
    /// </summary>
    bool NativeSetCreaseLine(int device, int numOfCreaseLine, int numOfPerPos, int pitchOfPerPos, ushort[] posOfCreaseLine);
    bool NativeSetSlitterCtrl(int device, int pos);
    bool NativeGetSensorInfo(int device, IntPtr buffer, int buffer_size);
    bool NativeSetPanorama(int device, int continuous, int overlap);
    /// <summary>
    /// Two argument pointers plus a length for the second, and a separate response buffer with its
    /// own size.
    /// </summary>
    bool NativeSetCommand(int device, IntPtr arg1, IntPtr arg2, int arg3_len, IntPtr buffer, int buffer_size);
    bool NativeSetPrintSpeed(int device, int speed);
    long NativePP_Reset();
    /// <summary>
    /// Passed by ref, so the native side sees the caller's struct and any changes it makes come
    /// back into it.
    /// </summary>
    long NativePP_Divide(IntPtr pImgDst0, IntPtr pImgDst1, IntPtr pImgDst2, IntPtr pImgSrc, ref StructDivideParamUnix pParam);
    /// <summary>
    /// File names arrive as IntPtr, so the caller marshals each string to unmanaged memory before
    /// the call.
    /// </summary>
    long NativePP_ProcessLhs(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight);
    long NativePP_ProcessRhs(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight);
    long NativePP_ProcessBoth(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight);
    long NativePP_SetCorrectionParam(double temp, double humidity, IntPtr envTblFilename);
}

/// <summary>
/// Six ulong fields of 8 bytes each make 48 bytes in this order; the Windows counterpart uses int
/// fields, so the two must not be swapped.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct StructDivideParamUnix
{
    public ulong numOfDiv;
    public ulong overlapWidth;
    public ulong srcWidth;
    public ulong srcHeight;
    public ulong dstWidth;
    public ulong dstHeight;
}
