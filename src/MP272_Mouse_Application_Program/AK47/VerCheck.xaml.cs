/*
 * Backs a borderless settings window. At load it reads the launch-at-start value under the current
 * user's Run key and the stored language code under Software\BRIVERIA\CysaTo, folds that code
 * onto one of the twelve the combo box offers, and fills the version labels and mouse picture from
 * MainPage.Define. Combo and check box changes write straight back to those values. The
 * check-version button walks a chain of modal pop-ups, each picked by the previous one's
 * DialogResult, ending in a message or in openpop7, which records downloaded zips in the registry,
 * starts another executable and shuts the application down.
 */
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;

namespace MP272_Mouse_Application_Program.AK47
{
    /// <summary>
    /// VerCheck.xaml 的互動邏輯
    /// </summary>

    public partial class VerCheck : Window
    {
        /// <summary>
        /// Holds the most recently shown dialog. Each openpop method overwrites it, and
        /// Window_Closing closes whatever it still points to.
        /// </summary>
        Window PopWindow;

        /// <summary>
        /// Scratch registry handle that every method reassigns step by step while walking down a
        /// key path. No method relies on the value another method left here.
        /// </summary>
        Microsoft.Win32.RegistryKey Regkey;

        /// <summary>
        /// Language code that Window_Loaded wrote back after folding the stored one onto an offered
        /// entry. Type_SelectionChanged compares it with the newly chosen code to set
        /// MainPage.Define.Lanchange.
        /// </summary>
        int NLan;

        /// <summary>
        /// Win32 call from wininet. Checkweblink uses only its bool result; the flags it writes
        /// into lpdwFlags are ignored.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("wininet", EntryPoint = "InternetGetConnectedState")]
        public extern static bool InternetGetConnectedState(ref uint lpdwFlags, uint dwReserved);

        /// <summary>
        /// Copies every caption from MainPage.Language into the controls. The constructor calls it,
        /// and Type_SelectionChanged calls it again after a language change so the labels pick up
        /// the new strings. The trailing numbers on the item lines match the codes
        /// Type_SelectionChanged writes for each index, except item 9, whose index writes 1046.
        /// </summary>
        void PathUIString()
        {
            Type_1.Content = MainPage.Language.Text111;//1033
            Type_2.Content = MainPage.Language.Text118;//1028
            Type_3.Content = MainPage.Language.Text119;//2052
            Type_4.Content = MainPage.Language.Text112;//1036
            Type_5.Content = MainPage.Language.Text120;//1041
            Type_6.Content = MainPage.Language.Text113;//1031
            Type_7.Content = MainPage.Language.Text114;//1040
            Type_8.Content = MainPage.Language.Text121;//1042
            Type_9.Content = MainPage.Language.Text116;//2070
            Type_10.Content = MainPage.Language.Text117;//1049 
            Type_11.Content = MainPage.Language.Text115;//3082
            Type_12.Content = MainPage.Language.Text123;//1055

            Tit.Content = MainPage.Language.Text069;            
            CheckVer.Content = MainPage.Language.Text072;
            Laun.Content = MainPage.Language.Text027;
            CloseW.Content = MainPage.Language.Text073;

            // The firmware line is left blank instead of showing a caption with an empty version
            // after it.
            if (MainPage.Define.FWVersion != "")
                FWVer.Content = MainPage.Language.Text070 + ": " + MainPage.Define.FWVersion; 
            else
                FWVer.Content = "";

            SWVer.Content = MainPage.Language.Text071 + " : " + MainPage.Define.UIVersion; 
        }

        /// <summary>
        /// Brushes built once per window from fixed RGB values and handed to
        /// MainPage.LabelSet.BackGround by the hover and press handlers. Color5 and Color6 hold the
        /// same RGB.
        /// </summary>
        System.Windows.Media.SolidColorBrush Color1 =
        new System.Windows.Media.SolidColorBrush
        {
           Color = System.Windows.Media.Color.FromRgb(141, 141, 141),
        };

        System.Windows.Media.SolidColorBrush Color2 =
        new System.Windows.Media.SolidColorBrush
        {
            Color = System.Windows.Media.Color.FromRgb(198, 198, 198),
        };

        System.Windows.Media.SolidColorBrush Color3 =
        new System.Windows.Media.SolidColorBrush
        {
            Color = System.Windows.Media.Color.FromRgb(255, 255, 255),
        };

        System.Windows.Media.SolidColorBrush Color4 =
        new System.Windows.Media.SolidColorBrush
        {
            Color = System.Windows.Media.Color.FromRgb(102, 18, 13),
        };

        System.Windows.Media.SolidColorBrush Color5 =
        new System.Windows.Media.SolidColorBrush
        {
            Color = System.Windows.Media.Color.FromRgb(212, 48, 39),
        };

        System.Windows.Media.SolidColorBrush Color6 =
            new System.Windows.Media.SolidColorBrush
            {
                Color = System.Windows.Media.Color.FromRgb(212, 48, 39),
            };

        System.Windows.Media.SolidColorBrush Color7 =
            new System.Windows.Media.SolidColorBrush
            {
                Color = System.Windows.Media.Color.FromRgb(210, 210, 210),
            };

        System.Windows.Media.SolidColorBrush Color8 =
            new System.Windows.Media.SolidColorBrush
            {
                Color = System.Windows.Media.Color.FromRgb(57, 57, 57),
            };

        System.Windows.Media.SolidColorBrush Color9 =
            new System.Windows.Media.SolidColorBrush
            {
                Color = System.Windows.Media.Color.FromRgb(184, 48, 39),
            };

        System.Windows.Media.SolidColorBrush Color10 =
            new System.Windows.Media.SolidColorBrush
            {
                Color = System.Windows.Media.Color.FromRgb(223, 51, 39),
            };

        System.Windows.Media.SolidColorBrush Color11 =
            new System.Windows.Media.SolidColorBrush
            {
                Color = System.Windows.Media.Color.FromRgb(142, 19, 11),
            };

        System.Windows.Media.SolidColorBrush Color12 =
            new System.Windows.Media.SolidColorBrush
            {
                Color = System.Windows.Media.Color.FromRgb(64, 11, 7),
            };

        public VerCheck()
        {
            // PathUIString needs the named controls, so it must run after InitializeComponent.
            InitializeComponent();
            PathUIString();
        }

        /// <summary>
        /// Shows the shared PopMessage dialog modally over this window. Callers set
        /// MainPage.Language.MessagetitText and MessageText first, since this method passes no text
        /// of its own.
        /// </summary>
        private void openpop()
        {
            PopWindow = null;
            PopWindow = new MP272_Mouse_Application_Program.共用視窗.PopMessage();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
        }

        /// <summary>
        /// Runs when a connection is reported. If the PopMessageVer dialog returns true, the flow
        /// goes on to openpop5. Otherwise it ends with the PopMessageVer2 dialog from openpop4.
        /// </summary>
        private void openpop2()
        {
            PopWindow = null;
            PopWindow = new MP272_Mouse_Application_Program.共用視窗.PopMessageVer();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
            if (PopWindow.DialogResult.Value)
            {
                openpop5();
                return;
            }

            openpop4();
        }

        /// <summary>
        /// Runs when no connection is reported. If PopMessageVer1 returns true, Checkweblink runs
        /// again, so the connection test repeats for as long as this dialog keeps returning true.
        /// </summary>
        private void openpop3()
        {
            PopWindow = null;
            PopWindow = new MP272_Mouse_Application_Program.共用視窗.PopMessageVer1();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
            if (PopWindow.DialogResult.Value)
            {
                Checkweblink();
                return;
            }
        }

        private void openpop4()
        {
            PopWindow = null;
            PopWindow = new MP272_Mouse_Application_Program.共用視窗.PopMessageVer2();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
        }


        /// <summary>
        /// Shows PopMessageVer4. A true result goes on to openpop6. Any other result ends the chain
        /// without a message.
        /// </summary>
        private void openpop5()
        {
            PopWindow = null;
            PopWindow = new MP272_Mouse_Application_Program.共用視窗.PopMessageVer4();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
            if (PopWindow.DialogResult.Value)
            {
                openpop6();
                return;
            }
        }

        /// <summary>
        /// Shows PopMessageVer3. True leads to openpop7 and the application exits. On false,
        /// MainPage.Define.DownloadFail picks the branch: when set, PopMessageVer1 is shown and a
        /// true answer re-enters this method, so the dialog can repeat any number of times.
        /// </summary>
        private void openpop6()
        {
            PopWindow = null;
            PopWindow = new MP272_Mouse_Application_Program.共用視窗.PopMessageVer3();
            PopWindow.Owner = this;
            PopWindow.ShowDialog();
            if (PopWindow.DialogResult.Value)
            {
                openpop7();
                return;
            }
            else
            {
                if (MainPage.Define.DownloadFail == true)
                {
                    PopWindow = null;
                    PopWindow = new MP272_Mouse_Application_Program.共用視窗.PopMessageVer1();
                    PopWindow.Owner = this;
                    PopWindow.ShowDialog();
                    if (PopWindow.DialogResult.Value)
                    {
                        openpop6();
                        return;
                    }
                }
                else if (MainPage.Define.DownloadFail == false)
                {
                    // A false result without DownloadFail ends with the Text052 and Text082
                    // message.
                    MainPage.Language.MessagetitText = MainPage.Language.Text052;
                    MainPage.Language.MessageText = MainPage.Language.Text082;
                    openpop();
                }
            }
        }

        /// <summary>
        /// Records the downloaded packages in the registry and hands over to a separate executable.
        /// Each zip's group of values is written only if that file exists in APFILEPATH, so keys
        /// for a missing package keep whatever an earlier run left there.
        /// </summary>
        private void openpop7()
        {
            // CreateSubKey opens the key if it already exists, so these three passes make sure
            // Software\BRIVERIA\CysaTo exists and then reopen it writable for the SetValue calls
            // below.
            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.CreateSubKey("BRIVERIA");

            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.OpenSubKey("BRIVERIA", true);

            Regkey = Regkey.CreateSubKey("CysaTo");

            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.OpenSubKey("BRIVERIA", true);

            Regkey = Regkey.OpenSubKey("CysaTo", true);

            if (File.Exists(MainPage.Define.APFILEPATH + "Driver.zip"))
            {
                Regkey.SetValue("DriverType", MainPage.Define.HTTPDriverType);

                Regkey.SetValue("DriverItem", MainPage.Define.HTTPDriverItemName);

                Regkey.SetValue("Driver", MainPage.Define.APFILEPATH + "Driver.zip");

                Regkey.SetValue("DriverVer", MainPage.Define.HTTPDriverUIVersion);

                Regkey.SetValue("DriverName", "CysaTo Driver");

                Regkey.SetValue("DriverLink", MainPage.Define.HTTPDriverFILEPATH);

            }

            if (File.Exists(MainPage.Define.APFILEPATH + "AP.zip"))
            {
                Regkey.SetValue("APType", MainPage.Define.HTTPAPType);

                Regkey.SetValue("APItem", MainPage.Define.HTTPAPItemName);

                Regkey.SetValue("AP", MainPage.Define.APFILEPATH + "AP.zip");

                Regkey.SetValue("APVER", MainPage.Define.HTTPAPVersion);

                Regkey.SetValue("APName", MainPage.Define.MouseName);

                Regkey.SetValue("APLink", MainPage.Define.HTTPAPFILEPATH);

            }
            if (File.Exists(MainPage.Define.APFILEPATH + "FW.zip"))
            {
                Regkey.SetValue("FWType", MainPage.Define.HTTPFWType);

                Regkey.SetValue("FWItem", MainPage.Define.HTTPFWItemName);

                Regkey.SetValue("FW", MainPage.Define.APFILEPATH + "FW.zip");

                Regkey.SetValue("FWVER", MainPage.Define.HTTPFWVersion);

                Regkey.SetValue("FWName", MainPage.Define.MouseName);

                Regkey.SetValue("FWLink", MainPage.Define.HTTPFWFILEPATH);
            }

            // Product and UserPath are written every time, even when none of the three zips
            // exists.
            Regkey.SetValue("Product", MainPage.Define.ProductName);

            Regkey.SetValue("UserPath", MainPage.Define.APFILEPATH);

            // The registry values are all written before the process starts. The path is the
            // application's own startup folder plus the fixed file name.
            System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + @"\" +
                "RenneRen File.exe");

            // Shuts down the whole WPF application, not just this window, right after the other
            // process is started.
            Application.Current.Shutdown();

        }
        /// <summary>
        /// Hook attached in Window_Loaded. It returns zero and never sets handled, so every message
        /// goes on to WPF's normal processing.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int Msg, IntPtr wParam, IntPtr lParam,
      ref bool handled)
        {
            return IntPtr.Zero;
        }


        /// <summary>
        /// Opens the vendor page in the default handler. A Win32Exception from Process.Start is
        /// swallowed, so a failed launch does nothing.
        /// </summary>
        private void logo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("http://www.vendor.example/");
            }
            catch (System.ComponentModel.Win32Exception)
            {

            }
        }

        /// <summary>
        /// Same pattern as the logo click: a Win32Exception from Process.Start is ignored.
        /// </summary>
        private void faceb_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Diagnostics.Process.Start("https://www.facebook.com/VendorPage?ref=ts");
            }
            catch (System.ComponentModel.Win32Exception)
            {

            }

        }


        /// <summary>
        /// Opens StartupPath\Help\&lt;MouseName&gt;.pdf. For example, with MouseName "X" it looks
        /// for Help\X.pdf beside the executable.
        /// </summary>
        private void helpf_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (File.Exists(System.Windows.Forms.Application.StartupPath + "\\Help\\" + MainPage.Define.MouseName + ".pdf"))
                {
                    System.Diagnostics.Process.Start(System.Windows.Forms.Application.StartupPath + "\\Help\\" + MainPage.Define.MouseName + ".pdf");
                }
                else
                {
                    // An empty MouseName sets both title and text to the no-device strings. A
                    // known name with no PDF changes only the text, so the title stays as whatever
                    // an earlier message set.
                    if (MainPage.Define.MouseName == "")
                    {
                        MainPage.Language.MessagetitText = MainPage.Language.Text052;
                        MainPage.Language.MessageText = MainPage.Language.Text102;
                    }
                    else
                    {
                        MainPage.Language.MessageText = MainPage.Language.Text074;
                    }

                    openpop();
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                MainPage.Language.MessageText = MainPage.Language.Text075;
                openpop();
            }
        }

        #region 顯示器-關閉   
        /// <summary>
        /// OverrideCursor is application-wide, so each enter handler sets the hand cursor and the
        /// matching leave handler resets it to Arrow.
        /// </summary>
        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_o.png", UriKind.Absolute), null);
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_n.png", UriKind.Absolute), null);
        }

        /// <summary>
        /// Marks the bubbling MouseDown as handled at this label, so ordinary handlers on the Grid
        /// and Window never see the press.
        /// </summary>
        private void MainClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Resets the app-wide cursor before closing, because OverrideCursor is static and outlives
        /// this window.
        /// </summary>
        private void MainClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_o.png", UriKind.Absolute), null);
            this.Close();
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(MainClose, new Uri("pack://application:,,,/Resources/close_d.png", UriKind.Absolute), null);
        }
        #endregion   
        
        /// <summary>
        /// Same handled-press pattern as MainClose, for the lower close button.
        /// </summary>
        private void CloseW_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void CloseW_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            // The hover, normal and pressed states pass Color10, Color9 and Color11 along with
            // their images.
            MainPage.LabelSet.BackGround(CloseW, new Uri("pack://application:,,,/Resources/Mbtm_o.png", UriKind.Absolute), Color10);
        }

        private void CloseW_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(CloseW, new Uri("pack://application:,,,/Resources/Mbtm_n.png", UriKind.Absolute), Color9);
        }

        private void CloseW_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(CloseW, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute), Color11);
        }

        /// <summary>
        /// Shows the pressed image again and restores the cursor before closing the window.
        /// </summary>
        private void CloseW_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(CloseW, new Uri("pack://application:,,,/Resources/Mbtm_d.png", UriKind.Absolute), Color11);
            this.Close();
        }


        /// <summary>
        /// Shows the built-in picture only when the device string, compared in upper case, contains
        /// PID_0272. Any other device clears the label's background.
        /// </summary>
        private void ChangeModel()
        {
            if (MainPage.Define.HIDDevice.ToUpper().Contains("PID_0272"))
                MainPage.LabelSet.BackGround(Mouse, new Uri("pack://application:,,,/Resources/GLADIUS.png", UriKind.Absolute), Color7);
            else
                Mouse.Background = null;
        }

        /// <summary>
        /// Load sequence: device picture, Lanchange reset, message hook, start-up check box, stored
        /// language, version labels, then the picture named by MouseVerPNG.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ChangeModel();

            MainPage.Define.Lanchange = false;

            // The window handle exists by Loaded, which is why the hook is added here and not in
            // the constructor.
            IntPtr Handle = new WindowInteropHelper(this).Handle;
            HwndSource.FromHwnd(Handle).AddHook(new HwndSourceHook(WndProc));

            Regkey = Microsoft.Win32.Registry.CurrentUser;

            try
            {
                Regkey = Regkey.OpenSubKey("Software", true);

                Regkey = Regkey.OpenSubKey("Microsoft", true);

                Regkey = Regkey.OpenSubKey("Windows", true);

                Regkey = Regkey.OpenSubKey("CurrentVersion", true);

                Regkey = Regkey.OpenSubKey("Run", true);

                // The check box is ticked only when the Run value exists and is non-empty. Setting
                // IsChecked to true raises Checked, so StartUp_Checked then rewrites that value
                // with the current executable path.
                if (Regkey.GetValue("BRIVERIA CysaTo") == null)
                    StartUp.IsChecked = false;
                else if (Regkey.GetValue("BRIVERIA CysaTo").ToString() == "")
                    StartUp.IsChecked = false;
                else
                    StartUp.IsChecked = true;

            }
            catch (System.Security.SecurityException)
            {

            }
            catch (System.ArgumentNullException)
            {

            }
            catch (System.ObjectDisposedException)
            {

            }
            catch (System.IO.IOException)
            {

            }

            // Makes sure the language key exists before reading it, using the same
            // create-then-reopen walk as openpop7.
            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.CreateSubKey("BRIVERIA");

            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.OpenSubKey("BRIVERIA", true);

            Regkey = Regkey.CreateSubKey("CysaTo");

            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.OpenSubKey("BRIVERIA", true);

            Regkey = Regkey.OpenSubKey("CysaTo", true);

            try
            {

                int Lan;

                // The value is stored as a double-quote character followed by digits. Replacing
                // the quote with a space gives " 1028", which Convert.ToInt32 accepts because
                // surrounding white space is allowed, and yields 1028. An empty value falls back
                // to 1033.
                if (Regkey.GetValue("Language").ToString() == "")
                    Lan = 1033;
                else
                {
                    Lan = Convert.ToInt32(Regkey.GetValue("Language").ToString().Replace('"', ' '));
                    NLan = Lan;
                }

                // Folds many codes onto the twelve offered in the combo box and writes the folded
                // code back in the same quoted form. Type.Text then gets the caption of the
                // matching item. For example, 2058 is rewritten as 3082 and shown with Text115,
                // the Type_11 caption. Any code not listed falls to default.
                switch (Lan)
                {
                    // Codes that match an offered entry are written back unchanged.
                    case 1028:
                        {
                            Regkey.SetValue("Language", '"' + "1028");

                            Type.Text = MainPage.Language.Text118;
                        }
                        break;

                    // 1029 and the other codes that are written back as 1033 share the Text111
                    // caption of the first entry.
                    case 1029:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1030:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1031:
                        {
                            Regkey.SetValue("Language", '"' + "1031");

                            Type.Text = MainPage.Language.Text113;
                        }
                        break;

                    case 1032:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1033:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1034:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 1035:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1036:
                        {
                            Regkey.SetValue("Language", '"' + "1036");

                            Type.Text = MainPage.Language.Text112;
                        }
                        break;

                    case 1037:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1038:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1039:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1040:
                        {
                            Regkey.SetValue("Language", '"' + "1040");

                            Type.Text = MainPage.Language.Text114;
                        }
                        break;

                    case 1041:
                        {
                            Regkey.SetValue("Language", '"' + "1041");

                            Type.Text = MainPage.Language.Text120;
                        }
                        break;

                    case 1042:
                        {
                            Regkey.SetValue("Language", '"' + "1042");

                            Type.Text = MainPage.Language.Text121;
                        }
                        break;

                    // 1046, which combo index 8 writes, is rewritten here as 2070 and shown with
                    // Text116, so that entry is stored as 1046 only until the next load.
                    case 1046:
                        {
                            Regkey.SetValue("Language", '"' + "2070");

                            Type.Text = MainPage.Language.Text116;
                        }
                        break;

                    case 1049:
                        {
                            Regkey.SetValue("Language", '"' +"1049");

                            Type.Text = MainPage.Language.Text117;
                        }
                        break;

                    case 1051:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 1054:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    // 1066 is folded onto 1042 and the Text121 caption.
                    case 1066:
                        {
                            Regkey.SetValue("Language", '"' + "1042");

                            Type.Text = MainPage.Language.Text121;
                        }
                        break;

                    case 2052:
                        {
                            Regkey.SetValue("Language", '"' + "2052");

                            Type.Text = MainPage.Language.Text119;
                        }
                        break;

                    case 2055:
                        {
                            Regkey.SetValue("Language", '"' + "1031");

                            Type.Text = MainPage.Language.Text113;
                        }
                        break;

                    case 2058:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 2060:
                        {
                            Regkey.SetValue("Language", '"' + "1036");

                            Type.Text = MainPage.Language.Text112;
                        }
                        break;

                    case 2064:
                        {
                            Regkey.SetValue("Language", '"' + "1040");

                            Type.Text = MainPage.Language.Text114;
                        }
                        break;

                    case 2070:
                        {
                            Regkey.SetValue("Language", '"' + "2070");

                            Type.Text = MainPage.Language.Text116;
                        }
                        break;

                    // 3076 and 4100 both become 1028 with Text118.
                    case 3076:
                        {
                            Regkey.SetValue("Language", '"' + "1028");

                            Type.Text = MainPage.Language.Text118;
                        }
                        break;

                    case 3079:
                        {
                            Regkey.SetValue("Language", '"' + "1031");

                            Type.Text = MainPage.Language.Text113;
                        }
                        break;

                    case 3082:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 3083:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 3084:
                        {
                            Regkey.SetValue("Language", '"' + "1036");

                            Type.Text = MainPage.Language.Text112;
                        }
                        break;

                    case 4100:
                        {
                            Regkey.SetValue("Language", '"' + "1028");

                            Type.Text = MainPage.Language.Text118;
                        }
                        break;

                    case 4103:
                        {
                            Regkey.SetValue("Language", '"' + "1031");

                            Type.Text = MainPage.Language.Text113;
                        }
                        break;

                    // 4106 and the long run of codes up to 20490 below all become 3082 with
                    // Text115.
                    case 4106:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 4107:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;

                    case 4108:
                        {
                            Regkey.SetValue("Language", '"' + "1036");

                            Type.Text = MainPage.Language.Text112;
                        }
                        break;

                    case 5127:
                        {
                            Regkey.SetValue("Language", '"' + "1031");

                            Type.Text = MainPage.Language.Text113;
                        }
                        break;

                    case 5130:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 5131:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break; 

                    case 5132:
                        {
                            Regkey.SetValue("Language", '"' + "1036");

                            Type.Text = MainPage.Language.Text112;
                        }
                        break;

                    case 6154:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 7178:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 8202:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 9226:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 10250:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 11274:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 12298:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 13322:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 14346:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 15370:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 16394:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 17418:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 18442:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 19466:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    case 20490:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            Type.Text = MainPage.Language.Text115;
                        }
                        break;

                    // 1055 is kept as-is with Text123, the last combo entry.
                    case 1055:
                        {
                            Regkey.SetValue("Language", '"' + "1055");
                            Type.Text = MainPage.Language.Text123;
                        }
                        break;

                    // Any code not listed above, including one from a value that parsed to an
                    // unexpected number, is replaced with 1033.
                    default:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            Type.Text = MainPage.Language.Text111;
                        }
                        break;


                }

                // Keeps the code as written back, and drops the change that setting Type.Text
                // reported against the code as read, so keeping the language shown is no change.
                NLan = Convert.ToInt32(Regkey.GetValue("Language").ToString().Replace('"', ' '));
                MainPage.Define.Lanchange = false;
            }
            catch (System.Security.SecurityException)
            {

            }
            catch (System.ArgumentNullException)
            {

            }
            catch (System.ObjectDisposedException)
            {

            }
            catch (System.IO.IOException)
            {

            }

            // Repeats the label text PathUIString set in the constructor.
            if (MainPage.Define.FWVersion!="")
                FWVer.Content = MainPage.Language.Text070 + ": " + MainPage.Define.FWVersion;  
            else
                FWVer.Content ="";

            SWVer.Content =MainPage.Language.Text071 + " : " + MainPage.Define.UIVersion; 

            // Runs after ChangeModel on the same label, so when it succeeds this is the last image
            // set. A bad or missing URI throws a SystemException subclass, which is ignored.
            try
            {
                MainPage.LabelSet.BackGround(Mouse, new Uri(MainPage.Define.MouseVerPNG, UriKind.Absolute), null);
            }
            catch (SystemException)
            {

            }
        }


        /// <summary>
        /// Writes the Run value as the quoted full path of the running executable followed by "
        /// -s". For example, C:\App\m.exe is stored as "C:\App\m.exe" -s. Registry errors of the
        /// four caught kinds are ignored, so the box can stay ticked with nothing written.
        /// </summary>
        private void StartUp_Checked(object sender, RoutedEventArgs e)
        {
            Regkey = Microsoft.Win32.Registry.CurrentUser;

            try
            {
                Regkey = Regkey.OpenSubKey("Software", true);

                Regkey = Regkey.OpenSubKey("Microsoft", true);

                Regkey = Regkey.OpenSubKey("Windows", true);

                Regkey = Regkey.OpenSubKey("CurrentVersion", true);

                Regkey = Regkey.OpenSubKey("Run", true);

                Regkey.SetValue("BRIVERIA CysaTo", '"'+
                    System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName + '"' + " -s");

            }
            catch (System.Security.SecurityException)
            {

            }
            catch (System.ArgumentNullException)
            {

            }
            catch (System.ObjectDisposedException)
            {

            }
            catch (System.IO.IOException)
            {

            }
        }

        /// <summary>
        /// Removes the Run value. Only the four caught exception types are silenced here.
        /// </summary>
        private void StartUp_Unchecked(object sender, RoutedEventArgs e)
        {
            Regkey = Microsoft.Win32.Registry.CurrentUser;

            try
            {
                Regkey = Regkey.OpenSubKey("Software", true);

                Regkey = Regkey.OpenSubKey("Microsoft", true);

                Regkey = Regkey.OpenSubKey("Windows", true);

                Regkey = Regkey.OpenSubKey("CurrentVersion", true);

                Regkey = Regkey.OpenSubKey("Run", true);

                Regkey.DeleteValue("BRIVERIA CysaTo");
            }
            catch (System.Security.SecurityException)
            {

            }
            catch (System.ArgumentNullException)
            {

            }
            catch (System.ObjectDisposedException)
            {

            }
            catch (System.IO.IOException)
            {

            }
        }

        /// <summary>
        /// Same handled-press pattern as the close labels.
        /// </summary>
        private void CheckVer_MouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        private void CheckVer_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(CheckVer, new Uri("pack://application:,,,/Resources/btm_o.png", UriKind.Absolute), Color7);
        }

        private void CheckVer_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(CheckVer, new Uri("pack://application:,,,/Resources/btm_n.png", UriKind.Absolute), Color7);
        }

        private void CheckVer_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(CheckVer, new Uri("pack://application:,,,/Resources/btm_d.png", UriKind.Absolute), Color7);
        }

        /// <summary>
        /// Connection test that starts the update dialog chain: connected goes to openpop2, not
        /// connected to openpop3.
        /// </summary>
        private void Checkweblink()
        {
            uint connectionDescription = 0;
            if (InternetGetConnectedState(ref connectionDescription, 0) == true)
            {
                openpop2();
                return;
            }
            else
            {
                openpop3();
                return;
            }


        }

        /// <summary>
        /// With no device name the check is skipped and the same no-device message as the help
        /// button is shown.
        /// </summary>
        private void CheckVer_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MainPage.LabelSet.BackGround(CheckVer, new Uri("pack://application:,,,/Resources/btm_un.png", UriKind.Absolute), Color3);
            if (MainPage.Define.MouseName != "")
            {
                Checkweblink();
            }
            else
            {
                MainPage.Language.MessagetitText = MainPage.Language.Text052;
                MainPage.Language.MessageText = MainPage.Language.Text102;
                openpop();
            }


        }


        /// <summary>
        /// Saves the chosen entry's code in the same quoted form Window_Loaded reads. For example,
        /// index 1 stores a quote plus "1028" and sets LanID to 1028.
        /// </summary>
        private void Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.CreateSubKey("BRIVERIA");

            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.OpenSubKey("BRIVERIA", true);

            Regkey = Regkey.CreateSubKey("CysaTo");

            Regkey = Microsoft.Win32.Registry.CurrentUser;

            Regkey = Regkey.OpenSubKey("Software", true);

            Regkey = Regkey.OpenSubKey("BRIVERIA", true);

            Regkey = Regkey.OpenSubKey("CysaTo", true);

            // Stays 0 when SelectedIndex matches no case, as with -1 for no selection.
            int LanID=0;

            try
            {

                switch (Type.SelectedIndex)
                {
                    case 0:
                        {
                            Regkey.SetValue("Language", '"' + "1033");

                            LanID = 1033;    
                        }
                        break;

                    case 1:
                        {
                            Regkey.SetValue("Language", '"' + "1028");

                            LanID = 1028;  
                        }
                        break;

                    case 2:
                        {
                            Regkey.SetValue("Language", '"' + "2052");

                            LanID = 2052;

                        }
                        break;

                    case 3:
                        {
                            Regkey.SetValue("Language", '"' + "1036");

                            LanID = 1036;

                        }
                        break;

                    case 4:
                        {
                            Regkey.SetValue("Language", '"' + "1041");

                            LanID = 1041;

                        }
                        break;

                    case 5:
                        {
                            Regkey.SetValue("Language", '"' + "1031");

                            LanID = 1031;

                        }
                        break;

                    case 6:
                        {
                            Regkey.SetValue("Language", '"' + "1040");

                            LanID = 1040;

                        }
                        break;

                    case 7:
                        {
                            Regkey.SetValue("Language", '"' +"1042");

                            LanID = 1042; 
                        }
                        break;

                    case 8:
                        {
                            Regkey.SetValue("Language", '"' + "1046");

                            LanID = 1046; 
                        }
                        break;

                    case 9:
                        {
                            Regkey.SetValue("Language", '"' +"1049");

                            LanID = 1049; 
                        }
                        break;

                    case 10:
                        {
                            Regkey.SetValue("Language", '"' + "3082");

                            LanID = 3082; 
                        }
                        break;
                    case 11:
                        {
                            Regkey.SetValue("Language", '"' + "1055");
                            LanID = 1055; 
                        }
                        break;
                }

                // PathUIString re-reads every caption from MainPage.Language after LanguageSelect,
                // so the labels show whatever strings that call leaves.
                MainPage.Language.LanguageSelect();

                PathUIString();

            }
            catch (System.Security.SecurityException)
            {

            }
            catch (System.ArgumentNullException)
            {

            }
            catch (System.ObjectDisposedException)
            {

            }
            catch (System.IO.IOException)
            {

            }

            // Flags a change only when the chosen code differs from the one read at load. For
            // example, NLan 1033 with index 1 (1028) gives true, and index 0 gives false.
            if (NLan == LanID)
                MainPage.Define.Lanchange = false;
            else
                MainPage.Define.Lanchange = true;
        }
        #region  Mouse Event
        /// <summary>
        /// Brand and link labels swap between _o and _n images and pass Color3 on enter and leave.
        /// </summary>
        private void logo_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(logo, new Uri("pack://application:,,,/Resources/roglogo_o.png", UriKind.Absolute), Color3);
        }

        private void logo_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(logo, new Uri("pack://application:,,,/Resources/roglogo_n.png", UriKind.Absolute), Color3);
        }

        private void faceb_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(faceb, new Uri("pack://application:,,,/Resources/facebook_o.png", UriKind.Absolute), Color3);
        }

        private void faceb_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(faceb, new Uri("pack://application:,,,/Resources/facebook_n.png", UriKind.Absolute), Color3);
        }

        /// <summary>
        /// The help label uses the same enter and leave image pattern as the logo.
        /// </summary>
        private void helpf_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
            MainPage.LabelSet.BackGround(helpf, new Uri("pack://application:,,,/Resources/help_o.png", UriKind.Absolute), Color3);
        }

        private void helpf_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
            MainPage.LabelSet.BackGround(helpf, new Uri("pack://application:,,,/Resources/help_n.png", UriKind.Absolute), Color3);
        }


        #endregion

        /// <summary>
        /// Closing this window also closes the last dialog it opened, if the reference is still
        /// set.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (PopWindow != null)
            {
                PopWindow.Close();
            }
        }

        /// <summary>
        /// No action on window state changes.
        /// </summary>
        private void Window_StateChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// These two controls only switch the app-wide cursor. Their look is left to WPF.
        /// </summary>
        private void StartUp_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
        }

        private void StartUp_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
        }

        private void Type_MouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Hand;
        }

        private void Type_MouseLeave(object sender, MouseEventArgs e)
        {
            System.Windows.Input.Mouse.OverrideCursor = Cursors.Arrow;
        }

        /// <summary>
        /// No action when the window is activated.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
        }


    }
}
