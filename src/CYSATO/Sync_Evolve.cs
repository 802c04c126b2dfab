/*
 * Finds HID devices whose column-4 value equals 0x185B and drives their LEDs through functions
 * exported by a native DLL. CheckEvolveExist fills m_evolveInfo with the listing from
 * SPATHAHID.HIDFunction.ListForHidDevice and strips the other devices. Every later call reads
 * device paths from column 0 of that cached table, so CheckEvolveExist must run first. The setter
 * and mode methods loop over all cached devices, while GetFrame queries only the first. A shared
 * instance is available through getInstance.
 */
using System.Windows;

namespace CYSATO
{
    public class Sync_Evolve
    {
        [System.Runtime.InteropServices.DllImport("EVOLVE SYNC Dll.dll", EntryPoint = "EVOLVESetLEDSYNCFRAME", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern bool EVOLVESetLEDSYNCFRAME(string DevicePath, byte Data);

        [System.Runtime.InteropServices.DllImport("EVOLVE SYNC Dll.dll", EntryPoint = "EVOLVEGetLEDSYNCFRAME", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern int EVOLVEGetLEDSYNCFRAME(string DevicePath);

        [System.Runtime.InteropServices.DllImport("EVOLVE SYNC Dll.dll", EntryPoint = "EVOLVEEnterSYNCMode", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern bool EVOLVEEnterSYNCMode(string DevicePath);

        [System.Runtime.InteropServices.DllImport("EVOLVE SYNC Dll.dll", EntryPoint = "EVOLVELeaveSYNCMode", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern bool EVOLVELeaveSYNCMode(string DevicePath);

        [System.Runtime.InteropServices.DllImport("EVOLVE SYNC Dll.dll", EntryPoint = "EVOLVESetSYNCLED", CharSet = System.Runtime.InteropServices.CharSet.Auto, CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        internal static extern bool EVOLVESetSYNCLED(string DevicePath, byte Mode, byte R, byte G, byte B);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// Parallel columns from the HID listing, where index i in each list describes the same
        /// device. Column 0 holds the path passed to the DLL, and column 4 holds the value compared
        /// against 0x185B. The field is null until CheckEvolveExist runs.
        /// </summary>
        System.Collections.ArrayList[] m_evolveInfo;
        private static Sync_Evolve m_instance;

        public static Sync_Evolve getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Sync_Evolve();
            }
            return m_instance;
        }

        /// <summary>
        /// Each construction replaces the shared instance, so an object created directly becomes
        /// what getInstance returns.
        /// </summary>
        public Sync_Evolve()
        {
            m_instance = this;
        }

        public bool CheckEvolveExist()
        {
            m_evolveInfo = SPATHAHID.HIDFunction.ListForHidDevice();
            //Find evolve device in this list
            for (int i = 0; i < m_evolveInfo[4].Count; i++)
            {
                int thisVid = System.Convert.ToInt32(m_evolveInfo[4][i]);
                // A mismatch removes entry i from lists 0 through 7 to keep the columns aligned,
                // then i-- revisits the same index, which now holds the next entry. For example,
                // with column-4 values [A, 0x185B, B], i=0 removes A, i returns to 0 and keeps
                // 0x185B, then i=1 removes B, leaving one device and a true result.
                if (thisVid != 0x185B)
                {
                    for (int j = 0; j < 8; j++)
                    {
                        m_evolveInfo[j].RemoveAt(i);
                    }
                    i--;
                }
            }

            // The result counts only devices kept by the filter. The table is rebuilt on every
            // call, so devices added or removed since the last call are reflected here.
            if (m_evolveInfo[4].Count > 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the same frame value to every cached device; with no devices, the loop does
        /// nothing.
        /// </summary>
        public void SetFrame(byte byteFrame)
        {
            for (int i = 0; i < m_evolveInfo[0].Count; i++)
            {
                EVOLVESetLEDSYNCFRAME(
                    m_evolveInfo[0][i].ToString(),
                    byteFrame);
            }
        }

        public byte GetFrame()
        {//no need to get all mouse frame
            // Requires at least one cached device, since index 0 is read directly. Negative
            // results map to 0; other values go through Convert.ToByte, which throws
            // OverflowException above 255.
            int iFrame = EVOLVEGetLEDSYNCFRAME(m_evolveInfo[0][0].ToString());
            if(iFrame < 0 )
            {
                return 0;
            }
            else
            {
                return System.Convert.ToByte(iFrame);
            }
        }

        public bool EnterSYNCMode()
        {
            bool bRet = false;
            // Per-device results only reach debugger output via OutputDebugString, and the loop
            // continues past a device that reports false.
            for (int i = 0; i < m_evolveInfo[0].Count; i++)
            {
                bRet = EVOLVEEnterSYNCMode(
                    m_evolveInfo[0][i].ToString());

                if (bRet == false)
                {
                    OutputDebugString("[Evolve] EnterSYNCMode = false");
                }
                else
                {
                    OutputDebugString("[Evolve] EnterSYNCMode = true");
                }
            }
            return true;
        }

        public bool SetSYNCLED(byte byteMode, byte byteR, byte byteG, byte byteB)
        {
            bool bRet = false;
            // Mode and RGB bytes go unchanged to every cached device, each result being logged the
            // same way as in EnterSYNCMode.
            for (int i = 0; i < m_evolveInfo[0].Count; i++)
            {
                bRet = EVOLVESetSYNCLED(
                    m_evolveInfo[0][i].ToString(),
                    byteMode, byteR, byteG, byteB);

                if (bRet == false)
                {
                    OutputDebugString("[Evolve] SetSYNCLED = false");
                }
                else
                {
                    OutputDebugString("[Evolve] SetSYNCLED = true");
                }
            }
            return true;
        }

        public bool LeaveSYNCMode()
         {
            bool bRet = false;
            // Leaves sync mode on each cached device in list order, logging each device's result.
            for (int i = 0; i < m_evolveInfo[0].Count; i++)
            {
                bRet = EVOLVELeaveSYNCMode(
                    m_evolveInfo[0][i].ToString());

                if (bRet == false)
                {
                    OutputDebugString("[Evolve] LeaveSYNCMode = false");
                }
                else
                {
                    OutputDebugString("[Evolve] LeaveSYNCMode = true");
                }
            }
            return true;
        }
    }
}
