/*
 * Runs a modal wait box that downloads a version file and reports whether a driver or firmware
 * update exists. On load it clears MainPage.Functions.checkweb and checkfail, creates Ver.txt
 * under MainPage.Define.APFILEPATH, starts one thread running MainPage.Functions.CheckWeb and
 * starts a 10 ms DispatcherTimer. Each tick turns the message label one more degree. Once checkweb
 * is set, the tick either ends the dialog with false on failure or copies part of the HTTP
 * response into the file. When the response runs out, the tick runs the product and firmware
 * checks, deletes Ver.txt and ends with true only if HTTPDriverUpdate or HTTPFWUpdate is set.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MP272_Mouse_Application_Program.共用視窗
{
    /// <summary>
    /// PopMessageVer.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer : Window
    {
        public PopMessageVer()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Drives both the spinner and the download. Every tick runs on the UI thread, so each
        /// blocking stream read holds up the window until it returns.
        /// </summary>
        System.Windows.Threading.DispatcherTimer StartListDevice = new System.Windows.Threading.DispatcherTimer();
        Matrix m;
        private SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(141, 141, 141));
        private SolidColorBrush Color2 = new SolidColorBrush(Color.FromRgb(198, 198, 198));
        private SolidColorBrush Color3 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        private SolidColorBrush Color4 = new SolidColorBrush(Color.FromRgb(102, 18, 13));
        private SolidColorBrush Color5 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        private SolidColorBrush Color6 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        private SolidColorBrush Color7 = new SolidColorBrush(Color.FromRgb(210, 210, 210));
        private SolidColorBrush Color8 = new SolidColorBrush(Color.FromRgb(57, 57, 57));
        private SolidColorBrush Color9 = new SolidColorBrush(Color.FromRgb(184, 48, 39));
        private SolidColorBrush Color10 = new SolidColorBrush(Color.FromRgb(223, 51, 39));
        private SolidColorBrush Color11 = new SolidColorBrush(Color.FromRgb(142, 19, 11));
        private SolidColorBrush Color12 = new SolidColorBrush(Color.FromRgb(64, 11, 7));
        private void MainClose_MouseEnter(object sender, MouseEventArgs e)
        {
        }

        private void MainClose_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        private void MainClose_MouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void MainClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        private void MainClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OK_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void OK_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        private void OK_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void OK_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void OK_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Rotation angle in degrees, raised by one on every tick; after 90 ticks the label has
        /// turned a quarter turn.
        /// </summary>
        int angle;
        /// <summary>
        /// Created in MessageL_Loaded and written by every tick that reads data from the response.
        /// </summary>
        System.IO.FileStream fs;
        Thread weblink;
        private void StartListDevice_Tick(object sender, EventArgs e)
        {
            RotateTransform rotateTransform = new RotateTransform();
            rotateTransform.CenterX = 0.5;
            rotateTransform.CenterY = 0.5;
            if (rotateTransform.Angle == 360)
            {
                rotateTransform.Angle = 0;
                angle = 0;
            }
            angle++;
            rotateTransform.Angle = angle;
            this.MessageL.RenderTransform = rotateTransform;
            // Only the spinner changes until checkweb is set. checkweb and checkfail are cleared
            // in MessageL_Loaded before CheckWeb starts, and this tick only reads them and
            // httpResponse.
            if (MainPage.Functions.checkweb)
            {
                if (MainPage.Functions.checkfail)
                {
                    // The window is brought to the front before the IsActive check that guards
                    // DialogResult. The timer keeps running on this path, so if the window is not
                    // active the next tick tries again.
                    MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                    if (IsActive) this.DialogResult = false;
                    return;
                }
                if (MainPage.Functions.httpResponse == null)
                {
                    MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                    if (IsActive) this.DialogResult = false;
                }
                if (MainPage.Functions.httpResponse != null)
                {
                    System.IO.Stream stream = MainPage.Functions.httpResponse.GetResponseStream();
                    // Read blocks this UI-thread tick for at most 3 s. A timeout or other read
                    // error is caught below and ends the dialog with false, or the next tick
                    // reads again when the window is not active.
                    stream.ReadTimeout = 3000;//3s超時
                    // Each tick copies at most 8192 bytes. For example, a 20,000-byte file takes
                    // at least three ticks with data (up to 8192, 8192 and 3616 bytes) and one
                    // more in which Read returns 0.
                    byte[] read = new byte[1024 * 8];

                    int active_read = 0;
                    try
                    {
                        active_read = stream.Read(read, 0, read.Length);
                    }
                    catch (SystemException)
                    {
                        MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                        if (IsActive) this.DialogResult = false;
                        return;
                    }
                    if (active_read > 0) fs.Write(read, 0, active_read);
                    // Read returning 0 marks the end of the response stream.
                    if (active_read == 0)
                    {
                        fs.Close();
                        MainPage.Functions.httpResponse.Close();
                        // Stopping the timer keeps later ticks from reading the closed response.
                        // GetProduct, CheckELVAVEL and CheckDeviceFW then run only after fs has been
                        // closed.
                        StartListDevice.Stop();
                        MainPage.Functions.GetProduct();
                        MainPage.Functions.CheckELVAVEL();
                        if (MainPage.Define.MouseName != "")
                        {
                            MainPage.Functions.CheckDeviceFW();
                        }
                        // Either update flag makes the dialog return true. In both branches
                        // Ver.txt is deleted before the result is set, active or not, since the
                        // timer no longer runs to try again.
                        if (MainPage.Define.HTTPDriverUpdate || MainPage.Define.HTTPFWUpdate)
                        {
                            fs.Close();
                            System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                            MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                            this.DialogResult = true;
                        }
                        else
                        {
                            fs.Close();
                            System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                            MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                            this.DialogResult = false;
                        }
                    }
                }
                else
                {
                    // checkweb was set without a response, so the file is closed and deleted and
                    // the dialog ends with false.
                    fs.Close();
                    System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                    MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                    if (IsActive) this.DialogResult = false;
                }
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops the timer however the window closes, including when a tick assigns
            // DialogResult, so no tick runs against a closed window, and closes and deletes a
            // Ver.txt that a failed or unfinished download left.
            this.StartListDevice.Stop();
            fs.Close();
            System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
        }

        private void MessageL_Loaded(object sender, RoutedEventArgs e)
        {
            // Setup runs in the label's Loaded event, after the window has been shown, so the
            // native handle used below already exists.
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 10);
            StartListDevice.Tick += StartListDevice_Tick;

            this.m = MainPage.ScaleForm.Scale();
            IntPtr windowHandle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            MainPage.NativeMethods.SetWindowLong(windowHandle, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
            MainPage.Functions.SetControl(this.Main.Children);

            this.TitleName.Content = MainPage.Language.Text088;
            this.MessageL.Content = MainPage.Language.MessageText;
            this.TitleName_Copy.Content = MainPage.Language.Text089;

            // The flags are cleared before the thread starts so that a result left from an earlier
            // check is not taken as this one.
            MainPage.Functions.checkfail = false;
            MainPage.Functions.checkweb = false;
            System.IO.Directory.CreateDirectory(MainPage.Define.APFILEPATH);
            fs = new System.IO.FileStream(MainPage.Define.APFILEPATH + "\\Ver.txt", System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
            // The null check keeps a repeated Loaded event from starting a second CheckWeb thread.
            if (weblink == null)
            {
                weblink = new System.Threading.Thread(() => MainPage.Functions.CheckWeb());
                weblink.Start();
            }
            // The timer starts only after the file is open, because the first tick that sees data
            // writes to fs.
            StartListDevice.Start();
        }
    }
}
