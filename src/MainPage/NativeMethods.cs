/*
 * Win32 declarations used by the program: SetupAPI and hid.dll to find and talk to the mice,
 * kernel32 to open them, and user32 for the window style, messages, pointer settings and raw input.
 */
using System;
using System.Runtime.InteropServices;

namespace MainPage
{
    /// <summary>
    /// Each declaration binds one native export. The names ending in A are ANSI entry points, so
    /// their strings cross as single-byte text. The user32 declarations bind the W entry points.
    /// </summary>
    class NativeMethods
    {
        /// <summary>
        /// GWL_EXSTYLE selects the extended style for SetWindowLong. Setting WS_EX_TOOLWINDOW there
        /// makes a tool window, which stays off the taskbar and out of the Alt+Tab list.
        /// </summary>
        internal const int GWL_EXSTYLE = -20;
        internal const uint WS_EX_TOOLWINDOW = 0x00000080;

        /// <summary>
        /// Matches the native layout: a 32-bit size and three 16-bit values, padded to 12 bytes by
        /// the default packing. Marshal.SizeOf reports that same 12.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct HIDD_ATTRIBUTES
        {
            /// <summary>
            /// HidD_GetAttributes reads this as the structure's size, so it must hold that size
            /// before the call.
            /// </summary>
            internal int Size;
            internal ushort VendorID;
            internal ushort ProductID;
            internal ushort VersionNumber;
        }

        /// <summary>
        /// HIDP_CAPS: five lengths and usages, 17 reserved words and ten counts, 64 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct HidCaps
        {
            internal ushort Usage;
            internal ushort UsagePage;
            internal ushort InputReportByteLength;
            internal ushort OutputReportByteLength;
            internal ushort FeatureReportByteLength;
            /// <summary>
            /// ByValArray puts the 17 words inline, so the ten counts after them sit at their
            /// native offsets.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 17)]
            internal ushort[] Reserved;
            internal ushort NumberLinkCollectionNodes;
            internal ushort NumberInputButtonCaps;
            internal ushort NumberInputValueCaps;
            internal ushort NumberInputDataIndices;
            internal ushort NumberOutputButtonCaps;
            internal ushort NumberOutputValueCaps;
            internal ushort NumberOutputDataIndices;
            internal ushort NumberFeatureButtonCaps;
            internal ushort NumberFeatureValueCaps;
            internal ushort NumberFeatureDataIndices;
        }

        /// <summary>
        /// Native SP_DEVICE_INTERFACE_DATA. Reserved is pointer-sized, so the size is 4 + 16 + 4 +
        /// 8 = 32 bytes in a 64-bit process and 28 in a 32-bit one. Marshal.SizeOf gives the right
        /// figure in either.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct DeviceInterfaceData
        {
            /// <summary>
            /// Must hold that size before SetupDiEnumDeviceInterfaces is called, or the call fails.
            /// </summary>
            internal int Size;
            internal Guid InterfaceClassGuid;
            internal int Flags;
            internal IntPtr Reserved;
        }

        /// <summary>
        /// SP_DEVICE_INTERFACE_DETAIL_DATA_A with room for any device path.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        internal struct DeviceInterfaceDetailData
        {
            internal int Size;
            /// <summary>
            /// ByValTStr with CharSet.Ansi reserves 1024 bytes inline, the terminating zero
            /// included. The struct is therefore 1028 bytes, and paths up to 1023 characters fit.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1024)]
            internal string DevicePath;
        }

        /// <summary>
        /// Returns a device information set handle, or INVALID_HANDLE_VALUE (-1, not zero) on
        /// failure. A set that was created must be released with SetupDiDestroyDeviceInfoList.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevsA", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern IntPtr SetupDiGetClassDevs(ref Guid ClassGuid, string Enumerator, IntPtr hwndParent, uint Flags);

        /// <summary>
        /// MemberIndex counts up from zero. Once the index passes the last interface, the call
        /// returns false with ERROR_NO_MORE_ITEMS as the last error, and that is how a loop over
        /// the set ends.
        /// </summary>
        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiEnumDeviceInterfaces(IntPtr DeviceInfoSet, uint DeviceInfoData, ref Guid InterfaceClassGuid, uint MemberIndex, ref DeviceInterfaceData DeviceInterfaceData);

        /// <summary>
        /// The IntPtr form allows a null buffer of size 0. The call then fails but writes the byte
        /// count it needs to RequiredSize.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceInterfaceDetailA", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref DeviceInterfaceData DeviceInterfaceData, IntPtr DeviceInterfaceDetailData, uint DeviceInterfaceDetailDataSize, ref uint RequiredSize, IntPtr DeviceInfoData);

        /// <summary>
        /// The ref form receives the ANSI path into DevicePath. DeviceInterfaceDetailDataSize tells
        /// the call how much room the marshaled struct offers.
        /// </summary>
        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceInterfaceDetailA", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern bool SetupDiGetDeviceInterfaceDetail(IntPtr DeviceInfoSet, ref DeviceInterfaceData DeviceInterfaceData, ref DeviceInterfaceDetailData DeviceInterfaceDetailData, uint DeviceInterfaceDetailDataSize, ref uint RequiredSize, IntPtr DeviceInfoData);

        [DllImport("setupapi.dll", SetLastError = true)]
        internal static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        // The HidD_ calls return a one-byte BOOLEAN.
        [DllImport("hid.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetAttributes(IntPtr HidDeviceObject, out HIDD_ATTRIBUTES Attributes);

        /// <summary>
        /// Allocates a preparsed-data block and writes its pointer. HidP_GetCaps reads from that
        /// block, and it stays allocated until HidD_FreePreparsedData releases it.
        /// </summary>
        [DllImport("hid.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetPreparsedData(IntPtr HidDeviceObject, ref IntPtr PreparsedData);

        [DllImport("hid.dll", EntryPoint = "HidD_FreePreparsedData")]
        [return: MarshalAs(UnmanagedType.U1)]
        private static extern bool HidD_FreePreparsedData(IntPtr PreparsedData);

        /// <summary>
        /// The native call takes the pointer itself; the ref form is the one the callers use.
        /// </summary>
        internal static bool HidD_FreePreparsedData(ref IntPtr PreparsedData)
        {
            return HidD_FreePreparsedData(PreparsedData);
        }

        /// <summary>
        /// Returns an NTSTATUS code, not a Boolean, so success is one specific status value rather
        /// than any nonzero result.
        /// </summary>
        [DllImport("hid.dll")]
        internal static extern int HidP_GetCaps(IntPtr PreparsedData, ref HidCaps Capabilities);

        /// <summary>
        /// Byte 0 of ReportBuffer is the report ID. The length normally equals the device's
        /// FeatureReportByteLength from HidCaps.
        /// </summary>
        [DllImport("hid.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_SetFeature(IntPtr HidDeviceObject, byte[] ReportBuffer, uint ReportBufferLength);

        /// <summary>
        /// On entry, byte 0 names the report to fetch; the device's reply then overwrites the
        /// buffer.
        /// </summary>
        [DllImport("hid.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetFeature(IntPtr HidDeviceObject, byte[] ReportBuffer, uint ReportBufferLength);

        /// <summary>
        /// Both string calls write UTF-16 text into the byte buffer, so BufferLength counts bytes
        /// and the result needs Unicode decoding.
        /// </summary>
        [DllImport("hid.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetProductString(IntPtr HidDeviceObject, byte[] Buffer, uint BufferLength);

        [DllImport("hid.dll")]
        [return: MarshalAs(UnmanagedType.U1)]
        internal static extern bool HidD_GetManufacturerString(IntPtr HidDeviceObject, byte[] Buffer, uint BufferLength);

        /// <summary>
        /// Opens a device path such as the one DevicePath receives. Failure returns
        /// INVALID_HANDLE_VALUE (-1), not zero, and an open handle is released with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateFileA", CharSet = CharSet.Ansi, SetLastError = true)]
        internal static extern IntPtr CreateFile(string FileName, uint DesiredAccess, uint ShareMode, IntPtr SecurityAttributes, uint CreationDisposition, uint FlagsAndAttributes, IntPtr TemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr Handle);

        /// <summary>
        /// For GWL_EXSTYLE this returns the previous style, or zero on failure.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetWindowLongW")]
        internal static extern int SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);

        [DllImport("user32.dll")]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Returns zero when no top-level window matches. A null argument matches any class or any
        /// title.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindowW", CharSet = CharSet.Unicode)]
        internal static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "SendMessageW")]
        internal static extern IntPtr SendMessage(IntPtr hWnd, int Msg, int wParam, IntPtr lParam);

        /// <summary>
        /// This form passes pvParam as a plain value, which SPI_SETMOUSESPEED expects, with a speed
        /// from 1 to 20. SPIF_SENDCHANGE broadcasts the change to other windows.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfoW")]
        internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, uint pvParam, uint fWinIni);

        /// <summary>
        /// This form passes a pointer to the array, which SPI_SETMOUSE expects: three ints, two
        /// thresholds followed by the acceleration.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SystemParametersInfoW")]
        internal static extern bool SystemParametersInfo(uint uiAction, uint uiParam, int[] pvParam, uint fWinIni);

        /// <summary>
        /// cbSize is the size of one RAWINPUTDEV: 16 bytes in a 64-bit process, 12 in a 32-bit one.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        internal static extern bool RegisterRawInputDevices(RawHIDInput.RAWINPUTDEV[] pRawInputDevices, uint uiNumDevices, uint cbSize);
    }
}
