/*
 * Runs the tray-resident main window that finds connected mice, shows one tab per mouse (up to
 * four), prepares each model's firmware files and plugin library, and opens the plugin's settings
 * window owned by this window. A 1.5 s DispatcherTimer (StartListDevice) re-lists HID devices, and
 * WndProc restarts it on device-change messages. StartListDevice_Tick feeds ShowDevice, which
 * feeds OpenDevice. OpenDevice copies newer bundled files, runs the firmware updater when needed,
 * starts a web check thread and the 10 ms liveupdate timer that streams the version reply to disk,
 * then loads the plugin. The shared Device array, DeviceSelect and the static Define fields carry
 * state between these steps, and the update-icon chain hands found updates to an external
 * installer through registry values that the constructor reads back on the next start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using MainPage;
using MP272_Mouse_Application_Program.共用視窗;
using MP272_Mouse_Application_Program.AK47;
using MessageBox = System.Windows.MessageBox;
using Cursors = System.Windows.Input.Cursors;
using Point = System.Windows.Point;
using Label = System.Windows.Controls.Label;
using Application = System.Windows.Forms.Application;

namespace MP272_Mouse_Application_Program
{
    /// <summary>
    /// MainWindow.xaml 的互動邏輯
    /// </summary>
    public partial class MainWindow : Window
    {
        OperatingSystem os = Environment.OSVersion;

        /// <summary>
        /// Version string of this window; the constructor copies it into Define.UIVersion.
        /// </summary>
        string UIVer = "1.27";

        /// <summary>
        /// Starts as the identity matrix (M11 = M22 = 1) and is replaced by ScaleForm.Scale() in
        /// Window_Loaded. Until then every division by M11 or M22 leaves the value unchanged, so
        /// the tray menu built from the constructor gets plain 150 by 22 sizes and 10 point text.
        /// </summary>
        Matrix m = new Matrix();

        /// <summary>
        /// Drives HID listing. StartListDevice_Tick stops it on entry, so each Start yields one
        /// listing pass unless PlugDevice asks for another.
        /// </summary>
        private DispatcherTimer StartListDevice = new DispatcherTimer();

        /// <summary>
        /// Result of HIDFunction.ListForHidDevice, shared by all handlers. Device[0].Count is the
        /// number of mice, Device[4][i] is matched as the PID, Device[5][i] is compared with the
        /// model's bootver and Device[6][i] is the device string handed to HID calls and to the
        /// plugin. OpenDevice sets it to null when plugin loading fails, and ShowWindow_Click
        /// checks for that.
        /// </summary>
        internal static ArrayList[] Device;

        /// <summary>
        /// Set by WndProc when a device change arrives while a listing is pending or the window is
        /// minimized; StartListDevice_Tick, ShowWindow_Click and Window_Activated consume it to run
        /// one more listing.
        /// </summary>
        private bool PlugDevice = false;
        /// <summary>
        /// Mouse count from the previous listing; a difference makes StartListDevice_Tick rebuild
        /// the tab images and reopen the window.
        /// </summary>
        private int beforeCount = 0;

        /// <summary>
        /// Tray context menu; SetWinFormControl adds ShowWindow and Exit to it and styles both
        /// items.
        /// </summary>
        private ContextMenuStrip SystemIcoMenu = new ContextMenuStrip();
        private ToolStripItem Exit = new ToolStripMenuItem();
        private ToolStripItem ShowWindow = new ToolStripMenuItem();
        private ToolStripItem AppStart = new ToolStripMenuItem();

        /// <summary>
        /// 1-based tab whose plugin window is open, or 0 for none. OpenDevice skips all work when
        /// asked for the tab already selected, so ShowDevice, PathUIString and Window_Activated set
        /// it to 0 to force a full reload.
        /// </summary>
        private int DeviceSelect = 0;
        /// <summary>
        /// Single registry cursor reused by the constructor and openpop7; each step reassigns it to
        /// the next subkey.
        /// </summary>
        private RegistryKey Regkey;

        private string[] FWTargetText;
        
        /// <summary>
        /// Language index from Language.LanguageSelect, passed as the last constructor argument of
        /// the plugin window.
        /// </summary>
        private int Lan = 0;

        /// <summary>
        /// Holds the result of the native encrypt call made in the constructor.
        /// </summary>
        private bool Encrypted = false;
        /// <summary>
        /// Handle on Ver.txt under Define.APFILEPATH. OpenDevice creates it, liveupdate_Tick
        /// appends each chunk and closes it on every ending path.
        /// </summary>
        private FileStream fs;

        /// <summary>
        /// Copies the web reply into fs chunk by chunk; Window_Loaded sets a 10 ms interval and
        /// OpenDevice starts it.
        /// </summary>
        private DispatcherTimer liveupdate = new DispatcherTimer();

        /// <summary>
        /// The user's Documents folder plus the app's subfolder, ending in a backslash. It holds
        /// the .raw and .fbk files, each model's Firmware folder and the per-model plugin dll.
        /// </summary>
        string RAWFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + @"\BRIVERIA\ELVAVEL\ELVAVEL Armoury\";

        /// <summary>
        /// Last modal popup shown; ShowDevice closes it so a new listing does not leave an old
        /// message on screen.
        /// </summary>
        Window PopWindow = null;
        /// <summary>
        /// Plugin settings window created by OpenDevice and owned by this window; WndProc keeps it
        /// at the same position as this window.
        /// </summary>
        Window SetWindow = null;

        /// <summary>
        /// Tray icon created in SetWinFormControl; its icon switches between the normal and white
        /// variants as mice appear and disappear, and Window_Closed disposes it.
        /// </summary>
        private NotifyIcon notifyIcon;

        /// <summary>
        /// Thread running Functions.CheckWeb. OpenDevice aborts any previous one and starts a fresh
        /// one each time a mouse is opened.
        /// </summary>
        private Thread weblink;

        /// <summary>
        /// Pack URIs of tab images per slot, filled by PathTabUri from each mouse's PID. The DD
        /// string holds the _d image shown on the selected tab, the ND string the _n image used for
        /// the others. They stay empty until PathTabUri has run for that slot.
        /// </summary>
        string TABDD1STRING = "";
        string TABND1STRING = "";
        string TABDD2STRING = "";
        string TABND2STRING = "";
        string TABDD3STRING = "";
        string TABND3STRING = "";
        string TABDD4STRING = "";
        string TABND4STRING = "";

        /// <summary>
        /// Plugin assembly loaded by OpenDevice. The close and minimize buttons reach into it by
        /// reflection to call Status.SaveStatusF.
        /// </summary>
        Assembly assembly;

        /// <summary>
        /// Win32 values for SetWindowLong. GWL_EXSTYLE selects the extended style; WS_EX_TOOLWINDOW
        /// keeps the window out of the taskbar and the Alt+Tab list, and WS_EX_APPWINDOW puts it
        /// back. Each call replaces the whole extended style with the one flag.
        /// </summary>
        private const int GWL_EXSTYLE = -20;
        private const uint WS_EX_TOOLWINDOW = 0x00000080;
        private const uint WS_EX_APPWINDOW = 0x00040000;

        /// <summary>
        /// Native helper taking an ANSI file path. The constructor passes the .raw path and sets
        /// the .fbk file hidden straight afterwards, so that file must exist by then or
        /// SetAttributes throws.
        /// </summary>
        [DllImport("BriveriaLiveUpdateDeEncrypt.dll", EntryPoint = "EncryptBriveriaLiveUpdateFile", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        private static extern bool EncryptBriveriaLiveUpdateFile([MarshalAs(UnmanagedType.LPStr)] string FileName);

        /// <summary>
        /// Prepares the hidden main window: sets pointer speed, builds the tray icon, applies
        /// language strings, centers and scales the controls, and turns any update values left in
        /// the registry into an encrypted tag file. The window stays hidden until a listing calls
        /// ShowDevice.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();

            // Lets WinForms controls such as the tray icon be changed from other threads without
            // the cross-thread check throwing.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

            // Device line and all four tabs start collapsed; ShowDevice reveals as many as the
            // listing found.
            Deviceline.Visibility = Visibility.Collapsed;

            Mouse1.Visibility = Visibility.Collapsed;
            Mouse2.Visibility = Visibility.Collapsed;
            Mouse3.Visibility = Visibility.Collapsed;
            Mouse4.Visibility = Visibility.Collapsed;

            // Writes the user's pointer values under Control Panel\Mouse and then applies them
            // live, so pointer speed and acceleration are reset every time the window is
            // constructed.
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Control Panel", true);
            Regkey = Regkey.OpenSubKey("Mouse", true);
            Regkey.SetValue("MouseSpeed", 0, RegistryValueKind.String);
            Regkey.SetValue("MouseSensitivity", 10, RegistryValueKind.String);

            // SPI_SETMOUSESPEED takes the speed directly in the third argument; 10 is the middle
            // of its 1 to 20 range.
            NativeMethods.SystemParametersInfo(Win32Sets.SPI_SETMOUSESPEED, 0, 10, Win32Sets.SPIF_SENDCHANGE);
            // SPI_SETMOUSE takes two thresholds and an acceleration flag; 6, 10 and 0 leave
            // acceleration off.
            NativeMethods.SystemParametersInfo(Win32Sets.SPI_SETMOUSE, 0, new int[3] { 6, 10, 0 }, Win32Sets.SPIF_SENDCHANGE);

            // Must run before PathUIString, which writes notifyIcon.Text and the menu item texts
            // on objects created here.
            SetWinFormControl();

            PathUIString();

            // Created up front so the first ShowDevice has a popup reference to close.
            PopWindow = new PopMessage();

            // Centers on the primary screen using its pixel bounds and the window's own size,
            // before any scaling is applied.
            Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height / 2) - (this.Height / 2);
            Left = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width / 2) - (this.Width / 2);

            // Scales the window and its labels to the current display; nodevice is scaled after
            // Functions.SetControl runs on the grid's children.
            ScaleForm.ScaleWindow(this);
            ScaleForm.ScaleLabel(MainClose);
            ScaleForm.ScaleLabel(MainMin);
            ScaleForm.ScaleLabel(MainSet);

            ScaleForm.ScaleLabel(Deviceline);
            ScaleForm.ScaleLabel(Mouse1);
            ScaleForm.ScaleLabel(Mouse2);
            ScaleForm.ScaleLabel(Mouse3);
            ScaleForm.ScaleLabel(Mouse4);

            Functions.SetControl(Main.Children);

            ScaleForm.ScaleLabel(nodevice);

            Define.UIVersion = UIVer;

            // Creates each level of the app's key under HKCU\Software if it is absent, then
            // reopens the innermost key writable for the reads and deletes below.
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey(@"BRIVERIA");

            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey(@"BRIVERIA", true);
            Regkey = Regkey.CreateSubKey(@"ELVAVEL Armoury");

            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey(@"BRIVERIA", true);
            Regkey = Regkey.OpenSubKey(@"ELVAVEL Armoury", true);

            // Collects the lines of a small tag file from values that openpop7 left in the
            // registry on the previous run. Each value is deleted once used, so the file is
            // written only once per hand-off.
            ArrayList RAW = new ArrayList();

            // Example: Product "X" with a driver link L gives the lines <product name="X">, an
            // empty line, <zip-path> L </zip-path>, an empty line and </product>.
            if (Regkey.GetValue("Product") != null)
            {
                RAW.Add(@"<product name=" + '"' + Regkey.GetValue("Product") + '"' + @">");
                RAW.Add(@"");
                Regkey.DeleteValue("Product");
                // The driver link is added only when DriverItem exists; then the five driver
                // values are removed. The Driver path and the AP and FW values written by openpop7
                // are left in place.
                if (Regkey.GetValue("DriverItem") != null)
                {
                    RAW.Add(@"<zip-path> " + Regkey.GetValue("DriverLink") + @" </zip-path>");
                    RAW.Add(@"");
                    Regkey.DeleteValue("DriverType");
                    Regkey.DeleteValue("DriverItem");
                    Regkey.DeleteValue("DriverName");
                    Regkey.DeleteValue("DriverLink");
                    Regkey.DeleteValue("DriverVER");
                }
                RAW.Add(@"</product>");
            }
            if (RAW.Count > 0)
            {
                string[] RAWString = new string[RAW.Count];
                for (int i = 0; RAW.Count > i; i++)
                {
                    RAWString[i] = RAW[i].ToString();
                }
                // The file may already exist hidden, and writing over a hidden file fails, so it
                // is set to Normal first. The catch covers the file not existing yet.
                try
                {
                    File.SetAttributes(RAWFolder + @"CYSATO.raw", FileAttributes.Normal);
                }
                catch (SystemException) { }
                File.WriteAllLines(RAWFolder + @"CYSATO.raw", RAWString);
                File.SetAttributes(RAWFolder + @"CYSATO.raw", FileAttributes.Hidden);
                try
                {
                    File.SetAttributes(RAWFolder + @"CYSATO.fbk", FileAttributes.Normal);
                }
                catch (SystemException) { }
                // The encrypt call runs on the freshly written .raw file; its result goes into
                // Encrypted and the .fbk file is hidden afterwards.
                Encrypted = EncryptBriveriaLiveUpdateFile(RAWFolder + @"CYSATO.raw");
                File.SetAttributes(RAWFolder + @"CYSATO.fbk", FileAttributes.Hidden);
            }

            // Starts hidden; the window appears only when ShowDevice calls Show after a listing.
            Hide();
        }

        /// <summary>
        /// Loads the current language's strings into the no-device label, the tray tooltip and the
        /// menu items. When Define.Lanchange is set and a tab is open, DeviceSelect is cleared
        /// first so OpenDevice does not take its same-tab shortcut and rebuilds the plugin window
        /// in the new language.
        /// </summary>
        private void PathUIString()
        {
            Lan = MainPage.Language.LanguageSelect();
            nodevice.Content = MainPage.Language.Text102;

            notifyIcon.Text = MainPage.Language.ASUSAPName;
            ShowWindow.Text = MainPage.Language.ShowAPP;
            Exit.Text = MainPage.Language.EXIT;

            if (MainPage.Define.Lanchange) { if (DeviceSelect == 1) { DeviceSelect = 0; OpenDevice(1); } else if (DeviceSelect == 2) { DeviceSelect = 0; OpenDevice(2); } else if (DeviceSelect == 3) { DeviceSelect = 0; OpenDevice(3); } else if (DeviceSelect == 4) { DeviceSelect = 0; OpenDevice(4); } }
        }

        /// <summary>
        /// Sets the four tab images, giving tab Num its _d image: 1 marks tab 1, 2 tab 2, 3 tab 3,
        /// and 4 or more tab 4. Num 0 clears Define's device fields, hides every tab and restores
        /// the window. An empty URI string throws UriFormatException, which the catch absorbs,
        /// leaving the remaining images of that case unchanged.
        /// </summary>
        private void TabChange(int Num)
        {
            switch (Num)
            {
                case 0:

                    MainPage.Define.FWVersion = "";
                    
                    MainPage.Define.MouseDevice = "";
                    MainPage.Define.HIDDevice = "";

                    Mouse1.Visibility = Visibility.Collapsed;
                    Mouse2.Visibility = Visibility.Collapsed;
                    Mouse3.Visibility = Visibility.Collapsed;
                    Mouse4.Visibility = Visibility.Collapsed;
                    Deviceline.Visibility = Visibility.Collapsed;

                    this.ShowInTaskbar = true;
                    this.WindowState = WindowState.Normal;
                    break;
                case 1:
                    try
                    {
                        MainPage.LabelSet.BackGround(Mouse1, new Uri(TABDD1STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
                    }
                    catch (SystemException) { }
                    break;
                case 2:
                    try
                    {
                        MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse2, new Uri(TABDD2STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
                    }
                    catch (SystemException) { }
                    break;
                case 3:
                    try
                    {
                        MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse3, new Uri(TABDD3STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
                    }
                    catch (SystemException) { }
                    break;
                case 4:
                default:
                    try
                    {
                        MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
                        MainPage.LabelSet.BackGround(Mouse4, new Uri(TABDD4STRING, UriKind.Absolute));
                    }
                    catch (SystemException) { }
                    break;
            }
        }

        /// <summary>
        /// Rebuilds the window from the latest listing and opens the last tab. It stops the listing
        /// timer and closes any popup first, and resets DeviceSelect to 0 so OpenDevice always
        /// reloads. Example: three mice make Mouse1 to Mouse3 visible, draw Mtab_line03 under them
        /// and call OpenDevice(3). A count above four falls to the default case, showing four tabs
        /// and opening tab 4.
        /// </summary>
        private void ShowDevice()
        {
            StartListDevice.Stop();
            try { if (PopWindow != null) { try { PopWindow.Close(); } catch (SystemException) { } PopWindow = null; } }
            catch (SystemException) { }
            DeviceSelect = 0;
            switch (Device[0].Count)
            {
                // With no mice, the plugin window is closed, Define's device fields cleared, all
                // tabs hidden and the cursor set back from the Wait cursor to Arrow.
                case 0:
                    try { if (SetWindow != null) { SetWindow.Close(); } }
                    catch (SystemException) { }

                    MainPage.Define.FWVersion = "";
                    
                    MainPage.Define.MouseDevice = "";
                    MainPage.Define.HIDDevice = "";

                    Mouse1.Visibility = Visibility.Collapsed;
                    Mouse2.Visibility = Visibility.Collapsed;
                    Mouse3.Visibility = Visibility.Collapsed;
                    Mouse4.Visibility = Visibility.Collapsed;
                    Deviceline.Visibility = Visibility.Collapsed;

                    this.ShowInTaskbar = true;
                    this.WindowState = WindowState.Normal;
                    System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                    break;
                case 1:
                    Mouse1.Visibility = Visibility.Visible;
                    Mouse2.Visibility = Visibility.Collapsed;
                    Mouse3.Visibility = Visibility.Collapsed;
                    Mouse4.Visibility = Visibility.Collapsed;
                    MainPage.LabelSet.BackGround(Deviceline, new Uri(@"pack://application:,,,/Resources/Mtab_line01.png", UriKind.Absolute));
                    Deviceline.Visibility = Visibility.Visible;
                    this.ShowInTaskbar = true;
                    this.WindowState = WindowState.Normal;
                    OpenDevice(1);
                    break;
                case 2:
                    Mouse1.Visibility = Visibility.Visible;
                    Mouse2.Visibility = Visibility.Visible;
                    Mouse3.Visibility = Visibility.Collapsed;
                    Mouse4.Visibility = Visibility.Collapsed;
                    MainPage.LabelSet.BackGround(Deviceline, new Uri(@"pack://application:,,,/Resources/Mtab_line02.png", UriKind.Absolute));
                    Deviceline.Visibility = Visibility.Visible;
                    this.ShowInTaskbar = true;
                    this.WindowState = WindowState.Normal;
                    OpenDevice(2);
                    break;
                case 3:
                    Mouse1.Visibility = Visibility.Visible;
                    Mouse2.Visibility = Visibility.Visible;
                    Mouse3.Visibility = Visibility.Visible;
                    Mouse4.Visibility = Visibility.Collapsed;
                    MainPage.LabelSet.BackGround(Deviceline, new Uri(@"pack://application:,,,/Resources/Mtab_line03.png", UriKind.Absolute));
                    Deviceline.Visibility = Visibility.Visible;
                    this.ShowInTaskbar = true;
                    this.WindowState = WindowState.Normal;
                    OpenDevice(3);
                    break;
                case 4:
                default:
                    Mouse1.Visibility = Visibility.Visible;
                    Mouse2.Visibility = Visibility.Visible;
                    Mouse3.Visibility = Visibility.Visible;
                    Mouse4.Visibility = Visibility.Visible;
                    MainPage.LabelSet.BackGround(Deviceline, new Uri(@"pack://application:,,,/Resources/Mtab_line04.png", UriKind.Absolute));
                    Deviceline.Visibility = Visibility.Visible;
                    this.ShowInTaskbar = true;
                    this.WindowState = WindowState.Normal;
                    OpenDevice(4);
                    break;
            }
            // Show runs in every case, including zero mice, so the window appears with the
            // no-device label.
            this.Show();
        }

        /// <summary>
        /// Shows a fresh PopMessage modally over this window, using the text the caller placed in
        /// Language.MessageText just before. ShowDialog blocks, so upFW starts the updater only
        /// after the user closes the notice.
        /// </summary>
        private void openpop()
        {
            try
            {
                PopWindow = null;
                PopWindow = new PopMessage();
                PopWindow.Owner = this;
                PopWindow.ShowDialog();
            }
            catch (SystemException)
            {
                PopWindow.Owner = this;
            }
        }

        /// <summary>
        /// Opens the VerCheck dialog from the settings button; once it closes, a language change is
        /// applied through PathUIString.
        /// </summary>
        private void openpop2()
        {
            try
            {
                PopWindow = null;
                PopWindow = new VerCheck();
                PopWindow.Owner = this;
                PopWindow.ShowDialog();
                if (MainPage.Define.Lanchange)
                {
                    PathUIString();
                }
            }
            catch (SystemException)
            {

            }
        }

        /// <summary>
        /// Asks through PopMessage2 after the plugin's SaveStatusF returned true. A false answer
        /// minimizes the window for both the close and minimize labels; a true answer leaves it as
        /// it is. A dialog closed without a result makes DialogResult.Value throw
        /// InvalidOperationException, which the catch absorbs.
        /// </summary>
        private void openpop3(object sender)
        {
            try
            {
                PopWindow = null;
                PopWindow = new PopMessage2();
                PopWindow.Owner = this;
                PopWindow.ShowDialog();
                if (!PopWindow.DialogResult.Value)
                {
                    Label x = (Label)sender;
                    if (x.Name == "MainClose")
                    {
                        WindowState = WindowState.Minimized;
                    }
                    else if (x.Name == "MainMin")
                    {
                        WindowState = WindowState.Minimized;
                    }
                }
            }
            catch (SystemException)
            {

            }
        }

        /// <summary>
        /// Keeps the user copies of the model's firmware text file, firmware updater exe and plugin
        /// dll at least as new as the copies bundled under the program folder, and stores the
        /// updater and dll paths in Define. It needs Define.MouseName and Define.FWFolder set and
        /// the folder present, which OpenDevice arranges first.
        /// </summary>
        private void CheckFile()
        {
            // A missing text file is copied; an existing one is replaced only when the bundled
            // copy's first line is a larger integer, e.g. bundled "8" over user "7".
            if (!File.Exists(Define.FWFolder + "\\" + Define.MouseName + ".txt"))
            {
                File.Copy(Application.StartupPath + "\\" + Define.MouseName + @"\Firmware\" + Define.MouseName + ".txt", Define.FWFolder + "\\" + Define.MouseName + ".txt", true);
            }
            else
            {
                string[] lastver = File.ReadAllLines(Application.StartupPath + "\\" + Define.MouseName + @"\Firmware\" + Define.MouseName + ".txt");
                string[] nowver = File.ReadAllLines(Define.FWFolder + "\\" + Define.MouseName + ".txt");
                if (Convert.ToInt32(lastver[0]) > Convert.ToInt32(nowver[0]))
                {
                    File.Copy(Application.StartupPath + "\\" + Define.MouseName + @"\Firmware\" + Define.MouseName + ".txt", Define.FWFolder + "\\" + Define.MouseName + ".txt", true);
                }
            }
            if (!File.Exists(Define.FWFolder + "\\" + Define.MouseName + " Firmware Update.exe"))
            {
                File.Copy(Application.StartupPath + "\\" + Define.MouseName + @"\Firmware\" + Define.MouseName + " Firmware Update.exe", Define.FWFolder + "\\" + Define.MouseName + " Firmware Update.exe", true);
                Define.uptoolpath = Define.FWFolder + "\\" + Define.MouseName + " Firmware Update.exe";
            }
            else
            {
                string lastver = FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\" + Define.MouseName + @"\Firmware\" + Define.MouseName + " Firmware Update.exe").FileVersion;
                string nowver = FileVersionInfo.GetVersionInfo(Define.FWFolder + "\\" + Define.MouseName + " Firmware Update.exe").FileVersion;
                if (new Version(lastver) > new Version(nowver))
                {
                    File.Copy(Application.StartupPath + "\\" + Define.MouseName + @"\Firmware\" + Define.MouseName + " Firmware Update.exe", Define.FWFolder + "\\" + Define.MouseName + " Firmware Update.exe", true);
                }
                Define.uptoolpath = Define.FWFolder + "\\" + Define.MouseName + " Firmware Update.exe";
            }

            // The dll lives in the model folder one level above Firmware; that folder exists
            // because creating the Firmware subfolder also created its parent. Versions compare
            // part by part, as for the exe.
            if (!File.Exists(RAWFolder + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll"))
            {
                File.Copy(Application.StartupPath + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll", RAWFolder + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll", true);
                Define.Dllpath = RAWFolder + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll";
            }
            else
            {
                string lastver = FileVersionInfo.GetVersionInfo(Application.StartupPath + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll").FileVersion;
                string nowver = FileVersionInfo.GetVersionInfo(RAWFolder + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll").FileVersion;
                if (new Version(lastver) > new Version(nowver))
                {
                    File.Copy(Application.StartupPath + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll", RAWFolder + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll", true);
                }
                Define.Dllpath = RAWFolder + "\\" + Define.MouseName + "\\" + Define.MouseName + ".dll";
            }
        }

        /// <summary>
        /// Decides whether the external firmware updater must run for tab Num, and runs it and
        /// waits if so. If Device[5] for that mouse equals bootver the updater runs at once.
        /// Otherwise it sends a first feature command, returning false only if that fails; every
        /// other path returns true, including after the updater ran.
        /// </summary>
        private bool upFW(int Num, int bootver)
        {
            if (Convert.ToInt32(Device[5][Num - 1]) == bootver)
            {
                MainPage.Language.MessageText = MainPage.Language.Text108;
                openpop();
                try
                {
                    Process Updater = new Process();
                    Updater.StartInfo.FileName = Define.uptoolpath;
                    Updater.Start();
                    Updater.WaitForExit();
                }
                catch (System.ComponentModel.Win32Exception)
                { }
                catch (System.InvalidOperationException)
                { }

                return true;
            }

            // Up to five rounds of a query command, a 100 ms wait and a 9-byte read of report 12,
            // stopping early once byte 0 is 176 and byte 3 equals the target from FWTargetText[0].
            // Example: target "7" and replies carrying 5 use all five rounds.
            int count = 0;
            byte[] FWVer;
            byte[] CMD = { 12, 0xDF, 00 };
            if (!MainPage.Functions.SetFeature(CMD, Define.MouseDevice)) { return false; }
            do
            {
                count++;
                MainPage.Functions.SetFeature(new byte[] { 0x0C, 0xC4, 0x08 }, Define.MouseDevice);
                MainPage.Functions.DelayTime(100);
                FWVer = MainPage.Functions.GetFeature(12, Define.MouseDevice, 9);
            }
            while (count != 5 && (FWVer[0] != 176 || FWVer[3] != Convert.ToByte(FWTargetText[0])));
            if (FWVer[0] == 176)
            {
                // Byte 3 becomes a two-digit minor number: 5 gives "1.05", 12 gives "1.12". A
                // value below the target, such as 5 against 7, shows the notice and runs the
                // updater.
                Define.FWVersion = "1." + string.Format("{0:00}", FWVer[3]);
                if (FWVer[3] < Convert.ToInt32(FWTargetText[0]))
                {
                    MainPage.Language.MessageText = MainPage.Language.Text108;
                    openpop();
                    try
                    {
                        Process Updater = new Process();
                        Updater.StartInfo.FileName = Define.uptoolpath;
                        Updater.Start();
                        Updater.WaitForExit();
                    }
                    catch (System.ComponentModel.Win32Exception)
                    { }
                    catch (System.InvalidOperationException)
                    { }
                    return true;
                }
            }
            else
            {
                // No reply starting with 176 after five rounds also shows the notice and runs the
                // updater.
                MainPage.Language.MessageText = MainPage.Language.Text108;
                openpop();
                try
                {
                    // Win32Exception covers an updater that cannot be launched and
                    // InvalidOperationException an empty FileName; in both cases the method still
                    // returns true.
                    Process Updater = new Process();
                    Updater.StartInfo.FileName = Define.uptoolpath;
                    Updater.Start();
                    Updater.WaitForExit();
                }
                catch (System.ComponentModel.Win32Exception)
                { }
                catch (System.InvalidOperationException)
                { }
                return true;
            }
            return true;
        }

        /// <summary>
        /// Opens tab Num: sets the HID device for that mouse, prepares the model's files, checks
        /// its firmware, starts the online version check and loads the plugin window. It returns at
        /// once when Num is already selected. Every exit path re-adds the WndProc hook and either
        /// restarts the listing timer or records Num in DeviceSelect.
        /// </summary>
        private void OpenDevice(int Num)
        {
            // After a failed plugin load Device is null until the listing it restarted has run.
            if (Device == null) { return; }
            // The message hook is removed while this runs so device-change messages raised by the
            // updater or HID traffic do not start a listing midway; every exit below adds it back,
            // which also keeps it from being installed twice.
            IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            System.Windows.Interop.HwndSource.FromHwnd(ThisWindow).RemoveHook(new System.Windows.Interop.HwndSourceHook(WndProc));
            if (DeviceSelect != Num)
            {
                upicon.Visibility = Visibility.Collapsed;
                // Both Define fields get the same device string from Device[6]; NowDevice keeps it
                // so a later listing can notice a different mouse in this slot.
                Define.HIDDevice = Device[6][Num - 1].ToString(); //TAB用於HID Device
                Define.MouseDevice = Device[6][Num - 1].ToString(); //鼠標用於HID Device   
                // Shows the Wait cursor during the slow work; ShowDevice's empty case and the
                // hover handlers set it back.
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Wait;
                NowDevice = Device[6][Num - 1].ToString();
                // Device[4] selects the model; each case sets names, resource image and bootver,
                // prepares files and checks firmware. A value matching neither case leaves the
                // model fields in Define as they were and goes straight to the web check and
                // plugin load.
                switch (Convert.ToInt32(Device[4][Num - 1]))
                {
                    case 626:
                    case 6170:
                        Define.MouseVerPNG = @"pack://application:,,,/Resources/GLADIUS.png";
                        Define.MouseName = "GLADIUS";
                        Define.UpdateName = "GLADIUS";
                        // bootver is declared in the first case but scoped to the whole switch, so
                        // the second case assigns it without redeclaring.
                        int bootver = 9984;
                        TabChange(Num);
                        
                        Define.FWFolder = RAWFolder + Define.MouseName + "\\Firmware\\";
                        // Creates the model's Firmware folder, and the model folder above it,
                        // before CheckFile copies into them.
                        Directory.CreateDirectory(Define.FWFolder);
                        CheckFile();
                        // Read after CheckFile so the target version comes from the newest text
                        // file.
                        FWTargetText = File.ReadAllLines(Define.FWFolder + Define.MouseName + ".txt");
                        // False means the first command to the mouse failed; the hook and listing
                        // timer are restored and the tab stays unselected.
                        if (!upFW(Num, bootver))
                        {
                            System.Windows.Interop.HwndSource.FromHwnd(ThisWindow).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
                            StartListDevice.Start();
                            return;
                        }
                        // One more command follows the firmware step; its failure likewise falls
                        // back to a fresh listing.
                        if (!MainPage.Functions.SetFeature(new byte[] { 0x0C, 0xDF, 0x00, 0x00, 0x00 }, Define.MouseDevice))
                        {
                            System.Windows.Interop.HwndSource.FromHwnd(ThisWindow).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
                            StartListDevice.Start();
                            return;
                        }
                        break;
                    // Same sequence as the first case with this model's names, image and bootver
                    // value.
                    case 6171:
                        Define.MouseVerPNG = @"pack://application:,,,/Resources/SICA.png";
                        Define.MouseName = "SICA";
                        Define.UpdateName = "ELVAVEL Sica";
                        bootver = 13312;
                        TabChange(Num);
                        Define.FWFolder = RAWFolder + Define.MouseName + "\\Firmware\\";
                        Directory.CreateDirectory(Define.FWFolder);
                        CheckFile();
                        FWTargetText = File.ReadAllLines(Define.FWFolder + Define.MouseName + ".txt");
                        if (!upFW(Num, bootver))
                        {
                            System.Windows.Interop.HwndSource.FromHwnd(ThisWindow).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
                            StartListDevice.Start();
                            return;
                        }
                        if (!MainPage.Functions.SetFeature(new byte[] { 0x0C, 0xDF, 0x00, 0x00, 0x00 }, Define.MouseDevice))
                        {
                            System.Windows.Interop.HwndSource.FromHwnd(ThisWindow).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
                            StartListDevice.Start();
                            return;
                        }
                        break;
                }

                // Clears both web flags before starting a new CheckWeb thread so liveupdate_Tick
                // waits for this run's result rather than a previous one.
                MainPage.Functions.checkweb = false;
                MainPage.Functions.checkfail = false;
                if (weblink != null)
                {
                    weblink.Abort();
                    weblink = null;
                    if (weblink == null)
                    {
                        weblink = new Thread(MainPage.Functions.CheckWeb);
                        weblink.Start();
                    }
                }
                else
                {
                    weblink = new Thread(MainPage.Functions.CheckWeb);
                    weblink.Start();
                }

                // Ver.txt is recreated empty here for liveupdate_Tick to fill.
                try { fs = new FileStream(Define.APFILEPATH + @"\Ver.txt", FileMode.Create, FileAccess.Write); }
                catch (SystemException)
                {
                    fs.Close();
                    fs = new FileStream(Define.APFILEPATH + @"\Ver.txt", FileMode.Create, FileAccess.Write);
                }
                // liveupdate_Tick runs every 10 ms from here until the download ends or fails.
                liveupdate.Start();
                // Drops the reference to the previous plugin assembly before closing its window
                // and loading the new one.
                assembly = null;
                GC.Collect();

                if (SetWindow != null) { try { SetWindow.Close(); } catch (SystemException) { } }

                try
                {
                    Type type = null;

                    // The plugin's file version is stored first; a missing dll throws
                    // FileNotFoundException here and falls into the catch.
                    Define.ChildAPVer = FileVersionInfo.GetVersionInfo(Define.Dllpath).FileVersion;
                    assembly = Assembly.LoadFrom(Define.Dllpath);
                    // The same fixed AK47 type name is used for every model; only the dll path
                    // differs.
                    type = assembly.GetType("GLADIUS.AK47");
                    // Constructor arguments in order: the device string twice, this window's Top
                    // and Left, and the language index; the plugin type needs a constructor
                    // accepting these five values.
                    object[] args = { Device[6][Num - 1].ToString(), Device[6][Num - 1].ToString(), Top, Left, Lan };

                    object o = assembly.CreateInstance(type.FullName, true, BindingFlags.CreateInstance, null, args, null, null);
                    SetWindow = (Window)o;

                    // A minimized main window is restored first so the owned plugin window is not
                    // shown under a minimized owner.
                    if (WindowState == WindowState.Minimized) { WindowState = WindowState.Normal; }
                    SetWindow.Owner = this;
                    SetWindow.Show();
                }
                catch (SystemException)
                {
                    System.Windows.Interop.HwndSource.FromHwnd(ThisWindow).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
                    DeviceSelect = 0;
                    NowDevice = "";
                    Device = null;
                    StartListDevice.Stop();
                    StartListDevice.Start(); 
                    return;
                }
            }

            // Also reached for a same-tab call, which then only re-adds the hook.
            DeviceSelect = Num;
            System.Windows.Interop.HwndSource.FromHwnd(ThisWindow).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
        }

        /// <summary>
        /// Last pointer position relative to this window, updated by Window_MouseMove and read by
        /// the drag handler.
        /// </summary>
        System.Windows.Point WindowMouseXY = new System.Windows.Point(0, 0);

        /// <summary>
        /// Device string of the mouse last opened by OpenDevice; StartListDevice_Tick compares it
        /// with the listing to notice that the selected slot now holds another mouse.
        /// </summary>
        private string NowDevice = "";

        /// <summary>
        /// Window message hook. 0x3 is WM_MOVE, whose lParam packs y in the high 16 bits and x in
        /// the low 16; the plugin window follows at the same place divided by the scale. Example:
        /// lParam 0x00C80064 formats as "00C80064", giving YX = 200 and XY = 100, so Top = 200 /
        /// M11 and Left = 100 / M22.
        /// </summary>
        IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (Msg == 0x3)
            {
                if (SetWindow != null)
                {
                    string xy = string.Format("{0:X8}", (long)lParam);
                    int YX = Convert.ToInt32(xy.Substring(0, 4), 16);
                    int XY = Convert.ToInt32(xy.Substring(4, 4), 16);

                    // Values of 32768 or more are negative 16-bit numbers: 0xFFF6 = 65526 becomes
                    // -10. When both halves are 65535 the plugin window takes this window's Top
                    // and Left instead.
                    if (YX < 32768) { SetWindow.Top = YX / m.M11; } else if (YX == 65535 && XY == 65535) { SetWindow.Top = Top; } else { SetWindow.Top = (YX - 65536) / m.M11; }
                    if (XY < 32768) { SetWindow.Left = XY / m.M22; } else if (YX == 65535 && XY == 65535) { SetWindow.Left = Left; } else { SetWindow.Left = (XY - 65536) / m.M22; }
                }
            }

            // 0x0219 is WM_DEVICECHANGE and wParam 7 is DBT_DEVNODES_CHANGED, sent when a device
            // is added or removed. If a listing is already pending or the window is minimized,
            // PlugDevice is set so another pass follows; otherwise a normal window starts the
            // listing timer.
            if (Msg == 0x0219)
            {
                int wParamInt = wParam.ToInt32();
                if (wParamInt == 7)
                {
                    if (StartListDevice.IsEnabled || WindowState == WindowState.Minimized)
                    {
                        PlugDevice = true;
                    }

                    if (WindowState == WindowState.Normal)
                    {
                        if (StartListDevice.IsEnabled)
                        {
                            PlugDevice = true;
                        }
                        else
                        {
                            StartListDevice.Start();
                        }
                    }
                }
            }
            // 65529 with wParam 1 is relayed by appmessage when the program is started again: the
            // window is brought forward as the tray icon's Show item does.
            if (Msg == 65529 && wParam.ToInt32() == 1) { ShowWindow_Click(this, EventArgs.Empty); }
            // handled is never set, so every message still reaches the window's normal processing.
            return IntPtr.Zero;
        }

        private void notifyIcon_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        /// <summary>
        /// Tray menu Exit: shuts down the WPF application, which closes this window and lets
        /// Window_Closed remove the tray icon.
        /// </summary>
        private void Exit_Click(object sender, EventArgs e)
        {
            System.Windows.Application.Current.Shutdown();

        }

        /// <summary>
        /// Tray double-click and Show menu item; its EventArgs parameter lets it serve both
        /// handlers. With no listing yet it starts one. Otherwise it probes the current mouse: on
        /// success the window is restored, then a listing runs if no mice were found or a device
        /// change is pending, or ShowDevice runs if no plugin window exists; on failure a listing
        /// runs.
        /// </summary>
        private void ShowWindow_Click(object sender, EventArgs e)
        {
            IntPtr hWnd;
            if (Device == null)
            {
                StartListDevice.Start();
            }
            else
            {
                byte[] CMD = { 12, 0xDF, 00 };
                if (MainPage.Functions.SetFeature(CMD, Define.MouseDevice))
                {
                    this.ShowInTaskbar = true;
                    this.WindowState = WindowState.Normal;
                    
                    if (Device[0].Count == 0 || PlugDevice)
                    {
                        PlugDevice = false;
                        StartListDevice.Start();
                    }
                    else if (SetWindow == null)
                    {
                        ShowDevice();
                    }
                }
                else
                {
                    StartListDevice.Start();
                }
            }
            // In every case the extended style is replaced by WS_EX_APPWINDOW, undoing the
            // tool-window style set when the window was sent to the tray.
            hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            NativeMethods.SetWindowLong(hWnd, GWL_EXSTYLE, WS_EX_APPWINDOW);
            
        }

        /// <summary>
        /// Builds the tray icon and its two-item menu and sets the listing timer's interval and
        /// handler. Sizes and fonts are divided by m, still the identity when the constructor calls
        /// this, so items come out at 150 by 22 with 10 point text.
        /// </summary>
        private void SetWinFormControl()
        {
            notifyIcon = new NotifyIcon
            {
                BalloonTipText = MainPage.Language.ASUSAPName,
                Text = MainPage.Language.ASUSAPName,
                Icon = MP272_Mouse_Application_Program.Properties.Resources.Armoury_icon_w,
                ContextMenuStrip = SystemIcoMenu,
                Visible = true,

            };
            // Double-clicking the tray icon runs the same handler as the Show menu item.
            notifyIcon.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(ShowWindow_Click);

            #region ContexMenu

            #region ContextMenu Size

            SystemIcoMenu.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
            SystemIcoMenu.Items.AddRange(new ToolStripItem[] { ShowWindow, Exit });
            SystemIcoMenu.BackColor = System.Drawing.Color.White;
            SystemIcoMenu.Renderer = new MainPage.GridStrip.GridStripRenderer();

            #endregion

            #region Exit

            Exit.Text = MainPage.Language.EXIT;
            Exit.Font = new System.Drawing.Font(Exit.Name, 10F / (float)m.M11, Exit.Font.Style, Exit.Font.Unit);
            Exit.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
            Exit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            Exit.ForeColor = System.Drawing.Color.WhiteSmoke;
            Exit.Click += new EventHandler(Exit_Click);

            #endregion

            #region ShowWindow

            ShowWindow.Text = MainPage.Language.ShowAPP;
            ShowWindow.Font = new System.Drawing.Font(ShowWindow.Name, 10F / (float)m.M11, ShowWindow.Font.Style, ShowWindow.Font.Unit);
            ShowWindow.Size = new System.Drawing.Size((int)(150 / m.M11), (int)(22 / m.M22));
            ShowWindow.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            ShowWindow.ForeColor = System.Drawing.Color.WhiteSmoke;
            ShowWindow.Click += new EventHandler(ShowWindow_Click);

            #endregion

            #endregion
            
            // 1 second 500 milliseconds between each Start and its single Tick.
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 1, 500);
            StartListDevice.Tick += new EventHandler(StartListDevice_Tick);
        }
        /// <summary>
        /// Fills the image URIs for tab slot Num, 0-based from 0 to 3, from the mouse's PID: 626
        /// and 6170 get the tab_ pair and 6171 the second pair. Other PIDs or slots above 3 leave
        /// the strings as they were. Example: a second mouse with PID 6171 (Num 1) sets
        /// TABDD2STRING to its _d image and TABND2STRING to its _n image.
        /// </summary>
        private void PathTabUri(int Num, int PID)
        {
            switch (Num)
            {
                case 0:
                    switch (PID)
                    {
                        case 626:
                        case 6170:
                            TABDD1STRING = @"pack://application:,,,/Resources/tab_d.png";
                            TABND1STRING = @"pack://application:,,,/Resources/tab_n.png";
                            break;
                        case 6171:
                            TABDD1STRING = @"pack://application:,,,/Resources/sica_d.png";
                            TABND1STRING = @"pack://application:,,,/Resources/sica_n.png";
                            break;
                    }
                    break;
                case 1:
                    switch (PID)
                    {
                        case 626:
                        case 6170:
                            TABDD2STRING = @"pack://application:,,,/Resources/tab_d.png";
                            TABND2STRING = @"pack://application:,,,/Resources/tab_n.png";
                            break;
                        case 6171:
                            TABDD2STRING = @"pack://application:,,,/Resources/sica_d.png";
                            TABND2STRING = @"pack://application:,,,/Resources/sica_n.png";
                            break;
                    }
                    break;
                case 2:
                    switch (PID)
                    {
                        case 626:
                        case 6170:
                            TABDD3STRING = @"pack://application:,,,/Resources/tab_d.png";
                            TABND3STRING = @"pack://application:,,,/Resources/tab_n.png";
                            break;
                        case 6171:
                            TABDD3STRING = @"pack://application:,,,/Resources/sica_d.png";
                            TABND3STRING = @"pack://application:,,,/Resources/sica_n.png";
                            break;
                    }
                    break;
                case 3:
                    switch (PID)
                    {
                        case 626:
                        case 6170:
                            TABDD4STRING = @"pack://application:,,,/Resources/tab_d.png";
                            TABND4STRING = @"pack://application:,,,/Resources/tab_n.png";
                            break;
                        case 6171:
                            TABDD4STRING = @"pack://application:,,,/Resources/sica_d.png";
                            TABND4STRING = @"pack://application:,,,/Resources/sica_n.png";
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// One listing pass. If the mouse count changed, tab images are rebuilt and ShowDevice
        /// reopens the window; if unchanged but mice exist, ShowDevice runs when no tab is selected
        /// or the selected slot now holds a different device string. Example: one mouse before and
        /// two now gives 1 against 2, slots 0 and 1 get URIs and ShowDevice opens tab 2.
        /// </summary>
        private void StartListDevice_Tick(object sender, EventArgs e)
        {
            // Stopped first so the timer cannot fire again while this pass is still working.
            StartListDevice.Stop();
            if (Device != null)
            {
                // Saves the old count before relisting; on the very first pass Device is null and
                // beforeCount keeps its starting 0.
                beforeCount = Device[0].Count;
            }
            // Cleared before listing so only device changes arriving during this pass ask for a
            // repeat.
            PlugDevice = false;
            Device = MainPage.HIDFunction.ListForHidDevice();
            if (beforeCount != Device[0].Count)
            {
                beforeCount = Device[0].Count;
                for (int i = 0; Device[6].Count > i; i++)
                {
                    PathTabUri(i, Convert.ToInt32(Device[4][i]));
                }
                nodevice.Visibility = Visibility.Collapsed;
                notifyIcon.Icon = MP272_Mouse_Application_Program.Properties.Resources.Armoury_icon;
                ShowDevice();
            }
            else
            {
                nodevice.Visibility = Visibility.Collapsed;
                notifyIcon.Icon = MP272_Mouse_Application_Program.Properties.Resources.Armoury_icon;
                if (Device[6].Count != 0)
                {
                    for (int i = 0; Device[6].Count > i; i++)
                    {
                        PathTabUri(i, Convert.ToInt32(Device[4][i]));
                    }
                    if (DeviceSelect == 0)
                    {
                        ShowDevice();
                        // Returns after opening a tab, skipping the empty-list and PlugDevice
                        // checks for this pass.
                        StartListDevice.Stop();
                        return;
                    }
                    else
                    {
                        if (NowDevice != Device[6][DeviceSelect - 1].ToString())
                        {
                            ShowDevice();
                        }
                    }
                }
            }

            // With no mice this block also runs after the count-change branch, which has already
            // called ShowDevice; it clears the model fields, shows the no-device label, switches
            // to the white tray icon and calls ShowDevice again. A plugin that failed to load in
            // ShowDevice has set Device to null and restarted the listing, so it is skipped then.
            if (Device != null && Device[6].Count == 0)
            {
                upicon.Visibility = Visibility.Collapsed;
                Define.MouseVerPNG = "";
                Define.MouseName = "";
                nodevice.Visibility = Visibility.Visible;
                notifyIcon.Icon = MP272_Mouse_Application_Program.Properties.Resources.Armoury_icon_w;
                ShowDevice();
            }

            // A device change recorded during this pass starts one more listing.
            if (PlugDevice)
            {
                PlugDevice = false;
                StartListDevice.Start();
            }
        }

        /// <summary>
        /// Runs every 10 ms after OpenDevice and does nothing until Functions.checkweb becomes
        /// true. A failed check or a null response ends the download: fs is closed, the window
        /// brought to the front and the timer stopped. Otherwise each tick reads at most 8192
        /// bytes, with a 3000 ms timeout, and appends them to Ver.txt; a 20,000-byte reply needs at
        /// least three reads with data and then one returning 0.
        /// </summary>
        private void liveupdate_Tick(object sender, EventArgs e)
        {
            if (Functions.checkweb)
            {
                if (Functions.checkfail)
                {
                    fs.Close();
                    IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    NativeMethods.SetForegroundWindow(ThisWindow);
                    liveupdate.Stop();
                    return;
                }
                if (Functions.httpResponse == null)
                {
                    fs.Close();
                    IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    NativeMethods.SetForegroundWindow(ThisWindow);
                    liveupdate.Stop();
                    return;
                }
                if (Functions.httpResponse != null)
                {
                    Stream webPageReader = Functions.httpResponse.GetResponseStream();
                    webPageReader.ReadTimeout = 3000;
                    byte[] bytes = new byte[8192];
                    int numBytes = 0;
                    // A read timeout or stream error ends the download the same way as a failed
                    // check.
                    try { numBytes = webPageReader.Read(bytes, 0, bytes.Length); }
                    catch (SystemException)
                    {
                        fs.Close();
                        Functions.httpResponse.Close();
                        IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                        NativeMethods.SetForegroundWindow(ThisWindow);
                        liveupdate.Stop();
                        return;
                    }
                    if (numBytes > 0)
                    {
                        fs.Write(bytes, 0, numBytes);
                    }
                    // A zero-byte read marks the end: the file is closed and the response
                    // released, then Functions.GetProduct and the product check run, with the
                    // device firmware check only when a model is set. If either HTTP update flag
                    // is set, the update icon is shown and enabled; Ver.txt is deleted on both
                    // branches.
                    if (numBytes == 0)
                    {
                        fs.Close();
                        liveupdate.Stop();
                        Functions.httpResponse.Close();
                        MainPage.Functions.GetProduct();
                        MainPage.Functions.CheckELVAVEL();
                        if (Define.MouseName != "")
                            MainPage.Functions.CheckDeviceFW();
                        if (Define.HTTPDriverUpdate || Define.HTTPFWUpdate)
                        {
                            File.Delete(Define.APFILEPATH + "Ver.txt");
                            IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                            NativeMethods.SetForegroundWindow(ThisWindow);
                            upicon.Visibility = Visibility.Visible;
                            upicon.IsEnabled = true;
                        }
                        else
                        {
                            File.Delete(Define.APFILEPATH + "Ver.txt");
                            IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                            NativeMethods.SetForegroundWindow(ThisWindow);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drags the borderless window only when the press lies in the top strip, x below 800 and y
        /// below 45 in window units, using the position saved by Window_MouseMove. DragMove throws
        /// InvalidOperationException when the left button is no longer down, and that is swallowed.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (WindowMouseXY.X < 800 && WindowMouseXY.Y < 45)
                {
                    this.DragMove();
                }
            }
            catch (System.InvalidOperationException)
            {
                
            }
        }

        /// <summary>
        /// Finishes setup once the window has a handle: keeps it off the taskbar, records the
        /// position, loads the real scale matrix, hides the update icon, sets up liveupdate,
        /// creates the user folder and installs WndProc.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.ShowInTaskbar = false;
            Define.Top = this.Top;
            Define.Left = this.Left;

            m = ScaleForm.Scale();

            upicon.Visibility = Visibility.Collapsed;
            upicon.IsEnabled = false;

            IntPtr hWnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;

            liveupdate.Interval = new TimeSpan(0, 0, 0, 0, 10);
            liveupdate.Tick += new EventHandler(liveupdate_Tick);

            Directory.CreateDirectory(Define.APFILEPATH);

            // "-s" lists devices at once and records the count without showing anything, and makes
            // the window a tool window; "/debug" sets Define.updatedebug and starts the listing
            // timer. With no argument array the timer starts; with arguments but neither flag it
            // does not, leaving a device change or the tray icon to start it.
            if (App.Args != null)
            {
                for (int i = 0; System.Linq.Enumerable.Count(App.Args) > i; i++)
                {
                    if (App.Args[i] == "-s")
                    {
                        Device = MainPage.HIDFunction.ListForHidDevice();
                        beforeCount = Device[0].Count;
                        NativeMethods.SetWindowLong(hWnd, GWL_EXSTYLE, WS_EX_TOOLWINDOW);
                    }
                    if (App.Args[i] == "/debug")
                    {
                        Define.updatedebug = true;
                        StartListDevice.Start();
                    }
                }
            }
            else
            {
                StartListDevice.Start();
            }

            // Hook installed here; afterwards only OpenDevice removes and re-adds it.
            System.Windows.Interop.HwndSource.FromHwnd(hWnd).AddHook(new System.Windows.Interop.HwndSourceHook(WndProc));
        }

        /// <summary>
        /// Also refreshes Define.Top and Define.Left so other code sees the position after a drag.
        /// </summary>
        private void Window_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            WindowMouseXY = System.Windows.Input.Mouse.GetPosition(this);
            Define.Top = this.Top;
            Define.Left = this.Left;
        }

        private void Window_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {

        }

        private void Window_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            
        }

        #region MainFormLabel

        /// <summary>
        /// Hover and press handlers only swap the button image between its _n, _o and _d variants
        /// and set the hand or arrow cursor.
        /// </summary>
        private void MainClose_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(MainClose, new Uri(@"pack://application:,,,/Resources/close_o.png", UriKind.Absolute));
        }

        private void MainClose_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(MainClose, new Uri(@"pack://application:,,,/Resources/close_n.png", UriKind.Absolute));
        }

        /// <summary>
        /// Marks the press handled so it does not bubble to the window and start a drag from the
        /// button.
        /// </summary>
        private void MainClose_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// The close button does not exit; it sends the app to the tray. With a plugin loaded, a
        /// new instance of its Windows_Set.Status type is created and SaveStatusF invoked by
        /// reflection; true with an open plugin window asks through openpop3, otherwise the window
        /// is minimized, removed from the taskbar and given WS_EX_TOOLWINDOW. Reflection failures
        /// such as a missing type end in the catch, leaving the window as it is.
        /// </summary>
        private void MainClose_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                MainPage.LabelSet.BackGround(MainClose, new Uri(@"pack://application:,,,/Resources/close_o.png", UriKind.Absolute));

                if (assembly != null)
                {
                    Type type = assembly.GetType("GLADIUS.Windows_Set.Status");
                    MethodInfo Method = type.GetMethod("SaveStatusF");
                    object o = assembly.CreateInstance(type.FullName);
                    if ((bool)Method.Invoke(o, null) && SetWindow != null)
                    {
                        MainPage.Language.MessageText = MainPage.Language.Text122;
                        MainPage.Language.MessagetitText = MainPage.Language.Text076;
                        openpop3(sender);
                    }
                    else
                    {
                        this.WindowState = WindowState.Minimized;
                        this.ShowInTaskbar = false;
                        IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                        NativeMethods.SetWindowLong(ThisWindow, GWL_EXSTYLE, WS_EX_TOOLWINDOW);
                    }
                }
                else
                {
                    this.WindowState = WindowState.Minimized;
                    this.ShowInTaskbar = false;
                    IntPtr ThisWindow = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                    NativeMethods.SetWindowLong(ThisWindow, GWL_EXSTYLE, WS_EX_TOOLWINDOW);
                }
            }
            catch (SystemException)
            {
                
            }
        }

        private void MainClose_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(MainClose, new Uri(@"pack://application:,,,/Resources/close_d.png", UriKind.Absolute));
        }

        private void MainMin_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void MainMin_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(MainMin, new Uri(@"pack://application:,,,/Resources/mini_o.png", UriKind.Absolute));
        }

        private void MainMin_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(MainMin, new Uri(@"pack://application:,,,/Resources/mini_n.png", UriKind.Absolute));
        }

        /// <summary>
        /// Same reflection check as the close button, but it does not look at SetWindow and only
        /// minimizes, keeping the taskbar entry.
        /// </summary>
        private void MainMin_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                MainPage.LabelSet.BackGround(MainMin, new Uri(@"pack://application:,,,/Resources/mini_o.png", UriKind.Absolute));
                if (assembly != null)
                {
                    Type type = assembly.GetType("GLADIUS.Windows_Set.Status");
                    MethodInfo Method = type.GetMethod("SaveStatusF");
                    object o = assembly.CreateInstance(type.FullName);
                    if ((bool)Method.Invoke(o, null))
                    {
                        MainPage.Language.MessageText = MainPage.Language.Text122;
                        MainPage.Language.MessagetitText = MainPage.Language.Text076;
                        openpop3(sender);
                    }
                    else
                    {
                        this.WindowState = WindowState.Minimized;
                    }
                }
                else
                {
                    this.WindowState = WindowState.Minimized;
                }
            }
            catch (SystemException)
            {
                
            }
        }
        private void MainMin_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(MainMin, new Uri(@"pack://application:,,,/Resources/mini_d.png", UriKind.Absolute));
        }

        private void MainSet_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void MainSet_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(MainSet, new Uri(@"pack://application:,,,/Resources/setting_o.png", UriKind.Absolute));
        }

        private void MainSet_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(MainSet, new Uri(@"pack://application:,,,/Resources/setting_n.png", UriKind.Absolute));
        }

        /// <summary>
        /// Opens the VerCheck dialog, then returns the button to its normal image once the dialog
        /// closes.
        /// </summary>
        private void MainSet_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            openpop2();
            MainPage.LabelSet.BackGround(MainSet, new Uri(@"pack://application:,,,/Resources/setting_n.png", UriKind.Absolute));
        }

        private void MainSet_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(MainSet, new Uri(@"pack://application:,,,/Resources/setting_d.png", UriKind.Absolute));
        }

        #endregion

        #region MainFormTAB

        #region Mouse1

        private void Mouse1_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Hover and press images change only while this tab is not the selected one, so the
        /// selected tab keeps its _d image.
        /// </summary>
        private void Mouse1_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 1)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
                MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
            }
        }

        private void Mouse1_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 1)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
            }
        }

        private void Mouse1_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (DeviceSelect != 1)
                MainPage.LabelSet.BackGround(Mouse1, new Uri(TABDD1STRING, UriKind.Absolute));
        }

        /// <summary>
        /// Opens the first mouse, then marks tab 1 with its _d image and the rest with _n;
        /// OpenDevice returns at once when tab 1 is already selected. An empty URI string for a
        /// slot without a mouse throws, and the catch leaves the remaining images unchanged.
        /// </summary>
        private void Mouse1_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OpenDevice(1);
            try
            {
                MainPage.LabelSet.BackGround(Mouse1, new Uri(TABDD1STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
            }
            catch (SystemException)
            {
                
            }
        }

        #endregion

        #region Mouse2

        private void Mouse2_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same hover rule as tab 1, applied to the second slot's images.
        /// </summary>
        private void Mouse2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 2)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
                MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
            }
        }

        private void Mouse2_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 2)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
            }
        }

        
        private void Mouse2_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (DeviceSelect != 2) MainPage.LabelSet.BackGround(Mouse2, new Uri(TABDD2STRING, UriKind.Absolute));
        }

        /// <summary>
        /// Opens the second mouse, then marks tab 2 with its _d image and the others with _n.
        /// </summary>
        private void Mouse2_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OpenDevice(2);
            try
            {
                MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse2, new Uri(TABDD2STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
            }
            catch (SystemException)
            {
                
            }
        }

        #endregion

        #region Mouse3

        private void Mouse3_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same hover rule as tab 1, applied to the third slot's images.
        /// </summary>
        private void Mouse3_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 3)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
                MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
            }
        }

        private void Mouse3_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 3)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
            }
        }

        private void Mouse3_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (DeviceSelect != 3)
                MainPage.LabelSet.BackGround(Mouse3, new Uri(TABDD3STRING, UriKind.Absolute));
        }

        /// <summary>
        /// Opens the third mouse, then marks tab 3 with its _d image and the others with _n.
        /// </summary>
        private void Mouse3_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OpenDevice(3);
            try
            {
                MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse3, new Uri(TABDD3STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
            }
            catch (SystemException)
            {
                
            }
        }

        #endregion

        #region Mouse4

        private void Mouse4_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Same hover rule as tab 1, applied to the fourth slot's images.
        /// </summary>
        private void Mouse4_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 4)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
                MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
            }
        }

        private void Mouse4_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (DeviceSelect != 4)
            {
                System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
                MainPage.LabelSet.BackGround(Mouse4, new Uri(TABND4STRING, UriKind.Absolute));
            }
        }

        private void Mouse4_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (DeviceSelect != 4)
                MainPage.LabelSet.BackGround(Mouse4, new Uri(TABDD4STRING, UriKind.Absolute));
        }

        /// <summary>
        /// Opens the fourth mouse, then marks tab 4 with its _d image and the others with _n.
        /// </summary>
        private void Mouse4_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OpenDevice(4);
            try
            {
                MainPage.LabelSet.BackGround(Mouse1, new Uri(TABND1STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse2, new Uri(TABND2STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse3, new Uri(TABND3STRING, UriKind.Absolute));
                MainPage.LabelSet.BackGround(Mouse4, new Uri(TABDD4STRING, UriKind.Absolute));
            }
            catch (SystemException)
            {
                
            }
        }

        /// <summary>
        /// Each activation probes the current mouse with a five-byte feature command; nothing
        /// happens before a mouse has been opened, while Define.MouseDevice is empty. On failure
        /// the firmware version and selection are cleared and a listing starts unless one is
        /// already pending, or whenever a device change is waiting. On success only a waiting
        /// device change starts a listing.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            if (Define.MouseDevice != "")
            {
                byte[] CMD = { 12, 0xDF, 00, 00, 00 };
                if (!MainPage.Functions.SetFeature(CMD, Define.MouseDevice))
                {
                    MainPage.Define.FWVersion = "";
                    DeviceSelect = 0;
                    if (!StartListDevice.IsEnabled || PlugDevice)
                    {
                        StartListDevice.Start();
                    }
                }
                else
                {
                    if (PlugDevice)
                    {
                        StartListDevice.Start();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the tray icon when the window closes instead of leaving it in the notification
        /// area.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            if (notifyIcon != null)
                notifyIcon.Dispose();
        }

        /// <summary>
        /// While minimized, Alt+F4 arrives as Key.System with SystemKey F4; marking it handled
        /// keeps it from closing the window, so the app stays in the tray.
        /// </summary>
        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (WindowState == WindowState.Minimized)
            {
                if (e.Key == System.Windows.Input.Key.System && e.SystemKey == System.Windows.Input.Key.F4)
                {
                    e.Handled = true;
                }
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Update icon: shown by liveupdate_Tick when an update was found; its handlers swap W_n,
        /// W_o and W_d images and a release starts the update dialogs.
        /// </summary>
        private void upicon_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void upicon_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(upicon, new Uri(@"pack://application:,,,/Resources/W_o.png", UriKind.Absolute));
        }

        private void upicon_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(upicon, new Uri(@"pack://application:,,,/Resources/W_n.png", UriKind.Absolute));
        }

        private void upicon_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(upicon, new Uri(@"pack://application:,,,/Resources/W_d.png", UriKind.Absolute));
        }

        /// <summary>
        /// First step of the update hand-off: PopMessageVer4 asks, and a true result continues to
        /// openpop6.
        /// </summary>
        private void openpop5()
        {
            PopWindow = null;
            PopWindow = new PopMessageVer4();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
            if (PopWindow.DialogResult.Value)
            {
                openpop6();
            }
        }
        /// <summary>
        /// Shows PopMessageVer3, and a true result continues to openpop7. Otherwise, if
        /// Define.DownloadFail is set, PopMessageVer1 offers a retry and a true answer calls
        /// openpop6 again, one more nesting level per retry; without the failure flag a message
        /// built from Text052 and Text082 is shown.
        /// </summary>
        private void openpop6()
        {
            PopWindow = null;
            PopWindow = new PopMessageVer3();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
            if (PopWindow.DialogResult.Value)
            {
                openpop7();
            }
            else
            {
                if (Define.DownloadFail)
                {
                    PopWindow = null;
                    PopWindow = new PopMessageVer1();
                    PopWindow.Owner = this;
                    PopWindow.ShowDialog();
                    if (PopWindow.DialogResult.Value)
                    {
                        openpop6();
                    }
                }
                else
                {
                    MainPage.Language.MessagetitText = MainPage.Language.Text052;
                    MainPage.Language.MessageText = MainPage.Language.Text082;
                    openpop();
                }
            }
        }

        /// <summary>
        /// Records in the app's registry key which downloaded archives exist under
        /// Define.APFILEPATH, Driver.zip, AP.zip and FW.zip, each with its type, item, path,
        /// version, name and link, plus the product name and user path. It then starts the update
        /// installer and shuts the app down; the constructor reads Product, DriverItem and
        /// DriverLink back on the next start.
        /// </summary>
        private void openpop7()
        {
            // Same three-step key creation as the constructor, ending on a writable handle to the
            // innermost key.
            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.CreateSubKey(@"BRIVERIA");

            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey(@"BRIVERIA", true);
            Regkey = Regkey.CreateSubKey(@"ELVAVEL Armoury");

            Regkey = Registry.CurrentUser;
            Regkey = Regkey.OpenSubKey("Software", true);
            Regkey = Regkey.OpenSubKey(@"BRIVERIA", true);
            Regkey = Regkey.OpenSubKey(@"ELVAVEL Armoury", true);

            if (File.Exists(Define.APFILEPATH + "Driver.zip"))
            {
                Regkey.SetValue("DriverType", Define.HTTPDriverType);
                Regkey.SetValue("DriverItem", Define.HTTPDriverItemName);
                Regkey.SetValue("Driver", Define.APFILEPATH + "Driver.zip");
                Regkey.SetValue("DriverVer", Define.HTTPDriverUIVersion);
                Regkey.SetValue("DriverName", @"ELVAVEL Armoury Driver");
                Regkey.SetValue("DriverLink", Define.HTTPDriverFILEPATH);
            }

            if (File.Exists(Define.APFILEPATH + "AP.zip"))
            {
                Regkey.SetValue("APType", Define.HTTPAPType);
                Regkey.SetValue("APItem", Define.HTTPAPItemName);
                Regkey.SetValue("AP", Define.APFILEPATH + "AP.zip");
                Regkey.SetValue("APVER", Define.HTTPAPVersion);
                Regkey.SetValue("APName", Define.MouseName);
                Regkey.SetValue("APLink", Define.HTTPAPFILEPATH);
            }

            if (File.Exists(Define.APFILEPATH + "FW.zip"))
            {
                Regkey.SetValue("FWType", Define.HTTPFWType);
                Regkey.SetValue("FWItem", Define.HTTPFWItemName);
                Regkey.SetValue("FW", Define.APFILEPATH + "FW.zip");
                Regkey.SetValue("FWVER", Define.HTTPFWVersion);
                Regkey.SetValue("FWName", Define.MouseName);
                Regkey.SetValue("FWLink", Define.HTTPFWFILEPATH);
            }

            // Product is written on every path; its presence is what makes the constructor build
            // the tag file on the next launch.
            Regkey.SetValue("Product", Define.ProductName);
            Regkey.SetValue("UserPath", Define.APFILEPATH);

            // The installer is launched from the program folder while this process still runs, and
            // the application then exits.
            Process.Start(Application.StartupPath + @"\ELVAVEL Update File.exe");
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Runs the update dialog chain, then returns the icon to its normal image.
        /// </summary>
        private void upicon_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            openpop5();
            MainPage.LabelSet.BackGround(upicon, new Uri(@"pack://application:,,,/Resources/W_n.png", UriKind.Absolute));
        }
    }
}
