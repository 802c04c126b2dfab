/*
 * Handles commands that other processes send by WM_COPYDATA and applies them to the shared
 * MainWindow, Sync, Sync_Spatha and Stats instances. ReceiveProc reads the command code from
 * dwData and a text payload from lpData, then dispatches. One code shows and restores the main
 * window, one toggles the sync effect and saves it, one calls into Sync_Spatha, and one carries an
 * XML device description. For that XML, MutiallyExclusiveAURA decides whether a keyboard or mouse
 * is listed in a group. The result is kept in bMutiallyExclusiveAURA and applied as a mask on the
 * main window, while sync and any running recording are stopped.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Forms;




namespace CYSATO
{
    class Receive
    {
        public const int WM_COPYDATA = 0x004A;
        /// <summary>
        /// These are command codes compared against dwData in ReceiveProc; senders must use the
        /// same values.
        /// </summary>
        public const int HOTKEY_ELVAVEL_SYNC = 0x8001;
        public const int MUTUALLY_EXCLUSIVE_AURA = 0x5566;
        /// <summary>
        /// Set by the MUTUALLY_EXCLUSIVE_AURA command. It is true when the last non-empty payload
        /// reported a keyboard or mouse in a group, and false otherwise; an empty payload leaves it
        /// unchanged.
        /// </summary>
        public bool bMutiallyExclusiveAURA = false;

        /// <summary>
        /// Managed mirror of the Win32 COPYDATASTRUCT. With CharSet.Unicode the marshaler reads
        /// lpData as a null-terminated UTF-16 string, so cbData is not used to find where it ends.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public string lpData;
        }

        private static Receive m_instance =null;
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, System.Text.StringBuilder retVal, int size, string filePath);

        [DllImport("kernel32.dll")]
        public static extern void OutputDebugString(string message);

        public static Receive getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Receive();
            }
            return m_instance;
        }
        /// <summary>
        /// The first Receive ever constructed becomes the shared instance, so if Register runs
        /// first, the object it creates is also the one getInstance returns.
        /// </summary>
        public  Receive()
        {
            if (m_instance == null)
            {
                m_instance = this;
            }
        }

        /// <summary>
        /// Returns true when the XML places a keyboard or mouse in a group. A first pass over
        /// root/device elements keyed "Group" sets a flag for each led whose locationname is
        /// Keyboard or Mouse. A second pass over root/devicelist/device then overrides those flags
        /// from each device's ingroup number, where nonzero means true. Example: a Group led named
        /// Keyboard, plus a devicelist Keyboard with ingroup 0 and no Mouse entries, gives false.
        /// </summary>
        private bool MutiallyExclusiveAURA(string strXML)
        {
            try
            {
                System.Xml.XmlDocument xmldoc = new System.Xml.XmlDocument();
                // With no resolver, DTDs and external entities named in the payload are not
                // fetched while loading.
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(strXML);
                bool bHasKeyboard = false;
                bool bHasMouse = false;
                System.Xml.XmlNodeList deviceList = xmldoc.SelectNodes("root/device");

                foreach (System.Xml.XmlNode xn in deviceList)
                {
                    if (xn.Attributes["key"].Value.Equals("Group"))
                    {
                        foreach (System.Xml.XmlNode xnParent in xn.ChildNodes)
                        {
                            if (xnParent.Name.Equals("ledlist"))
                            {
                                foreach (System.Xml.XmlNode xnName in xnParent.ChildNodes)
                                {
                                    if (xnName.Name.Equals("led"))
                                    {
                                        // Every led needs a key attribute and location,
                                        // locationname and type children. A missing one produces a
                                        // null reference, which the catch turns into false for the
                                        // whole payload.
                                        string strKey = xnName.Attributes["key"].Value;
                                        string strLocation = xnName.SelectSingleNode("location").InnerText;
                                        string strLocationName = xnName.SelectSingleNode("locationname").InnerText;
                                        string strType = xnName.SelectSingleNode("type").InnerText;

                                        if (strLocationName.Equals("Keyboard"))
                                        {
                                            bHasKeyboard = true;
                                        }
                                        else if (strLocationName.Equals("Mouse"))
                                        { 
                                            bHasMouse = true;   
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Runs after the group pass, so an explicit ingroup value overrides whatever the
                // led list implied.
                System.Xml.XmlNodeList devicelistList = xmldoc.SelectNodes("root/devicelist");
                foreach(System.Xml.XmlNode xn in devicelistList)
                {
                    foreach (System.Xml.XmlNode xnParent in xn.ChildNodes)
                    {
                        if(xnParent.Name.Equals("device"))
                        {
                            if(xnParent.Attributes["key"].Value.Equals("Keyboard"))
                            {
                                string strInGroup = xnParent.SelectSingleNode("ingroup").InnerText;
                                // A non-numeric ingroup throws FormatException, which also ends in
                                // false.
                                int iGroup = Convert.ToInt32(strInGroup);
                                if(iGroup == 0)
                                {
                                    bHasKeyboard = false;
                                }
                                else
                                {
                                    bHasKeyboard = true;
                                }
                            }
                            else if(xnParent.Attributes["key"].Value.Equals("Mouse"))
                            {
                                string strInGroup = xnParent.SelectSingleNode("ingroup").InnerText;
                                int iGroup = Convert.ToInt32(strInGroup);
                                if (iGroup == 0)
                                {
                                    bHasMouse = false;
                                }
                                else
                                {
                                    bHasMouse = true;
                                }
                            }
                        }
                    }
                }


                if(bHasKeyboard || bHasMouse)
                {
                    return true;
                }

                return false;
            }
            catch (Exception e)
            {
                OutputDebugString("[MutiallyExclusiveAURA] Exception: " + e.Message);

                return false;
            }
        }
        /// <summary>
        /// Only WM_COPYDATA is handled. lParam points at the sender's COPYDATASTRUCT, which Windows
        /// keeps valid only while the message is being processed, so the payload is copied into
        /// managed values at once.
        /// </summary>
        public void ReceiveProc(object sender, MessageEventArgs msg)
        {
            if (msg.Message == WM_COPYDATA)
            {
                COPYDATASTRUCT mystr = (COPYDATASTRUCT)System.Runtime.InteropServices.Marshal.PtrToStructure(msg.lParam, typeof(COPYDATASTRUCT));
                int mytype = mystr.dwData.ToInt32();
                // Every sender must supply a string in lpData, even for codes that ignore it,
                // because ToString is called here before the switch.
                string strReceiveData = mystr.lpData.ToString();

                switch (mytype)
                {
                  
                    case SendDataToAgent.SET_SPATHA_EFFECT_RESPONSE:
                        // GetSpathaHandle runs before EnterSYNCMode on the same shared instance.
                        Sync_Spatha.getInstance().GetSpathaHandle();
                        Sync_Spatha.getInstance().EnterSYNCMode();
                        break;
                    case SendDataToAgent.SHOW_NORMAL:
                        // Puts the window back in the taskbar and shows it before restoring its
                        // state, then starts StartListDevice.
                        MainWindow.getInstance().ShowInTaskbar = true;
                        MainWindow.getInstance().Show();
                        MainWindow.getInstance().WindowState = System.Windows.WindowState.Normal;
                        MainWindow.getInstance().StartListDevice.Start();
                        break;
                    case HOTKEY_ELVAVEL_SYNC:
                        // LoadMultiLanguages runs when bInit is false, before LvEffect is read.
                        if (!Sync.getInstance().bInit)
                        {
                            Sync.getInstance().LoadMultiLanguages();
                        }

                        // Toggles between index 0 and a non-zero index. From 0 it restores the
                        // Effect value saved in config.ini beside the executable; from any other
                        // index it goes back to 0. Example: Effect=3 selects index 3, while a
                        // missing key yields the default "0", which selects index 1. A non-numeric
                        // value throws FormatException out of ReceiveProc.
                        if (Sync.getInstance().LvEffect.SelectedIndex == 0)
                        {
                                string executeFolder = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                                string strFile = executeFolder + "\\config.ini";

                                StringBuilder temp = new StringBuilder(512);
                                GetPrivateProfileString("Sync", "Effect", "0", temp, 512, strFile);
                                if (Convert.ToInt32(temp.ToString()) != 0)
                                {
                                    Sync.getInstance().LvEffect.SelectedIndex = Convert.ToInt32(temp.ToString());
                                }
                                else
                                {
                                    Sync.getInstance().LvEffect.SelectedIndex = 1;
                                }
                        }
                        else
                        {
                            Sync.getInstance().LvEffect.SelectedIndex = 0;
                        }
                        // After either change the timer is stopped, the new selection is saved
                        // with SaveChanged, and BtnSave is disabled.
                        Sync.getInstance().syncTimer.Stop();
                        Sync.getInstance().SaveChanged();
                        Sync.getInstance().BtnSave.IsEnabled = false;

                        break;
                    case MUTUALLY_EXCLUSIVE_AURA:
                        OutputDebugString("[Armoury UI]" + strReceiveData);
                        // An empty payload is ignored and leaves both the flag and the mask as
                        // they were.
                        if (!strReceiveData.Equals(""))
                        {
                            if (MutiallyExclusiveAURA(strReceiveData))
                            {
                                bMutiallyExclusiveAURA = true;
                                // In the MouseRad and KeyboardRad views the mask is applied with
                                // MouseNum; every other view passes -1.
                                if(MainWindow.getInstance().strFunctionName == "MouseRad" || MainWindow.getInstance().strFunctionName == "KeyboardRad")
                                {
                                    MainWindow.getInstance().MutiallyExclusiveAURAMask(MainWindow.getInstance().MouseNum, true);
                                }
                                else
                                {
                                    MainWindow.getInstance().MutiallyExclusiveAURAMask(-1, true);
                                }
                                
                                // Whenever a keyboard or mouse is reported in a group, any running
                                // recording is stopped and sync is halted.
                                if(Stats.getInstance().bRecordFlag)
                                {
                                    Stats.getInstance().StopRecord();
                                }
                                Sync.getInstance().StopSync();

                            }
                            else
                            {
                                // A payload that lists no keyboard or mouse in a group, or that
                                // fails to parse, clears the flag and removes the mask using
                                // MouseNum.
                                bMutiallyExclusiveAURA = false;
                                MainWindow.getInstance().MutiallyExclusiveAURAMask(MainWindow.getInstance().MouseNum, false);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
