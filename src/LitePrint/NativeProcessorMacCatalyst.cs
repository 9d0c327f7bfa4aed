/*
 * Binds printer functions that are linked into the app's own executable and exposes them through
 * INativeProcessorUnix. The private extern declarations resolve through "__Internal". Each public
 * Native method forwards its arguments unchanged and returns the native result, so the caller
 * chooses the device number and owns every buffer passed as IntPtr. NativeSetCreaseLine is the one
 * wrapper that changes data: it widens its ushort positions to the int array the native import
 * takes. The NativePP_ members make no native call and return 0.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
namespace LitePrint {
    public class NativeProcessorMacCatalyst : INativeProcessorUnix
    {
        /// <summary>
        /// "__Internal" makes the runtime look these symbols up in the running executable rather
        /// than in a separate library, so each one must be linked into the app. A missing symbol
        /// surfaces as EntryPointNotFoundException on the first call to that method, not when the
        /// class loads.
        /// </summary>
        [DllImport("__Internal")] static extern int  GetMedia(int device);
        /// <summary>
        /// Getters shaped as (device, buffer, buffer_size) write into a caller-allocated unmanaged
        /// buffer whose capacity is given by buffer_size, and they report the outcome as bool.
        /// Nothing in this class allocates, reads or frees that memory.
        /// </summary>
        [DllImport("__Internal")] static extern bool GetFirmwareVersion(int device, IntPtr buffer, int buffer_size);
        [DllImport("__Internal")] static extern int  GetMediaCounter(int device);
        [DllImport("__Internal")] static extern bool GetSerialNo(int device, IntPtr buffer, int buffer_size);
        [DllImport("__Internal")] static extern int  GetStatus(int device);
        [DllImport("__Internal")] static extern bool SetResolution(int device, int res);
        [DllImport("__Internal")] static extern bool SetOvercoatFinish(int device, int overcoat);
        [DllImport("__Internal")] static extern bool SetCutterMode(int device, int cutter);
        [DllImport("__Internal")] static extern bool SetMediaSize(int device, int mediaSizeType);
        [DllImport("__Internal")] static extern bool SetRetryControl(int device, int retry);
        /// <summary>
        /// Three separate pointers, cBuffer, mBuffer and yBuffer, share a single buffer_size
        /// argument. The caller must keep all three buffers valid until the call returns.
        /// </summary>
        [DllImport("__Internal")] static extern bool SendImageData(int device, IntPtr cBuffer, IntPtr mBuffer, IntPtr yBuffer, int buffer_size);
        [DllImport("__Internal")] static extern bool SetQTY(int device, int qty);
        [DllImport("__Internal")] static extern int  GetCounterL(int device);
        [DllImport("__Internal")] static extern bool GetColorDataVersion(int device, IntPtr buffer, int buffer_size);
        [DllImport("__Internal")] static extern int  GetRfidMediaClass(int device);
        [DllImport("__Internal")] static extern bool GetMediaLotNo(int device, IntPtr buffer, int buffer_size);
        [DllImport("__Internal")] static extern bool SetDecurlCtrl(int device, int mode);
        [DllImport("__Internal")] static extern bool SetStandbyTime(int device, int time);
        [DllImport("__Internal")] static extern bool GetFreeBuffer(int device, IntPtr buffer, int buffer_size);
        [DllImport("__Internal")] static extern bool GetMediaCounterH(int device, IntPtr buffer, int buffer_size);

        /// <summary>
        /// Bool results here use default marshaling, where any nonzero native return reads as true
        /// and 0 as false.
        /// </summary>
        [DllImport("__Internal")] static extern int  GetDeviceList();
        [DllImport("__Internal")] static extern int  GetPrinterType(int device);
        [DllImport("__Internal")] static extern bool IsDeviceConnected(int device);
        /// <summary>
        /// ApplyIcmProfiles takes no device number: it works only on memory, using two profile
        /// pointers plus input and output buffers described by scanline, width and height.
        /// </summary>
        [DllImport("__Internal")] static extern bool ApplyIcmProfiles(IntPtr inputIcm, IntPtr outputIcm, IntPtr inputBuffer, IntPtr outputBuffer, int scanline, int width, int height);
        [DllImport("__Internal")] static extern bool SetFullCutterSetUp(int device, IntPtr buffer, int buffer_size);
        /// <summary>
        /// Declared public, so code outside the class can call it directly with an int[].
        /// NativeSetCreaseLine is the path that accepts ushort[] positions.
        /// </summary>
        [DllImport("__Internal")] public static extern bool SetCreaseLine(int device, int numOfCreaseLine, int numOfPerPos, int pitchOfPerPos, int[] posOfCreaseLine);
        [DllImport("__Internal")] public static extern bool SetSlitterCtrl(int device, int pos);
        [DllImport("__Internal")] static extern bool GetSensorInfo(int device, IntPtr buffer, int buffer_size);
        [DllImport("__Internal")] static extern bool SetPanorama(int device, int continuous, int overlap);
        /// <summary>
        /// All six arguments are forwarded unchanged, so arg3_len and buffer_size must already
        /// match the memory behind the pointers.
        /// </summary>
        [DllImport("__Internal")] static extern bool SetCommand(int device, IntPtr arg1, IntPtr arg2, int arg3_len, IntPtr buffer, int buffer_size);
        [DllImport("__Internal")] static extern bool SetPrintSpeed(int device, int speed);

        /// <summary>
        /// Each wrapper is a direct pass-through with no argument checks, retries or translation of
        /// the int or bool result, so error handling rests with the caller.
        /// </summary>
        public int  NativeGetMedia(int device) => GetMedia(device);
        public bool NativeGetFirmwareVersion(int device, IntPtr buffer, int buffer_size) => GetFirmwareVersion(device, buffer, buffer_size);
        public int  NativeGetMediaCounter(int device) => GetMediaCounter(device);
        public bool NativeGetSerialNo(int device, IntPtr buffer, int buffer_size) => GetSerialNo(device, buffer, buffer_size);
        public int  NativeGetStatus(int device) => GetStatus(device);
        public bool NativeSetResolution(int device, int res) => SetResolution(device, res);
        public bool NativeSetOvercoatFinish(int device, int overcoat) => SetOvercoatFinish(device, overcoat);
        public bool NativeSetCutterMode(int device, int cutter) => SetCutterMode(device, cutter);
        public bool NativeSetMediaSize(int device, int mediaSizeType) => SetMediaSize(device, mediaSizeType);
        public bool NativeSetRetryControl(int device, int retry) => SetRetryControl(device, retry);
        public bool NativeSendImageData(int device, IntPtr cBuffer, IntPtr mBuffer, IntPtr yBuffer, int buffer_size) => SendImageData(device, cBuffer, mBuffer,yBuffer, buffer_size);
        public bool NativeSetQTY(int device, int qty) => SetQTY(device, qty);
        public int  NativeGetCounterL(int device) => GetCounterL(device);
        public bool NativeGetColorDataVersion(int device, IntPtr buffer, int buffer_size) => GetColorDataVersion(device, buffer, buffer_size);
        public int  NativeGetRfidMediaClass(int device) => GetRfidMediaClass(device);
        public bool NativeGetMediaLotNo(int device, IntPtr buffer, int buffer_size) => GetMediaLotNo(device, buffer, buffer_size);
        public bool NativeSetDecurlCtrl(int device, int mode) => SetDecurlCtrl(device, mode);
        public bool NativeSetStandbyTime(int device, int time) => SetStandbyTime(device, time);
        public bool NativeGetFreeBuffer(int device, IntPtr buffer, int buffer_size) => GetFreeBuffer(device, buffer, buffer_size);
        public bool NativeGetMediaCounterH(int device, IntPtr buffer, int buffer_size) => GetMediaCounterH(device, buffer, buffer_size);

        public int NativeGetDeviceList() => GetDeviceList();
        public int NativeGetPrinterType(int device) => GetPrinterType(device);
        public bool NativeIsDeviceConnected(int device) => IsDeviceConnected(device);
        public bool NativeApplyIcmProfiles(IntPtr inputIcm, IntPtr outputIcm, IntPtr inputBuffer, IntPtr outputBuffer, int scanline, int width, int height) => ApplyIcmProfiles(inputIcm, outputIcm, inputBuffer, outputBuffer, scanline, width, height);
        public bool NativeSetFullCutterSetUp(int device, IntPtr buffer, int buffer_size) => SetFullCutterSetUp(device, buffer, buffer_size);
        /// <summary>
        /// Takes ushort positions to satisfy the interface but calls the int[]-typed import, so it
        /// copies the array first. The count and pitch arguments are forwarded as given and are not
        /// checked against the array length.
        /// </summary>
        public bool NativeSetCreaseLine(int device, int numOfCreaseLine, int numOfPerPos, int pitchOfPerPos, ushort[] posOfCreaseLine)
        {
            // Each value widens without loss because every ushort (0 to 65535) fits in an int; for
            // example, {120, 65535} becomes int[] {120, 65535}. A null array makes Select throw
            // ArgumentNullException before any native call.
            int[] intPosOfCreaseLine = posOfCreaseLine.Select(x => (int)x).ToArray();
            return SetCreaseLine(device, numOfCreaseLine, numOfPerPos, pitchOfPerPos, intPosOfCreaseLine);
        }
        public bool NativeSetSlitterCtrl(int device, int pos) => SetSlitterCtrl(device, pos);
        public bool NativeGetSensorInfo(int device, IntPtr buffer, int buffer_size) => GetSensorInfo(device, buffer, buffer_size); 
        public bool NativeSetPanorama(int device, int continuous, int overlap) => SetPanorama(device, continuous, overlap);
        public bool NativeSetCommand(int device, IntPtr arg1, IntPtr arg2, int arg3_len, IntPtr buffer, int buffer_size) => SetCommand(device, arg1, arg2, arg3_len, buffer, buffer_size);
        public bool NativeSetPrintSpeed(int device, int speed) => SetPrintSpeed(device, speed);
        //NOTE:パノラマ機能は未対応。
        public long NativePP_Reset() => 0;
        /// <summary>
        /// Like NativePP_Reset, this and the remaining NativePP_ members ignore their arguments and
        /// return 0. pParam is taken by ref but never assigned, so the caller's struct comes back
        /// unchanged.
        /// </summary>
        public long NativePP_Divide(IntPtr pImgDst0, IntPtr pImgDst1, IntPtr pImgDst2, IntPtr pImgSrc, ref StructDivideParamUnix pParam) => 0;
        public long NativePP_ProcessLhs(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight) => 0;
        public long NativePP_ProcessRhs(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight) => 0;
        public long NativePP_ProcessBoth(IntPtr pImgData, IntPtr iccTblFilename, IntPtr lutFilename, ulong overlapWidth, ulong srcWidth, ulong srcHeight) => 0;
        public long NativePP_SetCorrectionParam(double temp, double humidity, IntPtr envTblFilename) => 0;
            

    }
}
