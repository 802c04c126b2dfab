/*
 * The RAWINPUTDEVICE structure that Functions hands to RegisterRawInputDevices.
 */
using System;
using System.Runtime.InteropServices;

namespace MainPage
{
    class RawHIDInput
    {
        /// <summary>
        /// Lays out as the native RAWINPUTDEVICE: two 16-bit usages, 32-bit flags, then a
        /// pointer-sized window handle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RAWINPUTDEV
        {
            internal ushort usUsagePage;
            internal ushort usUsage;
            internal uint dwFlags;
            internal IntPtr hwndTarget;
        }
    }
}
