/*
 * Drives a page that applies one lighting effect (Off, Static, Breathing or Color Cycle) with one
 * RGB color to every supported connected device at once, and stores the choice in the Sync section
 * of config.ini beside the executable. Saving or QuickSync sets the shared effect and color
 * fields, shows the Animation overlay, calls SetEffect to configure each present device, and
 * starts a 5-second DispatcherTimer. Each tick waits until the number of devices SetEffect
 * configured matches the number of supported IDs in the main window's device list. It then hides
 * the overlay and either stops, or reads frames from the devices and writes the first one back to
 * all of them. The Static and Breathing color text boxes and triangle pickers update each other,
 * and flags stop a picker drag and a text change from reacting to one another.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using Microsoft.Win32;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Effects;
using GladiusII;
using Claymore;
using StrixImpact;
using Pugio;
using System.Reflection;
using System.Text;

namespace CYSATO
{
    /// <summary>
    /// Interaction logic for Sync.xaml
    /// </summary>
    public partial class Sync : UserControl
    {
        /// <summary>
        /// Shared instance; the constructor also assigns it, so an instance built from XAML becomes
        /// the one getInstance returns.
        /// </summary>
        private static Sync m_instance;
        private object thisLock = new Object();
        /// <summary>
        /// Order matters: the position of each name is the LvEffect item index and the
        /// m_iEffectIndex value (0 Off, 1 Static, 2 Breathing, 3 Color Cycle), and each name is
        /// also the MultiLang key for that item's label.
        /// </summary>
        public static string[] EFFECT
            = new string[4] {
                "Off", "Static", "Breathing", "Color Cycle"
            };

        /// <summary>
        /// Win32 INI writer, used to store the Sync section keys State, Effect, Color R, Color G
        /// and Color B in config.ini.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);
        /// <summary>
        /// Win32 INI reader; the def argument is returned when the key is missing, so a missing
        /// file or key yields the default string instead of an error.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// True while the Static picker is writing R, G and B itself, so
        /// StaticColorNumUpDown_TextChanged returns at once and does not range-check or revert the
        /// picker's own values.
        /// </summary>
        private bool m_bUsingStaticColorPicker = false;
        /// <summary>
        /// Same role as m_bUsingStaticColorPicker, for the Breathing picker and
        /// BreathingColorNumUpDown_TextChanged.
        /// </summary>
        private bool m_bUsingBreathingColorPicker = false;

        /// <summary>
        /// Last Static color that passed the picker-region test in
        /// StaticColorNumUpDown_TextChanged; the handler restores it when a typed value is negative
        /// or falls outside the region. These start at 0 until a color is accepted.
        /// </summary>
        private int m_iLastStaticColorR;
        private int m_iLastStaticColorG;
        private int m_iLastStaticColorB;
        /// <summary>
        /// Last accepted Breathing color, kept and restored the same way as the Static trio by
        /// BreathingColorNumUpDown_TextChanged.
        /// </summary>
        private int m_iLastBreathingColorR;
        private int m_iLastBreathingColorG;
        private int m_iLastBreathingColorB;

        /// <summary>
        /// Effect currently applied to devices (0 to 3, as in EFFECT), set by SaveChanged or
        /// QuickSync and read by SetEffect, GetFrame, SetFrame and SyncTimerProc.
        /// </summary>
        private int m_iEffectIndex;
        /// <summary>
        /// Color currently applied, set together with m_iEffectIndex; Color Cycle stores 0, 0, 0
        /// here.
        /// </summary>
        private int m_iColorR;
        private int m_iColorG;
        private int m_iColorB;

        /// <summary>
        /// Polls every 5 seconds after an effect is applied; started by SaveChanged and QuickSync,
        /// stopped by StopSync, the Default and Save buttons, and by itself when frame alignment is
        /// not needed.
        /// </summary>
        public DispatcherTimer syncTimer;
        /// <summary>
        /// Number of entries in the main window's device list whose ID is one of the supported
        /// ones, recomputed by GetSyncDevices.
        /// </summary>
        public int nSyncDevices;
        /// <summary>
        /// Number of devices SetEffect actually configured; SyncTimerProc does nothing until this
        /// equals nSyncDevices.
        /// </summary>
        public int nTempSyncDevices;

        /// <summary>
        /// Set after the first successful load on becoming visible; until then selection and color
        /// changes do not enable the Save button, so loading saved values does not mark the page as
        /// changed.
        /// </summary>
        public bool bInit = false;

        /// <summary>
        /// Win32 debug output, used to log each device's frame value in GetFrame.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern void OutputDebugString(string message);

        /// <summary>
        /// Lazily creates the page on first use; later calls return the same instance, including
        /// one created elsewhere through the constructor.
        /// </summary>
        public static Sync getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Sync();
            }
            return m_instance;
        }

        /// <summary>
        /// Order matters: InitializeComponent must run first so the named controls exist, and
        /// CreateColorNumUpDown attaches the TextChanged handlers before LoadDefault writes the
        /// default colors.
        /// </summary>
        public Sync()
        {
            InitializeComponent();

            IsVisibleChanged += new System.Windows.DependencyPropertyChangedEventHandler(_IsVisibleChanged);

            // Registers this object as the shared instance even when it was not created through
            // getInstance.
            m_instance = this;

            CreateColorNumUpDown();

            BtnSave.IsEnabled = false;

            // The timer is created stopped; only SaveChanged and QuickSync start it.
            syncTimer = new DispatcherTimer();
            syncTimer.Tick += new EventHandler(SyncTimerProc);
            // Arguments are days, hours, minutes, seconds, milliseconds, so 5000 ms gives a
            // 5-second tick.
            syncTimer.Interval = new TimeSpan(0, 0, 0, 0, 5000);
            syncTimer.Stop();

            // Hosts the shared Animation overlay on this page's canvas, 89 units from the top, and
            // hides it until an effect is being applied. Because a WPF element can have only one
            // parent, the overlay cannot be in another panel at the same time.
            MainCanvas.Children.Add(Animation.getInstance());
            Canvas.SetTop(Animation.getInstance(), 89);
            Animation.getInstance().HideAnimation();

            // Starts with Off selected, red (255, 0, 0) in both color editors, and sync released
            // on every present device.
            LoadDefault();
        }

        /// <summary>
        /// Reads the language code from the application's key under HKCU\Software and relabels the
        /// Effects title, the Default and Save buttons and the effect list in that language.
        /// </summary>
        public void LoadMultiLanguages()
        {
            // The first two blocks create each level of the key path if it is missing, so the
            // third block can open it writable.
            RegistryKey rkhkcu = Registry.CurrentUser;
            rkhkcu = rkhkcu.OpenSubKey("Software", true);
            rkhkcu = rkhkcu.CreateSubKey("BRIVERIA");

            rkhkcu = Registry.CurrentUser;
            rkhkcu = rkhkcu.OpenSubKey("Software", true);
            rkhkcu = rkhkcu.OpenSubKey("BRIVERIA", true);
            rkhkcu = rkhkcu.CreateSubKey("ELVAVEL Armoury");

            rkhkcu = Registry.CurrentUser;
            rkhkcu = rkhkcu.OpenSubKey("Software", true);
            rkhkcu = rkhkcu.OpenSubKey("BRIVERIA", true);
            rkhkcu = rkhkcu.OpenSubKey("ELVAVEL Armoury", true);

            // The Language value must exist and hold an integer string; otherwise ToString or
            // Convert.ToInt32 throws, and _IsVisibleChanged swallows it before LoadConfig runs.
            Object objLanguage = rkhkcu.GetValue("Language");
            int iMultiLangCode = Convert.ToInt32(objLanguage.ToString());

            TbEffects.Text = MultiLang.getInstance().getLanguageString(iMultiLangCode, "EFFECTS");
            BtnDefault.Content = MultiLang.getInstance().getLanguageString(iMultiLangCode, "DEFAULT");
            BtnSave.Content = MultiLang.getInstance().getLanguageString(iMultiLangCode, "SAVE");

            CreateEffectList(iMultiLangCode);
        }

        /// <summary>
        /// Counts entries in MainWindow's Device[4] list whose ID matches a supported model, stores
        /// the count in nSyncDevices and returns it. The decimal IDs equal the hex product IDs used
        /// with CheckDeviceExist, for example 6172 = 0x181C and 6235 = 0x185B. Each matching entry
        /// adds one, so Spatha wired and wireless both counted gives 2, and unknown IDs add
        /// nothing.
        /// </summary>
        private int GetSyncDevices()
        {
            nSyncDevices = 0;

            for (int i = 0; i < MainWindow.getInstance().Device[4].Count; ++i)
            {
                // Each entry is converted with Convert.ToInt32, so a value that is not numeric
                // throws here.
                switch (Convert.ToInt32(MainWindow.getInstance().Device[4][i]))
                {
                    case 6172://Spatha Wired
                    case 6180://Spatha Wireless
                        nSyncDevices += 1;
                        break;
                    case 6221://Claymore
                        nSyncDevices += 1;
                        break;
                    case 6213://GladiusII
                        nSyncDevices += 1;
                        break;
                    case 6263://GladiusII Origin
                        nSyncDevices += 1;
                        break;
                    case 6215://Strix Impact
                        nSyncDevices += 1;
                        break;
                    case 6214://Pugio
                        nSyncDevices += 1;
                        break;
                    case 6235://Keylap
                        nSyncDevices += 1;
                        break;
                }
            }

            return nSyncDevices;
        }

        /*----------------------------*/
        /*--------Sync Event---------*/
        /*----------------------------*/
        private void SetEffect(int iEffectIndex, int iColorR, int iColorG, int iColorB)
        {
            // Reset before the per-device blocks below; each device that passes both the presence
            // check and its module's own existence check adds one, and SyncTimerProc compares the
            // total with nSyncDevices.
            nTempSyncDevices = 0;

            // Refreshes nSyncDevices so it is current when the timer compares the two counts.
            GetSyncDevices();

            // Each device gets two checks: the main window must list its product ID with the
            // 0x0B05 first argument, and its own module must also report it present.
            if ((MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x181C/*Spatha*/)) || (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1824/*Spatha Wireless*/)))
            {
                if (Sync_Spatha.getInstance().CheckSpathaExist())
                {
                    // Spatha leaves sync mode before the new effect command is sent to its agent.
                    Sync_Spatha.getInstance().LeaveSYNCMode();

                    if (iEffectIndex == 1)//Static
                    {
                        // The message is an effect prefix chosen by iEffectIndex followed by the
                        // stored R, G and B, each ending in a semicolon; Static red gives
                        // "00000001;255;0;0;". Effect 0 sends no command but still counts the
                        // device.
                        SendDataToAgent.getInstance().SendCopyDataToSpathaAgent(SendDataToAgent.SET_SPATHA_EFFECT, "00000001;" + m_iColorR.ToString() + ";" + m_iColorG.ToString() + ";" + m_iColorB.ToString() + ";");
                    }
                    else if (iEffectIndex == 2)//Breathing
                    {
                        SendDataToAgent.getInstance().SendCopyDataToSpathaAgent(SendDataToAgent.SET_SPATHA_EFFECT, "00001010;" + m_iColorR.ToString() + ";" + m_iColorG.ToString() + ";" + m_iColorB.ToString() + ";");
                    }
                    else if (iEffectIndex == 3)//ColorCycle
                    {
                        SendDataToAgent.getInstance().SendCopyDataToSpathaAgent(SendDataToAgent.SET_SPATHA_EFFECT, "00001110;" + m_iColorR.ToString() + ";" + m_iColorG.ToString() + ";" + m_iColorB.ToString() + ";");
                    }
                    nTempSyncDevices++;
                }
            }

            //==========Claymore==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x184D))
            {
                if (Claymore.DeviceInfo.getInstance().CheckClaymoreExist())
                {
                    Claymore.MainPage.getInstance().ShowSyncMask();
                    // Claymore, Gladius II, Gladius II Origin and Pugio receive the stored effect
                    // index unchanged (0 to 3) plus the stored color, after their page shows its
                    // sync mask.
                    Claymore.Lighting.getInstance().SetSyncEffect(m_iEffectIndex, m_iColorR, m_iColorG, m_iColorB);
                    // Only Claymore also gets remote control enabled here; SaveChanged's Off
                    // branch disables it again.
                    Claymore.Protocol.getInstance().enableRemoteControl(1);
                    nTempSyncDevices++;
                }
            }

            //==========Gladius II==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1845))
            {
                if (GladiusII.DeviceInfo.getInstance().CheckGladiusIIExist())
                {
                    GladiusII.MainPage.getInstance().ShowSyncMask();
                    GladiusII.Lighting.getInstance().SetSyncEffect(m_iEffectIndex, m_iColorR, m_iColorG, m_iColorB);
                    nTempSyncDevices++;
                }
            }

            //==========Gladius II Origin==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1877))
            {
                if (GladiusII_Origin.DeviceInfo.getInstance().CheckGladiusIIOriginExist())
                {
                    GladiusII_Origin.MainPage.getInstance().ShowSyncMask();
                    GladiusII_Origin.Lighting.getInstance().SetSyncEffect(m_iEffectIndex, m_iColorR, m_iColorG, m_iColorB);
                    nTempSyncDevices++;
                }
            }

            //==========Strix Impact==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1847))
            {
                if (StrixImpact.DeviceInfo.getInstance().CheckStrixImpactExist())
                {
                    // Strix Impact takes an index one lower: Static 1 becomes 0, Breathing 2
                    // becomes 1, Color Cycle 3 becomes 2, and Off becomes -1.
                    StrixImpact.Lighting.getInstance().SyncEffectStart(m_iEffectIndex - 1, m_iColorR, m_iColorG, m_iColorB);
                    nTempSyncDevices++;
                }
            }

            //==========Pugio==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1846))
            {
                if (Pugio.DeviceInfo.getInstance().CheckPugioExist())
                {
                    Pugio.MainPage.getInstance().ShowSyncMask();
                    Pugio.Lighting.getInstance().SetSyncEffect(m_iEffectIndex, m_iColorR, m_iColorG, m_iColorB);
                    nTempSyncDevices++;
                }
            }

            //==========Keylap==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x185B))
            {
                if (Sync_Evolve.getInstance().CheckEvolveExist())
                {
                    // Evolve is taken out of sync mode, given the new LED effect and color, and
                    // then put back into sync mode. Convert.ToByte throws OverflowException for
                    // any value outside 0 to 255.
                    Sync_Evolve.getInstance().LeaveSYNCMode();
                    Sync_Evolve.getInstance().SetSYNCLED(Convert.ToByte(m_iEffectIndex), Convert.ToByte(m_iColorR), Convert.ToByte(m_iColorG), Convert.ToByte(m_iColorB));
                    Sync_Evolve.getInstance().EnterSYNCMode();
                    nTempSyncDevices++;
                }
            }
        }

        /// <summary>
        /// Collects one current frame value from each present device, in the fixed order Spatha,
        /// Claymore, Gladius II, Gladius II Origin, Strix Impact, Pugio, Evolve, and logs each one.
        /// SetFrame uses only the first entry, so the earliest present device in this order sets
        /// the frame for all.
        /// </summary>
        private ArrayList GetFrame()
        {
            ArrayList arrFrame = new ArrayList();

            if ((MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x181C/*Spatha*/)) || (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1824/*Spatha Wireless*/)))
            {
                if (Sync_Spatha.getInstance().CheckSpathaExist())
                {
                    int iReturn = Sync_Spatha.getInstance().GetFrame();
                    arrFrame.Add(iReturn);
                    OutputDebugString("[Armoury][Sync] Spatha: GetFrame = " + iReturn.ToString());
                }
            }

            //==========Claymore==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x184D)/*Claymore*/)
            {
                if (Claymore.DeviceInfo.getInstance().CheckClaymoreExist())
                {
                    // Claymore reads the frame of the slot for the current effect (0 Static, 1
                    // Breathing, 2 Color Cycle); with effect 0 nothing is added to the list,
                    // though 0 is still logged.
                    int iFrame = 0;
                    if (m_iEffectIndex == 1)//Static
                    {
                        iFrame = Claymore.Interface.getInstance().GetFrame(0);
                        arrFrame.Add(iFrame);
                    }
                    else if (m_iEffectIndex == 2)//Breathing
                    {
                        iFrame = Claymore.Interface.getInstance().GetFrame(1);
                        arrFrame.Add(iFrame);
                    }
                    else if (m_iEffectIndex == 3)//Color Cycle
                    {
                        iFrame = Claymore.Interface.getInstance().GetFrame(2);
                        arrFrame.Add(iFrame);
                    }
                    OutputDebugString("[Armoury][Sync] Claymore: GetFrame = " + iFrame.ToString());
                }
            }

            //==========Gladius II==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1845))
            {
                if (GladiusII.DeviceInfo.getInstance().CheckGladiusIIExist())
                {
                    int iFrame = GladiusII.Protocol.getInstance().GetFrame();
                    arrFrame.Add(iFrame);
                    OutputDebugString("[Armoury][Sync] Gladius II: GetFrame = " + iFrame.ToString());
                }
            }

            //==========Gladius II Origin==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1877))
            {
                if (GladiusII_Origin.DeviceInfo.getInstance().CheckGladiusIIOriginExist())
                {
                    int iFrame = GladiusII_Origin.Protocol.getInstance().GetFrame();
                    arrFrame.Add(iFrame);
                    OutputDebugString("[Armoury][Sync] Gladius II Origin: GetFrame = " + iFrame.ToString());
                }
            }

            //==========Strix Impact==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1847)/*StrixImpact*/)
            {
                if (StrixImpact.DeviceInfo.getInstance().CheckStrixImpactExist())
                {
                    int iFrame = StrixImpact.Protocol.getInstance().GetFrame();
                    arrFrame.Add(iFrame);
                    OutputDebugString("[Armoury][Sync] StrixImpact: GetFrame = " + iFrame.ToString());
                }
            }

            //==========Pugio==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1846)/*Pugio*/)
            {
                if (Pugio.DeviceInfo.getInstance().CheckPugioExist())
                {
                    int iFrame = Pugio.Protocol.getInstance().GetFrame();
                    arrFrame.Add(iFrame);
                    OutputDebugString("[Armoury][Sync] Pugio: GetFrame = " + iFrame.ToString());
                }
            }

            //==========Keylap==========
            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x185B)/*Evolve*/)
            {
                if (Sync_Evolve.getInstance().CheckEvolveExist())
                {
                    int iFrame = Sync_Evolve.getInstance().GetFrame();
                    arrFrame.Add(iFrame);
                    OutputDebugString("[Armoury][Sync] Evolve: GetFrame = " + iFrame.ToString());
                }
            }

            return arrFrame;
        }

        /// <summary>
        /// Writes frameArray[0] to every present device, so all of them move to the frame of the
        /// first device GetFrame read. The list needs at least one entry; SyncTimerProc calls this
        /// only after GetSyncDevices counted more than one device.
        /// </summary>
        private void SetFrame(ArrayList frameArray)
        {
            if ((MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x181C/*Spatha*/)) || (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1824/*Spatha Wireless*/)))
            {
                if (Sync_Spatha.getInstance().CheckSpathaExist())
                {
                    // Convert.ToByte throws OverflowException if the frame value is outside 0 to
                    // 255; Claymore alone receives it as an int.
                    Sync_Spatha.getInstance().SetFrame(Convert.ToByte(frameArray[0]));
                }
            }

            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x184D)/*Claymore*/)
            {
                if (Claymore.DeviceInfo.getInstance().CheckClaymoreExist())
                {
                    // Claymore writes to the same effect-specific slot GetFrame read from; with
                    // effect 0 it gets no frame.
                    if (m_iEffectIndex == 1)//Static
                    {
                        Claymore.Interface.getInstance().SetFrame(0, Convert.ToInt32(frameArray[0]));
                    }
                    else if (m_iEffectIndex == 2)//Breathing
                    {
                        Claymore.Interface.getInstance().SetFrame(1, Convert.ToInt32(frameArray[0]));
                    }
                    else if (m_iEffectIndex == 3)//Color Cycle
                    {
                        Claymore.Interface.getInstance().SetFrame(2, Convert.ToInt32(frameArray[0]));
                    }
                }
            }

            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1845)/*GladiusII*/)
            {
                if (GladiusII.DeviceInfo.getInstance().CheckGladiusIIExist())
                {
                    GladiusII.Protocol.getInstance().SetFrame(Convert.ToByte(frameArray[0]));
                }
            }

            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1877)/*GladiusII Origin*/)
            {
                if (GladiusII_Origin.DeviceInfo.getInstance().CheckGladiusIIOriginExist())
                {
                    GladiusII_Origin.Protocol.getInstance().SetFrame(Convert.ToByte(frameArray[0]));
                }
            }

            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1847)/*StrixImpact*/)
            {
                if (StrixImpact.DeviceInfo.getInstance().CheckStrixImpactExist())
                {
                    StrixImpact.Protocol.getInstance().SetFrame(Convert.ToByte(frameArray[0]));
                }
            }

            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x1846)/*Pugio*/)
            {
                if (Pugio.DeviceInfo.getInstance().CheckPugioExist())
                {
                    Pugio.Protocol.getInstance().SetFrame(Convert.ToByte(frameArray[0]));
                }
            }

            if (MainWindow.getInstance().CheckDeviceExist(0x0B05, 0x185B)/*Evolve*/)
            {
                if (Sync_Evolve.getInstance().CheckEvolveExist())
                {
                    Sync_Evolve.getInstance().SetFrame(Convert.ToByte(frameArray[0]));
                }
            }
        }

        /// <summary>
        /// Ends sync from outside the page: it stops the timer, selects Off and stores State 0
        /// while keeping the saved effect and color. Unlike LoadDefault, it releases every device
        /// module without checking whether the device exists.
        /// </summary>
        public void StopSync()
        {
            syncTimer.Stop();

            // Selecting Off shows the Off panel through Effect_SelectionChanged and, once bInit is
            // set, enables Save.
            LvEffect.SelectedIndex = 0;

            string strFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "config.ini";
            WritePrivateProfileString("Sync", "State", "0", strFilePath);

            Sync_Spatha.getInstance().LeaveSYNCMode();

            Claymore.MainPage.getInstance().HideSyncMask();
            GladiusII.MainPage.getInstance().HideSyncMask();
            GladiusII_Origin.MainPage.getInstance().HideSyncMask();
            StrixImpact.Lighting.getInstance().SyncEffectStop();
            Pugio.MainPage.getInstance().HideSyncMask();
            Sync_Evolve.getInstance().LeaveSYNCMode();
        }

        /// <summary>
        /// Runs every 5 seconds after an effect is applied. While fewer devices have been
        /// configured than were counted, it returns without stopping, so the timer keeps ticking
        /// and the overlay stays up.
        /// </summary>
        private void SyncTimerProc(object sender, EventArgs e)
        {
            if (nTempSyncDevices != nSyncDevices)
            {
                return;
            }

            // Hides the overlay that SaveChanged or QuickSync showed, once the counts match.
            if (Animation.getInstance().Visibility == System.Windows.Visibility.Visible)
            {
                Animation.getInstance().HideAnimation();
            }

            // Frame alignment needs two or more counted devices and a moving effect. With one
            // device or Static the timer stops after this first matched tick; for Breathing or
            // Color Cycle with two or more devices it keeps aligning frames every 5 seconds.
            if ((GetSyncDevices() <= 1/*ignore control self*/) || (m_iEffectIndex == 1/*Ignore all static effect devices*/))
            {
                syncTimer.Stop();
                return;
            }

            // Frames are read and written in the same tick, so the first device's current frame is
            // copied to the others.
            ArrayList arrFrame = GetFrame();
            SetFrame(arrFrame);
        }

        /*----------------------------*/
        /*--------Language------------*/
        /*----------------------------*/
        public void CreateEffectList(int iMultiLangCode)
        {
            if (LvEffect.Items.Count <= 0)
            {
                for (int i = 0; i < EFFECT.Length; ++i)
                {
                    ListViewItem item = new ListViewItem();
                    item.Content = MultiLang.getInstance().getLanguageString(iMultiLangCode, EFFECT[i]);
                    LvEffect.Items.Add(item);
                }
            }
            else
            {
                for (int i = 0; i < EFFECT.Length; ++i)
                {
                    ListViewItem item = LvEffect.Items[i] as ListViewItem;
                    item.Content = MultiLang.getInstance().getLanguageString(iMultiLangCode, EFFECT[i]);
                }
            }
        }

        /// <summary>
        /// Labels the three channel editors of each effect and connects the Static and Breathing
        /// editors to their range and picker check. The Color Cycle editors only get labels.
        /// </summary>
        private void CreateColorNumUpDown()
        {
            UcStaticColorR.setColorName("R");
            UcStaticColorG.setColorName("G");
            UcStaticColorB.setColorName("B");

            UcStaticColorR.TbColor.TextChanged += StaticColorNumUpDown_TextChanged;
            UcStaticColorG.TbColor.TextChanged += StaticColorNumUpDown_TextChanged;
            UcStaticColorB.TbColor.TextChanged += StaticColorNumUpDown_TextChanged;

            UcBreathingColorR.setColorName("R");
            UcBreathingColorG.setColorName("G");
            UcBreathingColorB.setColorName("B");

            UcBreathingColorR.TbColor.TextChanged += BreathingColorNumUpDown_TextChanged;
            UcBreathingColorG.TbColor.TextChanged += BreathingColorNumUpDown_TextChanged;
            UcBreathingColorB.TbColor.TextChanged += BreathingColorNumUpDown_TextChanged;

            UcColorCycleColorR.setColorName("R");
            UcColorCycleColorG.setColorName("G");
            UcColorCycleColorB.setColorName("B");
        }

        /*----------------------------*/
        /*--------Control-------------*/
        /*----------------------------*/
        private void LoadConfig()
        {
            string strFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "config.ini";

            StringBuilder sbEffectState = new StringBuilder(512);
            GetPrivateProfileString("Sync", "State", "0", sbEffectState, 512, strFilePath);

            StringBuilder sbEffectIndex = new StringBuilder(512);
            GetPrivateProfileString("Sync", "Effect", "0", sbEffectIndex, 512, strFilePath);

            StringBuilder sbEffectR = new StringBuilder(512);
            GetPrivateProfileString("Sync", "Color R", "255", sbEffectR, 512, strFilePath);

            StringBuilder sbEffectG = new StringBuilder(512);
            GetPrivateProfileString("Sync", "Color G", "0", sbEffectG, 512, strFilePath);

            StringBuilder sbEffectB = new StringBuilder(512);
            GetPrivateProfileString("Sync", "Color B", "0", sbEffectB, 512, strFilePath);

            int iEffectState = Convert.ToInt32(sbEffectState.ToString());
            int iEffectIndex = Convert.ToInt32(sbEffectIndex.ToString());
            int iEffectR = Convert.ToInt32(sbEffectR.ToString());
            int iEffectG = Convert.ToInt32(sbEffectG.ToString());
            int iEffectB = Convert.ToInt32(sbEffectB.ToString());

            // With State 0 the list shows Off even if an Effect is saved. The saved color is still
            // loaded into the Static or Breathing editors, so choosing that effect again shows it.
            if (iEffectState == 0)
            {
                // On the first display bInit is still false here, so this selection change leaves
                // Save disabled.
                LvEffect.SelectedIndex = 0;//Effect off
            }
            else
            {
                LvEffect.SelectedIndex = iEffectIndex;//Effect Off, Static, Breathing, Color Cycle
            }

            if (iEffectIndex == 1)//Static
            {
                // Only the R editor's flag is raised, because both TextChanged handlers read the R
                // editor's flag for all three channels. While it is set, a color outside the
                // picker region is kept instead of reverted.
                UcStaticColorR.bDoNotTriggerTextChange = true;
                UcStaticColorR.setValue(iEffectR);
                UcStaticColorG.setValue(iEffectG);
                UcStaticColorB.setValue(iEffectB);
                UcStaticColorR.bDoNotTriggerTextChange = false;
            }
            else if (iEffectIndex == 2)//Breathing
            {
                UcBreathingColorR.bDoNotTriggerTextChange = true;
                UcBreathingColorR.setValue(iEffectR);
                UcBreathingColorG.setValue(iEffectG);
                UcBreathingColorB.setValue(iEffectB);
                UcBreathingColorR.bDoNotTriggerTextChange = false;
            }
        }

        /// <summary>
        /// Resets both color editors to red and selects Off, then releases sync on each device that
        /// reports itself present. It does not stop the timer or write config.ini; the Default
        /// button does both around this call.
        /// </summary>
        private void LoadDefault()
        {
            LvEffect.SelectedIndex = 0;

            UcStaticColorR.bDoNotTriggerTextChange = true;
            UcStaticColorR.setValue(255);
            UcStaticColorG.setValue(0);
            UcStaticColorB.setValue(0);
            UcStaticColorR.bDoNotTriggerTextChange = false;

            UcBreathingColorR.bDoNotTriggerTextChange = true;
            UcBreathingColorR.setValue(255);
            UcBreathingColorG.setValue(0);
            UcBreathingColorB.setValue(0);
            UcBreathingColorR.bDoNotTriggerTextChange = false;

            //==========Spatha==========
            if (Sync_Spatha.getInstance().CheckSpathaExist())
            {
                Sync_Spatha.getInstance().LeaveSYNCMode();
            }

            //==========Claymore==========
            if (Claymore.DeviceInfo.getInstance().CheckClaymoreExist())
            {
                Claymore.MainPage.getInstance().HideSyncMask();
            }

            //==========Gladius II==========
            if (GladiusII.DeviceInfo.getInstance().CheckGladiusIIExist())
            {
                GladiusII.MainPage.getInstance().HideSyncMask();
            }

            //==========Gladius II Origin==========
            if (GladiusII_Origin.DeviceInfo.getInstance().CheckGladiusIIOriginExist())
            {
                GladiusII_Origin.MainPage.getInstance().HideSyncMask();
            }

            //==========Pugio==========
            if (Pugio.DeviceInfo.getInstance().CheckPugioExist())
            {
                Pugio.MainPage.getInstance().HideSyncMask();
            }

            //==========Strix Impact==========
            if (StrixImpact.DeviceInfo.getInstance().CheckStrixImpactExist())
            {
                StrixImpact.Lighting.getInstance().SyncEffectStop();
            }

            //==========Keylap==========
            if (Sync_Evolve.getInstance().CheckEvolveExist())
            {
                Sync_Evolve.getInstance().LeaveSYNCMode();
            }
        }

        /*----------------------------*/
        /*--------Save Load-----------*/
        /*----------------------------*/
        public void QuickSync()
            {
                string strFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "config.ini";
                StringBuilder sbEffectIndex = new StringBuilder(512);
                StringBuilder sbEffectR = new StringBuilder(512);
                StringBuilder sbEffectG = new StringBuilder(512);
                StringBuilder sbEffectB = new StringBuilder(512);
                GetPrivateProfileString("Sync", "Effect", "0", sbEffectIndex, 512, strFilePath);
                GetPrivateProfileString("Sync", "Color R", "0", sbEffectR, 512, strFilePath);
                GetPrivateProfileString("Sync", "Color G", "0", sbEffectG, 512, strFilePath);
                GetPrivateProfileString("Sync", "Color B", "0", sbEffectB, 512, strFilePath);
                int iEffect = Convert.ToInt32(sbEffectIndex.ToString());
                int iEffectR = Convert.ToInt32(sbEffectR.ToString());
                int iEffectG = Convert.ToInt32(sbEffectG.ToString());
                int iEffectB = Convert.ToInt32(sbEffectB.ToString());

                // The overlay stays visible until a timer tick finds every counted device
                // configured.
                Animation.getInstance().ShowAnimation("");

                m_iEffectIndex = iEffect;
                m_iColorR = iEffectR;
                m_iColorG = iEffectG;
                m_iColorB = iEffectB;

                SetEffect(m_iEffectIndex, m_iColorR, m_iColorG, m_iColorB);
                syncTimer.Start();
            }

        /// <summary>
        /// Applies the effect selected in the list: Off releases every present device and stores
        /// State 0, and any other effect stores Effect, Color R, G, B and State 1, then configures
        /// the devices and starts the timer. The caller stops the timer first, so a running
        /// alignment does not tick while the devices are changed.
        /// </summary>
        public void SaveChanged()
            {
                // Creates the same registry key path as LoadMultiLanguages if it is missing.
                RegistryKey rkhkcu = Registry.CurrentUser;
                rkhkcu = rkhkcu.OpenSubKey("Software", true);
                rkhkcu = rkhkcu.CreateSubKey("BRIVERIA");

                rkhkcu = Registry.CurrentUser;
                rkhkcu = rkhkcu.OpenSubKey("Software", true);
                rkhkcu = rkhkcu.OpenSubKey("BRIVERIA", true);
                rkhkcu = rkhkcu.CreateSubKey("ELVAVEL Armoury");

                rkhkcu = Registry.CurrentUser;
                rkhkcu = rkhkcu.OpenSubKey("Software", true);
                rkhkcu = rkhkcu.OpenSubKey("BRIVERIA", true);
                rkhkcu = rkhkcu.OpenSubKey("ELVAVEL Armoury", true);

                m_iEffectIndex = LvEffect.SelectedIndex;

                string strFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "config.ini";

                // The Off branch writes only State, so the last saved Effect and color stay in the
                // file for QuickSync.
                if (m_iEffectIndex == 0)//Off
                {
                    //==========Spatha==========
                    if (Sync_Spatha.getInstance().CheckSpathaExist())
                    {
                        Sync_Spatha.getInstance().LeaveSYNCMode();
                    }

                    //==========Claymore==========
                    if (Claymore.DeviceInfo.getInstance().CheckClaymoreExist())
                    {
                        Claymore.MainPage.getInstance().HideSyncMask();
                        // Claymore alone also has remote control disabled, undoing the
                        // enableRemoteControl(1) sent in SetEffect.
                        Claymore.Interface.getInstance().DisableRemoteControl();
                    }

                    //==========Gladius II==========
                    if (GladiusII.DeviceInfo.getInstance().CheckGladiusIIExist())
                    {
                        GladiusII.MainPage.getInstance().HideSyncMask();
                    }

                    //==========Gladius II Origin==========
                    if (GladiusII_Origin.DeviceInfo.getInstance().CheckGladiusIIOriginExist())
                    {
                        GladiusII_Origin.MainPage.getInstance().HideSyncMask();
                    }

                    //==========Strix Impact==========
                    if (StrixImpact.DeviceInfo.getInstance().CheckStrixImpactExist())
                    {
                        StrixImpact.Lighting.getInstance().SyncEffectStop();
                    }

                    //==========Pugio==========
                    if (Pugio.DeviceInfo.getInstance().CheckPugioExist())
                    {
                        Pugio.MainPage.getInstance().HideSyncMask();
                    }

                    //==========Keylap==========
                    if (Sync_Evolve.getInstance().CheckEvolveExist())
                    {
                        Sync_Evolve.getInstance().LeaveSYNCMode();
                    }

                    //Save Setting
                    WritePrivateProfileString("Sync", "State", "0", strFilePath);
                }
                else
                {
                    // The color comes from the editors of the selected effect; Color Cycle uses
                    // none and stores 0, 0, 0. Selecting Static with editors at 0, 255, 0 writes
                    // Effect 1, Color R 0, Color G 255, Color B 0, State 1.
                    if (m_iEffectIndex == 1)//Static
                    {
                        m_iColorR = UcStaticColorR.getValue();
                        m_iColorG = UcStaticColorG.getValue();
                        m_iColorB = UcStaticColorB.getValue();
                    }
                    else if (m_iEffectIndex == 2)//Breathing
                    {
                        m_iColorR = UcBreathingColorR.getValue();
                        m_iColorG = UcBreathingColorG.getValue();
                        m_iColorB = UcBreathingColorB.getValue();
                    }
                    else if (m_iEffectIndex == 3)//Color Cycle
                    {
                        m_iColorR = 0;
                        m_iColorG = 0;
                        m_iColorB = 0;
                    }

                    //Save Setting
                    WritePrivateProfileString("Sync", "Effect", m_iEffectIndex.ToString(), strFilePath);
                    WritePrivateProfileString("Sync", "Color R", m_iColorR.ToString(), strFilePath);
                    WritePrivateProfileString("Sync", "Color G", m_iColorG.ToString(), strFilePath);
                    WritePrivateProfileString("Sync", "Color B", m_iColorB.ToString(), strFilePath);
                    WritePrivateProfileString("Sync", "State", "1", strFilePath);

                    Animation.getInstance().ShowAnimation("");

                    SetEffect(m_iEffectIndex, m_iColorR, m_iColorG, m_iColorB);
                    syncTimer.Start();
                }
            }

        /*----------------------------*/
        /*--------Page Event----------*/
        /*----------------------------*/
        private void _IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if ((bool)e.NewValue == true)
                {
                    LoadMultiLanguages();
                    LoadConfig();

                    bInit = true;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shows only the settings panel for the selected effect; an index outside 0 to 3 leaves
        /// all four hidden.
        /// </summary>
        private void Effect_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // BtnSave can still be null if the event is raised while InitializeComponent is
            // building the controls, and bInit keeps the loads in the constructor and LoadConfig
            // from enabling Save on first display.
            if (BtnSave != null && bInit)
                BtnSave.IsEnabled = true;

            CvOff.Visibility = Visibility.Hidden;
            CvStatic.Visibility = Visibility.Hidden;
            CvBreathing.Visibility = Visibility.Hidden;
            CvColorCycle.Visibility = Visibility.Hidden;

            if (LvEffect.SelectedIndex == 0)
            {
                CvOff.Visibility = Visibility.Visible;
            }
            else if (LvEffect.SelectedIndex == 1)
            {
                CvStatic.Visibility = Visibility.Visible;
            }
            else if (LvEffect.SelectedIndex == 2)
            {
                CvBreathing.Visibility = Visibility.Visible;
            }
            else if (LvEffect.SelectedIndex == 3)
            {
                CvColorCycle.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Default stores Effect 0 and State 0 but leaves the saved color keys; Save applies the
        /// selection through SaveChanged. Either way the timer is stopped first and Save is
        /// disabled afterwards until the next change.
        /// </summary>
        private void Button_Click(object sender, EventArgs e)
        {
            if (sender == BtnDefault)
            {
                syncTimer.Stop();

                LoadDefault();

                string strFilePath = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\" + "config.ini";
                WritePrivateProfileString("Sync", "Effect", "0", strFilePath);
                WritePrivateProfileString("Sync", "State", "0", strFilePath);
            }
            else if (sender == BtnSave)
            {
                syncTimer.Stop();

                SaveChanged();
            }

            BtnSave.IsEnabled = false;
        }

        /// <summary>
        /// Preset buttons set pure red, green or blue in the Static or Breathing editors. The R
        /// editor's flag is raised so TextChanged keeps these values even if the picker-region
        /// check rejects them.
        /// </summary>
        private void ColorButton_Click(object sender, EventArgs e)
        {
            if (sender == BtnStaticRed)
            {
                UcStaticColorR.bDoNotTriggerTextChange = true;
                UcStaticColorR.setValue(255);
                UcStaticColorG.setValue(0);
                UcStaticColorB.setValue(0);
                UcStaticColorR.bDoNotTriggerTextChange = false;
            }
            else if (sender == BtnStaticGreen)
            {
                UcStaticColorR.bDoNotTriggerTextChange = true;
                UcStaticColorR.setValue(0);
                UcStaticColorG.setValue(255);
                UcStaticColorB.setValue(0);
                UcStaticColorR.bDoNotTriggerTextChange = false;
            }
            else if (sender == BtnStaticBlue)
            {
                UcStaticColorR.bDoNotTriggerTextChange = true;
                UcStaticColorR.setValue(0);
                UcStaticColorG.setValue(0);
                UcStaticColorB.setValue(255);
                UcStaticColorR.bDoNotTriggerTextChange = false;
            }
            else if (sender == BtnBreathingRed)
            {
                UcBreathingColorR.bDoNotTriggerTextChange = true;
                UcBreathingColorR.setValue(255);
                UcBreathingColorG.setValue(0);
                UcBreathingColorB.setValue(0);
                UcBreathingColorR.bDoNotTriggerTextChange = false;
            }
            else if (sender == BtnBreathingGreen)
            {
                UcBreathingColorR.bDoNotTriggerTextChange = true;
                UcBreathingColorR.setValue(0);
                UcBreathingColorG.setValue(255);
                UcBreathingColorB.setValue(0);
                UcBreathingColorR.bDoNotTriggerTextChange = false;
            }
            else if (sender == BtnBreathingBlue)
            {
                UcBreathingColorR.bDoNotTriggerTextChange = true;
                UcBreathingColorR.setValue(0);
                UcBreathingColorG.setValue(0);
                UcBreathingColorB.setValue(255);
                UcBreathingColorR.bDoNotTriggerTextChange = false;
            }
        }

        /// <summary>
        /// Runs for a text change in any Static channel. Negative values are replaced by the last
        /// accepted color, and a color whose picker position lies in the allowed region becomes the
        /// new last accepted color. Otherwise the editors are reverted unless the R editor's flag
        /// says to keep the values.
        /// </summary>
        private void StaticColorNumUpDown_TextChanged(object Sender, TextChangedEventArgs e)
        {
            // Values written by the picker are taken as they are, without range checks or reverts.
            if (m_bUsingStaticColorPicker == true)
            {
                return;
            }

            if (BtnSave != null && bInit)
                BtnSave.IsEnabled = true;

            // A negative reading in any channel restores all three channels from the last accepted
            // color before the region test.
            if (UcStaticColorR.getValue() < 0 || UcStaticColorG.getValue() < 0 || UcStaticColorB.getValue() < 0)
            {
                UcStaticColorR.setValue(m_iLastStaticColorR);
                UcStaticColorG.setValue(m_iLastStaticColorG);
                UcStaticColorB.setValue(m_iLastStaticColorB);
            }

            Point pCPFrameCoord = UcStaticColorPicker.RGBtoHSL(UcStaticColorR.getValue(), UcStaticColorG.getValue(), UcStaticColorB.getValue());
            // Accepts positions whose Y is between 0 and the picker grid height and whose X lies
            // between two lines that widen as Y grows. At Y = 0 both bounds round to 47, so only X
            // = 47 passes; at Y = 81.4 the bounds are 0 and 94.
            if
            (
                pCPFrameCoord.X >= Math.Round((81.400 - pCPFrameCoord.Y) / 1.732, 0) &&
                pCPFrameCoord.X <= Math.Round((pCPFrameCoord.Y + 81.404) / 1.732, 0) &&
                pCPFrameCoord.Y >= 0 &&
                pCPFrameCoord.Y <= UcStaticColorPicker.TriangleGrid.Height
            )
            {
                m_iLastStaticColorR = UcStaticColorR.getValue();
                m_iLastStaticColorG = UcStaticColorG.getValue();
                m_iLastStaticColorB = UcStaticColorB.getValue();

                return;
            }

            // A rejected color set by a preset button, LoadConfig or LoadDefault is kept; the last
            // accepted color is not updated.
            if (UcStaticColorR.bDoNotTriggerTextChange == true)
            {
                return;
            }

            UcStaticColorR.setValue(m_iLastStaticColorR);
            UcStaticColorG.setValue(m_iLastStaticColorG);
            UcStaticColorB.setValue(m_iLastStaticColorB);
        }

        /// <summary>
        /// A click on the Static picker writes the clicked color into the three editors. The flag
        /// is held around the writes so the TextChanged handler does not range-check or revert
        /// them.
        /// </summary>
        private void StaticColorPicker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BtnSave != null && bInit)
                BtnSave.IsEnabled = true;

            m_bUsingStaticColorPicker = true;

            ColorElements cRGBColor = UcStaticColorPicker.HSLtoRGB();

            UcStaticColorR.setValue(Convert.ToInt32(cRGBColor.R));
            UcStaticColorG.setValue(Convert.ToInt32(cRGBColor.G));
            UcStaticColorB.setValue(Convert.ToInt32(cRGBColor.B));

            m_bUsingStaticColorPicker = false;
        }

        /// <summary>
        /// Dragging with the left button held updates the editors continuously in the same way as a
        /// click; plain mouse movement is ignored.
        /// </summary>
        private void StaticColorPicker_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (BtnSave != null && bInit)
                BtnSave.IsEnabled = true;

            m_bUsingStaticColorPicker = true;

            ColorElements cRGBColor = UcStaticColorPicker.HSLtoRGB();

            UcStaticColorR.setValue(Convert.ToInt32(cRGBColor.R));
            UcStaticColorG.setValue(Convert.ToInt32(cRGBColor.G));
            UcStaticColorB.setValue(Convert.ToInt32(cRGBColor.B));

            m_bUsingStaticColorPicker = false;
        }

        /// <summary>
        /// Same checks as StaticColorNumUpDown_TextChanged, applied to the Breathing editors, the
        /// Breathing picker and the m_iLastBreathingColor fields.
        /// </summary>
        private void BreathingColorNumUpDown_TextChanged(object Sender, TextChangedEventArgs e)
        {
            if (m_bUsingBreathingColorPicker == true)
            {
                return;
            }

            if (BtnSave != null && bInit)
                BtnSave.IsEnabled = true;

            if (UcBreathingColorR.getValue() < 0 || UcBreathingColorG.getValue() < 0 || UcBreathingColorB.getValue() < 0)
            {
                UcBreathingColorR.setValue(m_iLastBreathingColorR);
                UcBreathingColorG.setValue(m_iLastBreathingColorG);
                UcBreathingColorB.setValue(m_iLastBreathingColorB);
            }

            Point pCPFrameCoord = UcBreathingColorPicker.RGBtoHSL(UcBreathingColorR.getValue(), UcBreathingColorG.getValue(), UcBreathingColorB.getValue());
            // Same region as the Static picker: at Y = 0 only X = 47 passes, and at Y = 81.4 X may
            // run from 0 to 94.
            if
            (
                pCPFrameCoord.X >= Math.Round((81.400 - pCPFrameCoord.Y) / 1.732, 0) &&
                pCPFrameCoord.X <= Math.Round((pCPFrameCoord.Y + 81.404) / 1.732, 0) &&
                pCPFrameCoord.Y >= 0 &&
                pCPFrameCoord.Y <= UcBreathingColorPicker.TriangleGrid.Height
            )
            {
                m_iLastBreathingColorR = UcBreathingColorR.getValue();
                m_iLastBreathingColorG = UcBreathingColorG.getValue();
                m_iLastBreathingColorB = UcBreathingColorB.getValue();

                return;
            }

            // Colors set by a Breathing preset button, LoadConfig or LoadDefault are kept even
            // outside the region.
            if (UcBreathingColorR.bDoNotTriggerTextChange == true)
            {
                return;
            }

            UcBreathingColorR.setValue(m_iLastBreathingColorR);
            UcBreathingColorG.setValue(m_iLastBreathingColorG);
            UcBreathingColorB.setValue(m_iLastBreathingColorB);
        }

        /// <summary>
        /// A click on the Breathing picker copies its color into the Breathing editors, with the
        /// flag set so the TextChanged handler ignores the writes.
        /// </summary>
        private void BreathingColorPicker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (BtnSave != null && bInit)
                BtnSave.IsEnabled = true;

            m_bUsingBreathingColorPicker = true;

            ColorElements cRGBColor = UcBreathingColorPicker.HSLtoRGB();

            UcBreathingColorR.setValue(Convert.ToInt32(cRGBColor.R));
            UcBreathingColorG.setValue(Convert.ToInt32(cRGBColor.G));
            UcBreathingColorB.setValue(Convert.ToInt32(cRGBColor.B));

            m_bUsingBreathingColorPicker = false;
        }

        /// <summary>
        /// Only a drag with the left button held updates the Breathing editors; plain mouse
        /// movement is ignored.
        /// </summary>
        private void BreathingColorPicker_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            if (BtnSave != null && bInit)
                BtnSave.IsEnabled = true;

            m_bUsingBreathingColorPicker = true;

            ColorElements cRGBColor = UcBreathingColorPicker.HSLtoRGB();

            UcBreathingColorR.setValue(Convert.ToInt32(cRGBColor.R));
            UcBreathingColorG.setValue(Convert.ToInt32(cRGBColor.G));
            UcBreathingColorB.setValue(Convert.ToInt32(cRGBColor.B));

            m_bUsingBreathingColorPicker = false;
        }
    }
}
