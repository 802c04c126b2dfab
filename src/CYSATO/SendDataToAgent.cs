/*
 * Sends WM_COPYDATA messages carrying a numeric ID and a Unicode string to one of two top-level
 * windows, each located by a fixed class name and window title. A lazily created shared instance
 * exposes two send methods that differ only in the target window. Each method looks up its window
 * on every call, so no handle is cached, and an absent window simply receives nothing.
 */
using System;

namespace CYSATO
{
    //announce SPATHA agent to send RGB effect to Self by copydatastruct
    #region SPATHA_AGENT_CONFIG
    internal class SendDataToAgent
    {
        public const string SPATHA_AGENT_CLASS = "SpathaAgentClass";
        public const string SPATHA_AGENT_NAME = "SpathaAgentName";
        public const string CYSATO_CLASS = "CysaToClass";
        public const string CYSATO_NAME = "CysaToName";
        public const int WM_COPYDATA = 0x004A;
        public const int SET_SPATHA_EFFECT = 0x8001;
        public const int SET_SPATHA_EFFECT_RESPONSE = 0x8002;
        public const int SYNC_EFFECT = 0x8003;
        public const int DESTROY_AGENT = 0x70FF;
        public const int SHOW_NORMAL = 0x9001;

        private static SendDataToAgent m_instance;

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "SendMessage", SetLastError = false, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public static extern int SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, ref COPYDATASTRUCT lParam);

        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", SetLastError = true)]
        public static extern IntPtr ChangeWindowMessageFilter(uint message, uint dwFlag);  

        [System.Runtime.InteropServices.StructLayoutAttribute(System.Runtime.InteropServices.LayoutKind.Sequential, CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public Int32 cbData;
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
            public string lpData;
        }

        /// <summary>
        /// Creates the shared instance on first call. The constructor also registers itself when no
        /// instance exists yet, so an object constructed directly can become the one returned here.
        /// </summary>
        public static SendDataToAgent getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new SendDataToAgent();
            }
            return m_instance;
        }

        public SendDataToAgent()
        {
            if(m_instance == null)
            {
                m_instance = this;
            }
        }

        private IntPtr GetSpathaAgentHandle()
        {
            return FindWindow(SPATHA_AGENT_CLASS, SPATHA_AGENT_NAME);
        }

        private IntPtr GetArmouryHandle()
        {
            return FindWindow(CYSATO_CLASS, CYSATO_NAME);
        }

        public void SendCopyDataToSpathaAgent(Int32 messageID, string strMsg)
        {               
            IntPtr hWnd = GetSpathaAgentHandle();
            // cbData counts UTF-16 bytes including the terminator; for example, "ab" becomes
            // "ab\0", three chars at two bytes each, so len is 6.
            byte[] sarr = System.Text.Encoding.Unicode.GetBytes(strMsg + '\0');
            Int32 len = sarr.Length;

            COPYDATASTRUCT cds;
            cds.dwData = (IntPtr)messageID;
            cds.lpData = strMsg;
            cds.cbData = len;

            // FindWindow yields IntPtr.Zero when no matching window exists, and the message is
            // then dropped without error. SendMessage returns only after the receiver has handled
            // the message, so the marshaled string stays valid for that time.
            if (hWnd != IntPtr.Zero)
            {
                SendMessage(hWnd, WM_COPYDATA, IntPtr.Zero, ref cds);
            }
        }

        /// <summary>
        /// Same packing as SendCopyDataToSpathaAgent, but targets the window found by CYSATO_CLASS
        /// and CYSATO_NAME.
        /// </summary>
        public void SendCopyDataToSelf(Int32 messageID, string strMsg)
        {
            IntPtr hWnd = GetArmouryHandle();
            byte[] sarr = System.Text.Encoding.Unicode.GetBytes(strMsg + '\0');
            Int32 len = sarr.Length;

            COPYDATASTRUCT cds;
            cds.dwData = (IntPtr)messageID;
            cds.lpData = strMsg;
            cds.cbData = len;

            if (hWnd != IntPtr.Zero)
            {
                SendMessage(hWnd, WM_COPYDATA, IntPtr.Zero, ref cds);
            }
        }



    }

    #endregion SPATHA_AGENT_CONFIG
}
