/*
 * Declares StdCall, Unicode imports from DLL\\cspstat-x32.dll for the port-numbered printer calls
 * and from DLL\\PanoramaProc-x32.dll for the PP_ image routines, then exposes each through a
 * public Native wrapper for INativeProcessorWindows. Every wrapper forwards its arguments in order
 * and returns the native int, uint or bool untouched. Image data travels as managed byte[] arrays
 * and file names as managed strings, which the marshaler pins or converts for the duration of one
 * call. IntPtr ret buffers, by contrast, are allocated and owned by the caller. This binding
 * differs from the Unix one in several signatures, so the two interfaces are not interchangeable.
 */
using System;
using System.Runtime.InteropServices;
namespace LitePrint {
    /// <summary>
    /// Holds no fields, so any instance behaves the same. Each native library loads lazily on the
    /// first call into it, and a missing file raises DllNotFoundException at that call rather than
    /// at construction.
    /// </summary>
    public class NativeProcessorWindowsX32 : INativeProcessorWindows
    {

        /// <summary>
        /// The declared StdCall convention must match the export, because under StdCall the callee
        /// removes its own arguments from the stack and a mismatch corrupts it. The ret pointer
        /// receives the answer; no size is passed with it, so the caller's buffer must be large
        /// enough for whatever the export writes.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetMedia",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetMedia(int portno, IntPtr ret);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetFirmwVersion",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetFirmwVersion(int portno, IntPtr ret);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetMediaCounter",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetMediaCounter(int portno);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetSerialNo",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetSerialNo(int portno, IntPtr ret);

        /// <summary>
        /// GetStatus is the only import here that returns uint, and NativeGetStatus keeps it
        /// unsigned so values with the high bit set are not read as negative.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetStatus",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern uint GetStatus(int portno);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetResolution",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int SetResolution(int portno, int res);

        /// <summary>
        /// overcoat, SetCutterMode's mode, SetRetryControl's retry and SetDecurlCtrl's mode are
        /// uint here, while the Unix binding takes int for the same calls.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetOvercoatFinish",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int SetOvercoatFinish(int portno, uint overcoat);
            

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetCutterMode",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int SetCutterMode(int portno, uint mode);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetMediaSize",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int SetMediaSize(int portno, int mediaSizeType);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetRetryControl",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int SetRetryControl(int portno, uint retry);

        /// <summary>
        /// bmpData is a blittable byte[], so the marshaler pins it and passes a pointer to its
        /// first element without copying. No length goes with it, so the array must cover the
        /// region described by xPos, yPos, width and height as the export reads it.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SendImageData",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int SendImageData(int portno, byte[] bmpData, int xPos, int yPos, int width, int height);

        /// <summary>
        /// The export is SetPQTY, exposed as NativeSetPQTY; the Unix binding's counterpart is
        /// SetQTY.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetPQTY",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int SetPQTY(int portno, int pqty);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetCounterL",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetCounterL(int portno);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetColorDataVersion",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetColorDataVersion(int portno, IntPtr ret);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetRfidMediaClass",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetRfidMediaClass(int portno, IntPtr ret);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetMediaLotNo",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetMediaLotNo(int portno, IntPtr ret);

        /// <summary>
        /// SetDecurlCtrl and the other bool-returning imports use the default 4-byte BOOL
        /// marshaling, so any nonzero return reads as true. The int-returning imports hand back the
        /// raw code instead.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetDecurlCtrl",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetDecurlCtrl(int portno, uint mode);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetStandbyTime",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetStandbyTime(int portno, int time);

        /// <summary>
        /// GetFreeBuffer and GetMediaCounterH return their value directly as int, whereas the Unix
        /// counterparts write into a caller buffer and return bool.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetFreeBuffer",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetFreeBuffer(int portno);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetMediaCounterH",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern int GetMediaCounterH(int portno);

        /// <summary>
        /// SetRewindMode and GetPrinterPortNum have no counterpart in the Unix class in this
        /// document.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetRewindMode",
		            CharSet = CharSet.Unicode,
		            CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetRewindMode(int portno, int rmode);
 
        /// <summary>
        /// pArray is a caller-owned byte[] pinned for the call, and arraysize tells the export its
        /// capacity. Nothing here checks arraysize against pArray.Length, so the caller must keep
        /// it no larger.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetPrinterPortNum",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrinterPortNum(byte[] pArray, int arraysize);


        /// <summary>
        /// Takes four separate int sizes, where the Unix binding passes one buffer and its size.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetFullCutterSetUp",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetFullCutterSetUp(int portno, int lCutSize1, int lCutSize2, int lCutSize3, int lCutSize4);

        /// <summary>
        /// Declared public, like SetSlitterCtrl, so it can be called directly. The counts and pitch
        /// are ushort, and the ushort[] positions are pinned and passed as a bare pointer, so the
        /// export receives no array length.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetCreaseLine",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetCreaseLine(int portno, ushort numOfCreaseLine, ushort numOfPerPos, ushort pitchOfPerPos, ushort[]  posOfCreaseLine);


        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetSlitterCtrl",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        public static extern bool SetSlitterCtrl(int portno, ushort pos);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "GetSensorInfo",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern bool GetSensorInfo(int portno, IntPtr ret);

        /// <summary>
        /// lpCmd is a caller-owned pointer and dwCmdLen its length. Unlike the Unix SetCommand,
        /// there is no separate reply buffer.
        /// </summary>
        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetCommand",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetCommand(int portno, IntPtr lpCmd, uint dwCmdLen);

        [DllImport("DLL\\cspstat-x32.dll",
                    EntryPoint = "SetPrintSpeed",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern bool SetPrintSpeed(int portno, int speed);

        /// <summary>
        /// The PP_ functions come from a second library that loads on its own first use. A
        /// deployment without it can still make every cspstat call and fails only when a PP method
        /// is invoked.
        /// </summary>
        [DllImport("DLL\\PanoramaProc-x32.dll",
                    EntryPoint = "PP_Reset",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern int PP_Reset();

        /// <summary>
        /// The three destination arrays and the source are pinned byte[] passed without lengths, so
        /// the caller must allocate each destination at full size before calling. pParam is passed
        /// by reference, so any values the export stores in it are visible to the caller afterward.
        /// </summary>
        [DllImport("DLL\\PanoramaProc-x32.dll",
                    EntryPoint = "PP_Divide",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern int PP_Divide(byte[] pImgDst0, byte[] pImgDst1, byte[] PImgDst2, byte[] pImgSrc, ref StructDivideParamWindows pParam);

        /// <summary>
        /// LPWStr marshals each file name as a NUL-terminated UTF-16 copy that lives only for the
        /// call, and a null string arrives as a null pointer. Each UInt64 size is passed as an
        /// 8-byte value.
        /// </summary>
        [DllImport("DLL\\PanoramaProc-x32.dll",
                    EntryPoint = "PP_ProcessLhs",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern int PP_ProcessLhs(byte[] pImgData, [MarshalAs(UnmanagedType.LPWStr)] string iccTblFilename, [MarshalAs(UnmanagedType.LPWStr)] string lutFilename, UInt64 overlapWidth, UInt64 srcWidth, UInt64 srcHeight);

        [DllImport("DLL\\PanoramaProc-x32.dll",
                    EntryPoint = "PP_ProcessRhs",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern int PP_ProcessRhs(byte[] pImgData, [MarshalAs(UnmanagedType.LPWStr)] string iccTblFilename, [MarshalAs(UnmanagedType.LPWStr)] string lutFilename, UInt64 overlapWidth, UInt64 srcWidth, UInt64 srcHeight);

        [DllImport("DLL\\PanoramaProc-x32.dll",
                    EntryPoint = "PP_ProcessBoth",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern int PP_ProcessBoth(byte[] pImgData, [MarshalAs(UnmanagedType.LPWStr)] string iccTblFilename, [MarshalAs(UnmanagedType.LPWStr)] string lutFilename, UInt64 overlapWidth, UInt64 srcWidth, UInt64 srcHeight);

        /// <summary>
        /// temp and humidity are passed as doubles and the environment table path as an LPWStr. The
        /// int result reaches the caller unchanged through NativePP_SetCorrectionParam.
        /// </summary>
        [DllImport("DLL\\PanoramaProc-x32.dll",
                    EntryPoint = "PP_SetCorrectionParam",
                    CharSet = CharSet.Unicode,
                    CallingConvention = CallingConvention.StdCall)]
        private static extern int PP_SetCorrectionParam(double temp, double humidity, [MarshalAs(UnmanagedType.LPWStr)] string envTblFilename);


        /// <summary>
        /// No wrapper validates arguments, retries or maps errors to exceptions, so callers must
        /// interpret each int, uint or bool themselves.
        /// </summary>
        public int  NativeGetMedia(int portno, IntPtr ret) => GetMedia(portno, ret);
        public int  NativeGetFirmwVersion(int portno, IntPtr ret) => GetFirmwVersion(portno, ret);
        public int  NativeGetMediaCounter(int portno) => GetMediaCounter(portno);
        public int  NativeGetSerialNo(int portno, IntPtr ret) => GetSerialNo(portno, ret);
        public uint NativeGetStatus(int portno) => GetStatus(portno);
        public int  NativeSetResolution(int portno, int res) => SetResolution(portno, res);
        public int  NativeSetOvercoatFinish(int portno, uint overcoat) => SetOvercoatFinish(portno, overcoat);
        public int  NativeSetCutterMode(int portno, uint mode) => SetCutterMode(portno, mode);
        public int  NativeSetMediaSize(int portno, int mediaSizeType) => SetMediaSize(portno, mediaSizeType);
        public int  NativeSetRetryControl(int portno, uint retry) => SetRetryControl(portno, retry);
        public int  NativeSendImageData(int portno, byte[] bmpData, int xPos, int yPos, int width, int height) => SendImageData(portno, bmpData, xPos, yPos, width, height);
        public int  NativeSetPQTY(int portno, int pqty) => SetPQTY(portno, pqty);
        public int  NativeGetCounterL(int portno) => GetCounterL(portno);
        public int  NativeGetColorDataVersion(int portno, IntPtr ret) => GetColorDataVersion(portno, ret);
        public int  NativeGetRfidMediaClass(int portno, IntPtr ret) => GetRfidMediaClass(portno, ret);
        public int  NativeGetMediaLotNo(int portno, IntPtr ret) => GetMediaLotNo(portno, ret);
        public bool NativeSetDecurlCtrl(int portno, uint mode) => SetDecurlCtrl(portno, mode);
        public bool NativeSetStandbyTime(int portno, int time) => SetStandbyTime(portno, time);
        public int  NativeGetFreeBuffer(int portno) => GetFreeBuffer(portno);

        public int  NativeGetMediaCounterH(int portno) => GetMediaCounterH(portno);
       
        public bool NativeSetRewindMode(int portno, int rmode)=>SetRewindMode(portno,rmode);
        public int  NativeGetPrinterPortNum(byte[] pArray, int arraysize) =>GetPrinterPortNum(pArray, arraysize);

        public bool NativeSetFullCutterSetUp(int portno, int lCutSize1, int lCutSize2, int lCutSize3, int lCutSize4)=>SetFullCutterSetUp(portno, lCutSize1, lCutSize2, lCutSize3, lCutSize4);
        /// <summary>
        /// Passes the ushort[] straight through, unlike the Unix wrapper, which first widens it to
        /// int[].
        /// </summary>
        public bool NativeSetCreaseLine(int portno, ushort numOfCreaseLine, ushort numOfPerPos, ushort pitchOfPerPos, ushort[]  posOfCreaseLine) => SetCreaseLine(portno, numOfCreaseLine, numOfPerPos, pitchOfPerPos, posOfCreaseLine);
        public bool NativeSetSlitterCtrl(int portno, ushort pos)=>SetSlitterCtrl(portno, pos);
        public bool NativeGetSensorInfo(int portno, IntPtr ret) => GetSensorInfo(portno, ret);
        public bool NativeSetCommand(int portno, IntPtr lpCmd, uint dwCmdLen) => SetCommand(portno, lpCmd, dwCmdLen);
        public bool NativeSetPrintSpeed(int portno, int speed) => SetPrintSpeed(portno, speed);

        /// <summary>
        /// These wrappers return the native int results, whereas the Unix binding's NativePP_
        /// members return long and do no native work.
        /// </summary>
        public int NativePP_Reset() => PP_Reset();
        /// <summary>
        /// pParam is passed onward as ref, so the caller's own variable, not a copy, ends up
        /// holding whatever PP_Divide writes.
        /// </summary>
        public int NativePP_Divide(byte[] pImgDst0, byte[] pImgDst1, byte[] pImgDst2, byte[] pImgSrc, ref StructDivideParamWindows pParam) => PP_Divide(pImgDst0, pImgDst1, pImgDst2, pImgSrc, ref pParam);
        /// <summary>
        /// The Lhs, Rhs and Both wrappers share one signature and differ only in the export they
        /// reach. pImgData is pinned, so any writes by the export land in the caller's array.
        /// </summary>
        public int NativePP_ProcessLhs(byte[] pImgData, string iccTblFilename, string lutFilename, UInt64 overlapWidth, UInt64 srcWidth, UInt64 srcHeight) => PP_ProcessLhs(pImgData, iccTblFilename, lutFilename, overlapWidth, srcWidth, srcHeight);
        public int NativePP_ProcessRhs(byte[] pImgData, string iccTblFilename, string lutFilename, UInt64 overlapWidth, UInt64 srcWidth, UInt64 srcHeight) => PP_ProcessRhs(pImgData, iccTblFilename, lutFilename, overlapWidth, srcWidth, srcHeight);
        public int NativePP_ProcessBoth(byte[] pImgData, string iccTblFilename, string lutFilename, UInt64 overlapWidth, UInt64 srcWidth, UInt64 srcHeight) => PP_ProcessBoth(pImgData, iccTblFilename, lutFilename, overlapWidth, srcWidth, srcHeight);
        public int NativePP_SetCorrectionParam(double temp, double humidity, string envTblFilename) => PP_SetCorrectionParam(temp, humidity, envTblFilename);
    }
}
