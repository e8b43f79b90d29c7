/*
 * Declares the managed bindings into the native PPSignToolSDK.dll for five families of pen
 * devices, whose functions sit side by side under the prefixes PPL10B, PPL398, PPL500, PPMouse and
 * PPNature. Every call except the AboutBox ones takes a DEVICE_TYPE_ID first, so a caller picks
 * both the prefix and the matching enum value. The enum, the two structs and the callback delegate
 * fix the binary shapes that cross the boundary: packets, axis ranges and status notifications.
 * The declarations enforce no call order, so sequencing initialization, pen and canvas setup,
 * packet reads, encoding or saving, and uninitialization is left entirely to callers.
 */
namespace LanbeVex
{
    using System;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Holds only constants, extern declarations and nested types, with no instance members, so
    /// everything is reached through the class name.
    /// </summary>
    internal class ImportDll
    {
        /// <summary>
        /// The HW_GET_* values run from 1 to 8 as plain int constants; nothing in this class ties
        /// them to a parameter, so a caller passes them by hand, and changing a number changes what
        /// is sent across.
        /// </summary>
        public const int HW_GET_STATUS = 1;
        public const int HW_GET_AXIS_X = 2;
        public const int HW_GET_AXIS_Y = 3;
        public const int HW_GET_PRESSURE = 4;
        public const int HW_GET_VENDOR = 5;
        public const int HW_GET_PRODUCT = 6;
        public const int HW_GET_DRV_VER = 7;
        public const int HW_CLOSE = 8;
        /// <summary>
        /// ff holds 7, the same value as HW_GET_DRV_VER, so a comparison against one also matches
        /// the other.
        /// </summary>
        public const int ff = 7;
        /// <summary>
        /// 0x20 is 32 in decimal. These lengths are plain ints; to use one for a native
        /// StringBuilder argument, the builder has to be created with that capacity before the
        /// call, because the marshaller hands the native side a buffer sized from the builder's
        /// capacity.
        /// </summary>
        public const int PPL398_SIGN_API_ID_BUFFER_LENGTH = 0x20;
        public const int PPL398_SIGN_API_PAD_ID_LENGTH = 10;
        public const int PPL398_SIGN_API_VERSION_LENGTH = 8;

        /// <summary>
        /// Carries no CharSet or CallingConvention, so it uses the defaults: ANSI and the platform
        /// default convention, which is StdCall on 32-bit Windows, unlike the Cdecl declarations
        /// beside it. On 64-bit Windows there is one convention and the difference disappears, so
        /// an edit here should match how the export is built rather than copy its neighbors. The
        /// IntPtr result passes through raw.
        /// </summary>
        [DllImport("PPSignToolSDK.dll")]
        public static extern IntPtr PPL10B_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd);
        /// <summary>
        /// Takes no device argument, unlike the rest of the family; CharSet has no effect since no
        /// strings cross.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL10B_AboutBox();
        /// <summary>
        /// CharSet.Unicode marshals both StringBuilders as UTF-16 wide-character buffers, while the
        /// ID and device-info calls elsewhere use ANSI. A StringBuilder is copied in and back out,
        /// so text the native side writes into either buffer is visible after the call, bounded by
        /// the capacity set beforehand.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_Base64Decode(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder EncodeStr, StringBuilder SaveFileStr);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_Clear(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// Takes a raw IntPtr, the same type GetInkPointTime returns; the marshaller neither
        /// converts nor releases either, so any release of that memory happens only through native
        /// calls, and the managed side must copy the text out before handing the pointer here.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL10B_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        /// <summary>
        /// Returns a single int per call, so fetching several values for several indices takes one
        /// native call each; nothing on the managed side checks lIndex against any count, such as
        /// the one GetTotalDecodePacketsNumber reports.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, int lGetInkDataType);
        /// <summary>
        /// Returns a raw IntPtr, not a string: the marshaller makes no copy and frees nothing, so
        /// the caller converts it, for example with Marshal.PtrToStringAnsi, which yields null for
        /// a zero pointer.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL10B_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        /// <summary>
        /// The count comes back directly as an int; this declaration has no separate error channel,
        /// so any failure can only show up in the value itself.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// Passes tagPACKETS by reference; because the struct holds a bool it is not blittable, so
        /// the marshaller copies the caller's value into a native 20-byte block and copies the
        /// filled block back after the call returns.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);
        /// <summary>
        /// CharSet.Unicode here and CharSet.Ansi on the Encode call have no effect, because neither
        /// passes a string; the text encoding inside the returned buffer is decided natively, and
        /// reading it needs the matching PtrToString variant.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL10B_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        /// <summary>
        /// ulFormat is a uint here and in the PPMouse and PPNature versions but an int in the
        /// PPL398 and PPL500 versions; both are 32 bits wide, so the same bit pattern crosses,
        /// though a value above int.MaxValue cannot be written directly for the latter two.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL10B_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, uint ulFormat);
        /// <summary>
        /// The four ints go across in the order x, y, width, height; for example (0, 0, 400, 200)
        /// sends x 0, y 0, width 400, height 200. For PPL10B, PPMouse and PPNature, whose
        /// InitialDevice takes only a window handle, this is the declared way to pass a canvas
        /// rectangle.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern long PPL10B_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        /// <summary>
        /// ImageName travels as a UTF-16 buffer because of CharSet.Unicode, and dpi is a plain int;
        /// the int result is the only report back.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_SaveDrawingImage(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder ImageName, int dpi);
        /// <summary>
        /// Each color component goes separately as a uint, in R, G, B order, for example 0, 0, 255.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_SetPenColor(DEVICE_TYPE_ID deviceID, uint ulR, uint ulG, uint ulB);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_SetPenStyle(DEVICE_TYPE_ID deviceID, uint ulPenID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_SetPenWidth(DEVICE_TYPE_ID deviceID, uint ulWidth);
        /// <summary>
        /// bClipBlank is an int, not a bool, and has no MarshalAs, so the caller passes an explicit
        /// number such as 0 or 1; the margins are unsigned, so a negative value needs a cast and
        /// arrives as a large positive number.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL10B_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, uint ulHorMargin, uint ulVerMargin);
        /// <summary>
        /// Like PPL10B_InitialDevice, this uses the default ANSI and platform-default calling
        /// convention rather than Cdecl, and hands back a raw IntPtr.
        /// </summary>
        [DllImport("PPSignToolSDK.dll")]
        public static extern IntPtr PPL10B_UnInitialDevice(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// Unlike the PPL10B version, the PPL398 and PPL500 initializers take the canvas rectangle
        /// directly and return a bool; MarshalAs(Bool) reads the result as a 4-byte Win32 BOOL, so
        /// any nonzero value becomes true and zero becomes false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Bool)]
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern bool PPL398_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL398_AboutBox();
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_Base64Decode(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder EncodeStr, StringBuilder SaveFileStr);
        /// <summary>
        /// Calibration is split across BeginCalibrate and EndCalibrate; the declarations enforce no
        /// pairing or order between them, which is left to the caller.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_BeginCalibrate(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_CloseLed(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_Clear(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// index is passed by value; an int index also appears on ReadDeviceData and
        /// SaveDeviceData, and none of these check its range on the managed side.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_ClearDeviceData(DEVICE_TYPE_ID deviceID, int index);
        /// <summary>
        /// bVal is an int rather than a bool, so the caller passes the number directly.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_DisplayHWVersion(DEVICE_TYPE_ID deviceID, int bVal);
        /// <summary>
        /// bCalibrate marshals as a 4-byte BOOL through MarshalAs, so true arrives as 1 and false
        /// as 0.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_EndCalibrate(DEVICE_TYPE_ID deviceID, [MarshalAs(UnmanagedType.Bool)] bool bCalibrate);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL398_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, int lGetInkDataType);
        /// <summary>
        /// Three declarations bind the export PPL398_getDeviceInfo: this one with out IntPtr, plus
        /// two through EntryPoint with out tagPPAXIS and with a StringBuilder. The marshaller
        /// cannot check what the native function writes for a given nIndex, so the caller must
        /// choose the overload whose third parameter matches it.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_getDeviceInfo(DEVICE_TYPE_ID deviceID, int nIndex, out IntPtr lpOutput);
        /// <summary>
        /// out tagPPAXIS passes the address of an 8-byte block of two ints; the struct is
        /// blittable, so the native side writes straight into it and axMin and axMax hold whatever
        /// was written.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPL398_getDeviceInfo", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_getDeviceInfoPPAXIS(DEVICE_TYPE_ID deviceID, int nIndex, out tagPPAXIS lpOutput);
        /// <summary>
        /// The StringBuilder is an ANSI buffer here; no length travels with it, so its capacity
        /// must be set large enough before the call.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPL398_getDeviceInfo", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_getDeviceInfoString(DEVICE_TYPE_ID deviceID, int nIndex, StringBuilder lpOutput);
        /// <summary>
        /// No length argument travels with padID, so the builder's capacity is the only bound on
        /// what the native side may write; PPL398_SIGN_API_PAD_ID_LENGTH above holds 10.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_GetHWPadID(DEVICE_TYPE_ID deviceID, StringBuilder padID);
        /// <summary>
        /// bufferLen is separate from the StringBuilder, so nothing keeps it in step with the
        /// builder's capacity; a larger number than the capacity tells the native side it has more
        /// room than it does. A builder created with capacity 32 paired with bufferLen 32 keeps
        /// them in step. idLen is by reference, so the native side can write a value back.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_GetHWPenID(DEVICE_TYPE_ID deviceID, StringBuilder buffer, uint bufferLen, ref uint idLen);
        /// <summary>
        /// Same pattern as GetHWPadID: an ANSI buffer with no length argument, bounded only by
        /// capacity; PPL398_SIGN_API_VERSION_LENGTH holds 8.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_GetHWVersionID(DEVICE_TYPE_ID deviceID, StringBuilder version);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL398_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_OpenLed(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL398_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL398_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, int ulFormat);
        /// <summary>
        /// CertPathOut is a UTF-16 buffer; since a StringBuilder is copied both ways, the native
        /// side can fill it, bounded by the capacity set before the call.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_ReadDeviceData(DEVICE_TYPE_ID deviceID, StringBuilder CertPathOut, int nIndex);
        /// <summary>
        /// Same UTF-16 StringBuilder marshalling as ReadDeviceData, with nIndex passed by value.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SaveDeviceData(DEVICE_TYPE_ID deviceID, StringBuilder CertPath, int nIndex);
        /// <summary>
        /// Unlike SaveDrawingImage, this takes no format or dpi, only the UTF-16 image name.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SaveDeviceImage(DEVICE_TYPE_ID deviceID, StringBuilder ImageName);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SaveDrawingImage(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder ImageName, int dpi);
        /// <summary>
        /// The delegate is turned into a native function pointer for the call, but that does not
        /// keep the delegate alive; the caller must hold it in a field for as long as the native
        /// side may call it, or the garbage collector can reclaim it while native code still holds
        /// the pointer.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SignatureStatusCallback(DEVICE_TYPE_ID deviceID, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackMyFun1 myFun);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern long PPL398_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SetPenColor(DEVICE_TYPE_ID deviceID, uint ulR, uint ulG, uint ulB);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SetPenStyle(DEVICE_TYPE_ID deviceID, uint ulPenID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SetPenWidth(DEVICE_TYPE_ID deviceID, uint ulWidth);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL398_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, uint ulHorMargin, uint ulVerMargin);
        /// <summary>
        /// The managed name spells Uninitial with a lowercase i while the export is
        /// UnInitialDevice; export lookup is case-sensitive, so removing EntryPoint would make the
        /// first call throw EntryPointNotFoundException.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPL398_UnInitialDevice", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL398_UninitialDevice(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// The PPL500 declarations mirror PPL398 one for one in signatures and marshalling
        /// settings, including the int ulFormat on PacketsBase64Encode, the three getDeviceInfo
        /// bindings and the renamed UninitialDevice; only the prefix and the position of
        /// InitialDevice differ.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL500_AboutBox();
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_Base64Decode(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder EncodeStr, StringBuilder SaveFileStr);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_BeginCalibrate(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_CloseLed(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_Clear(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_ClearDeviceData(DEVICE_TYPE_ID deviceID, int index);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_DisplayHWVersion(DEVICE_TYPE_ID deviceID, int bVal);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_EndCalibrate(DEVICE_TYPE_ID deviceID, [MarshalAs(UnmanagedType.Bool)] bool bCalibrate);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL500_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, int lGetInkDataType);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_getDeviceInfo(DEVICE_TYPE_ID deviceID, int nIndex, out IntPtr lpOutput);
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPL500_getDeviceInfo", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_getDeviceInfoPPAXIS(DEVICE_TYPE_ID deviceID, int nIndex, out tagPPAXIS lpOutput);
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPL500_getDeviceInfo", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_getDeviceInfoString(DEVICE_TYPE_ID deviceID, int nIndex, StringBuilder lpOutput);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_GetHWPadID(DEVICE_TYPE_ID deviceID, StringBuilder padID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_GetHWPenID(DEVICE_TYPE_ID deviceID, StringBuilder buffer, uint bufferLen, ref uint idLen);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_GetHWVersionID(DEVICE_TYPE_ID deviceID, StringBuilder version);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL500_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_OpenLed(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPL500_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL500_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, int ulFormat);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_ReadDeviceData(DEVICE_TYPE_ID deviceID, StringBuilder CertPathOut, int nIndex);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SaveDeviceData(DEVICE_TYPE_ID deviceID, StringBuilder CertPath, int nIndex);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SaveDeviceImage(DEVICE_TYPE_ID deviceID, StringBuilder ImageName);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SaveDrawingImage(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder ImageName, int dpi);
        /// <summary>
        /// As with PPL398, the delegate passed here must stay referenced by the caller for as long
        /// as callbacks can arrive.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SignatureStatusCallback(DEVICE_TYPE_ID deviceID, [MarshalAs(UnmanagedType.FunctionPtr)] CallBackMyFun1 myFun);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern long PPL500_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SetPenColor(DEVICE_TYPE_ID deviceID, uint ulR, uint ulG, uint ulB);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SetPenStyle(DEVICE_TYPE_ID deviceID, uint ulPenID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SetPenWidth(DEVICE_TYPE_ID deviceID, uint ulWidth);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPL500_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, uint ulHorMargin, uint ulVerMargin);
        /// <summary>
        /// EntryPoint maps the lowercase-i managed name to the exact export name, as for PPL398.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPL500_UnInitialDevice", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPL500_UninitialDevice(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// Declared last in its group, this is the PPL500 counterpart of PPL398_InitialDevice:
        /// canvas rectangle in, 4-byte BOOL out.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Bool)]
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern bool PPL500_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        /// <summary>
        /// This class declares for PPMouse no SetPenStyle, no getDeviceInfo, no hardware ID or
        /// version queries, no LED, calibration or device-data calls, no SaveDeviceImage and no
        /// status callback, so code that dispatches on DEVICE_TYPE_ID needs a separate path for it.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPMouse_AboutBox();
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_Clear(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPMouse_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, int lGetInkDataType);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPMouse_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPMouse_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPMouse_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, uint ulFormat);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_Base64Decode(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder EncodeStr, StringBuilder SaveFileStr);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_SaveDrawingImage(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder ImageName, int dpi);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern long PPMouse_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_SetPenColor(DEVICE_TYPE_ID deviceID, uint ulR, uint ulG, uint ulB);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_SetPenWidth(DEVICE_TYPE_ID deviceID, uint ulWidth);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPMouse_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, uint ulHorMargin, uint ulVerMargin);
        /// <summary>
        /// Like the PPL10B and PPNature initializers, this uses the default convention rather than
        /// Cdecl and takes no canvas rectangle.
        /// </summary>
        [DllImport("PPSignToolSDK.dll")]
        public static extern IntPtr PPMouse_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd);
        /// <summary>
        /// Returns long here, while the PPL10B counterpart returns IntPtr and the PPL398 and PPL500
        /// ones are Cdecl with IntPtr.
        /// </summary>
        [DllImport("PPSignToolSDK.dll")]
        public static extern long PPMouse_UnInitialDevice(DEVICE_TYPE_ID deviceID);
        /// <summary>
        /// PPNature has SetPenStyle and getDeviceInfo, which PPMouse lacks, but this class declares
        /// for it no hardware ID or version queries, LED, calibration, device-data, SaveDeviceImage
        /// or status-callback calls.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPNature_AboutBox();
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_Base64Decode(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder EncodeStr, StringBuilder SaveFileStr);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_Clear(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPNature_FreeInkPointTime(DEVICE_TYPE_ID deviceID, IntPtr pTimeString);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_GetDecodePacketsData(DEVICE_TYPE_ID deviceID, int lIndex, int lGetInkDataType);
        /// <summary>
        /// Same three-way binding as PPL398: the out IntPtr, tagPPAXIS and StringBuilder forms all
        /// reach PPNature_getDeviceInfo.
        /// </summary>
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_getDeviceInfo(DEVICE_TYPE_ID deviceID, int nIndex, out IntPtr lpOutput);
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPNature_getDeviceInfo", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_getDeviceInfoPPAXIS(DEVICE_TYPE_ID deviceID, int nIndex, out tagPPAXIS lpOutput);
        [DllImport("PPSignToolSDK.dll", EntryPoint="PPNature_getDeviceInfo", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_getDeviceInfoString(DEVICE_TYPE_ID deviceID, int nIndex, StringBuilder lpOutput);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPNature_GetInkPointTime(DEVICE_TYPE_ID deviceID, int lIndex);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_GetTotalDecodePacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_GetTotalPacketsNumber(DEVICE_TYPE_ID deviceID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_getPackets(DEVICE_TYPE_ID deviceID, ref tagPACKETS InputReport);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern void PPNature_PacketsBase64EncodeFree(DEVICE_TYPE_ID deviceID, IntPtr pMem);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern IntPtr PPNature_PacketsBase64Encode(DEVICE_TYPE_ID deviceID, uint ulFormat);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Unicode, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_SaveDrawingImage(DEVICE_TYPE_ID deviceID, uint ulFormat, StringBuilder ImageName, int dpi);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern long PPNature_SetCanvasSize(DEVICE_TYPE_ID deviceID, int x, int y, int ulCanvasWidth, int ulCanvasHeight);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_SetPenColor(DEVICE_TYPE_ID deviceID, uint ulR, uint ulG, uint ulB);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_SetPenStyle(DEVICE_TYPE_ID deviceID, uint ulPenID);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_SetPenWidth(DEVICE_TYPE_ID deviceID, uint ulWidth);
        [DllImport("PPSignToolSDK.dll", CharSet=CharSet.Ansi, CallingConvention=CallingConvention.Cdecl)]
        public static extern int PPNature_SetSaveCenterImageClip(DEVICE_TYPE_ID deviceID, int bClipBlank, uint ulHorMargin, uint ulVerMargin);
        /// <summary>
        /// Takes only a window handle, so SetCanvasSize is the declared way to give this family a
        /// canvas rectangle.
        /// </summary>
        [DllImport("PPSignToolSDK.dll")]
        public static extern IntPtr PPNature_InitialDevice(DEVICE_TYPE_ID deviceID, IntPtr hWnd);
        [DllImport("PPSignToolSDK.dll")]
        public static extern long PPNature_UnInitialDevice(DEVICE_TYPE_ID deviceID);

        /// <summary>
        /// The Cdecl attribute fixes how the native side must call the thunk made from this
        /// delegate; the single int is all that arrives in managed code per call, and its meaning
        /// is not stated here.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void CallBackMyFun1(int lParam);

        /// <summary>
        /// The explicit numbers, not the member names, cross the boundary as a 4-byte int;
        /// reordering members is harmless, but renumbering changes the value the native side
        /// receives.
        /// </summary>
        public enum DEVICE_TYPE_ID
        {
            /// <summary>
            /// NONE_DEVICE is 0, the enum's default, so an unassigned DEVICE_TYPE_ID field holds
            /// it.
            /// </summary>
            NONE_DEVICE = 0,
            PPNature_DEVICE = 1,
            PPL398_DEVICE = 2,
            PPMouse = 3,
            PPL10B_DEVICE = 4,
            PPL500_DEVICE = 5
        }

        /// <summary>
        /// Has no StructLayout attribute, so C#'s default sequential layout applies: axMin at
        /// offset 0 and axMax at offset 4, 8 bytes in all, blittable.
        /// </summary>
        public struct tagPPAXIS
        {
            public int axMin;
            public int axMax;
        }

        /// <summary>
        /// Sequential by default: btn, X, Y and Press take 4 bytes each at offsets 0, 4, 8 and 12,
        /// and bStrokeEnd follows at offset 16.
        /// </summary>
        public struct tagPACKETS
        {
            public int btn;
            public int X;
            public int Y;
            public int Press;
            /// <summary>
            /// A bool field marshals by default as a 4-byte Win32 BOOL, not one byte, which makes
            /// the struct 20 bytes and non-blittable; any change to its type or marshalling changes
            /// the block getPackets copies in and back.
            /// </summary>
            public bool bStrokeEnd;
        }
    }
}
