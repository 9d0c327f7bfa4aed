/*
 * Describes the Windows native calls, addressed by a port number rather than a device index.
 * Unlike the Unix contract, most calls return int codes, and image data and file names cross as
 * byte[] and string, leaving copying to the marshaller. Queries that produce text or codes write
 * into an IntPtr ret buffer the caller supplies and keeps alive during the call.
 */
using System.Runtime.InteropServices;

namespace LitePrint;

public interface INativeProcessorWindows
{
    int NativeGetMedia(int portno, IntPtr ret);
    int NativeGetFirmwVersion(int portno, IntPtr ret);
    int NativeGetMediaCounter(int portno);
    int NativeGetSerialNo(int portno, IntPtr ret);
    uint NativeGetStatus(int portno);
    int NativeSetResolution(int portno, int res);
    int NativeSetOvercoatFinish(int portno, uint overcoat);
    int NativeSetCutterMode(int portno, uint mode);
    int NativeSetMediaSize(int portno, int mediaSizeType);
    int NativeSetRetryControl(int portno, uint retry);
    /// <summary>
    /// Takes one bitmap buffer with position and size, where the Unix call takes three separate
    /// plane buffers.
    /// </summary>
    int NativeSendImageData(int portno, byte[] bmpData, int xPos, int yPos, int width, int height);
    int NativeSetPQTY(int portno, int pqty);
    int NativeGetCounterL(int portno);
    int NativeGetColorDataVersion(int portno, IntPtr ret);
    int NativeGetRfidMediaClass(int portno, IntPtr ret);
    int NativeGetMediaLotNo(int portno, IntPtr ret);
    bool NativeSetDecurlCtrl(int portno, uint mode);
    bool NativeSetStandbyTime(int portno, int time);
    int NativeGetFreeBuffer(int portno);
    int NativeGetMediaCounterH(int portno);
    bool NativeSetRewindMode(int portno, int rmode);
    /// <summary>
    /// Fills pArray, which must have at least arraysize bytes, and returns an int result.
    /// </summary>
    int NativeGetPrinterPortNum(byte[] pArray, int arraysize);
    /// <summary>
    /// Full-cut sizes travel as four separate ints here, against a single buffer on Unix.
    /// </summary>
    bool NativeSetFullCutterSetUp(int portno, int lCutSize1, int lCutSize2, int lCutSize3, int lCutSize4);
    bool NativeSetCreaseLine(int portno, ushort numOfCreaseLine, ushort numOfPerPos, ushort pitchOfPerPos, ushort[] posOfCreaseLine);
    bool NativeSetSlitterCtrl(int portno, ushort pos);
    bool NativeGetSensorInfo(int portno, IntPtr ret);
    bool NativeSetCommand(int portno, IntPtr lpCmd, uint dwCmdLen);
    bool NativeSetPrintSpeed(int portno, int speed);
    int NativePP_Reset();
    /// <summary>
    /// The three destination arrays must already be large enough for the divided output, since the
    /// native code writes into them.
    /// </summary>
    int NativePP_Divide(byte[] pImgDst0, byte[] pImgDst1, byte[] pImgDst2, byte[] pImgSrc, ref StructDivideParamWindows pParam);
    int NativePP_ProcessLhs(byte[] pImgData, string iccTblFilename, string lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight);
    int NativePP_ProcessRhs(byte[] pImgData, string iccTblFilename, string lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight);
    int NativePP_ProcessBoth(byte[] pImgData, string iccTblFilename, string lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight);
    int NativePP_SetCorrectionParam(double temp, double humidity, string envTblFilename);
}
/// <summary>
/// Six int fields of 4 bytes each make 24 bytes, in the same field order as the Unix struct.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct StructDivideParamWindows
{
    public int numOfDiv;
    public int overlapWidth;
    public int srcWidth;
    public int srcHeight;
    public int dstWidth;
    public int dstHeight;
}
