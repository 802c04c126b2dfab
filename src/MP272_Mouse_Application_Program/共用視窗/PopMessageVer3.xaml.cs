/*
 * Runs a modal dialog that downloads up to three update archives over HTTP, in the fixed order
 * driver, AP, FW, into Driver.zip, AP.zip or FW.zip under MainPage.Define.APFILEPATH. For each
 * stage, a check method on the weblink worker thread sends the request and stores the response
 * plus checkweb and checkfail in fields. A 200 ms DispatcherTimer then pulls the body one chunk
 * per tick through DownLoadFile on the UI thread. Stages are chained through the MainPage.Define
 * update flags, each cleared when its file is done or its check is skipped. The network and read
 * failures set MainPage.Define.DownloadFail, and failures end the dialog with DialogResult false,
 * success with true.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using MP272_Mouse_Application_Program;
using System.Windows;
using System.Windows.Threading;
using System.IO;
using System.Net;
using System.Windows.Media;



namespace MP272_Mouse_Application_Program.共用視窗
{
    /// <summary>
    /// PopMessageVer3.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer3 : System.Windows.Window
    {
        /// <summary>
        /// Number of update flags set at load time, shown as the denominator of the stage counter.
        /// </summary>
        int num = 0;
        /// <summary>
        /// 1-based index of the stage in progress. It is raised when a target file is first opened
        /// and after each finished file, so three stages read 1/3, 2/3, 3/3.
        /// </summary>
        int downloadcount = 0;
        private delegate void ThreadSaveDialog(System.Windows.Controls.Label ctl);
        /// <summary>
        /// Target file of the current stage. It is replaced at each stage change and closed by
        /// DownLoadFile, CheckFW or Window_Closing.
        /// </summary>
        FileStream fs;
        /// <summary>
        /// Worker thread of the current check. A new thread is created per stage, and the tick
        /// waits for its Stopped state before reading the fields it sets.
        /// </summary>
        Thread weblink;
        Thread downUI;
        /// <summary>
        /// Fires on the UI thread, which lets DownLoadFile set label properties directly.
        /// </summary>
        DispatcherTimer StartListDevice = new DispatcherTimer();
        System.Windows.Media.Matrix m;
        /// <summary>
        /// Written by the check methods on the worker thread and then read on the UI thread. The
        /// response body is consumed across many ticks.
        /// </summary>
        HttpWebRequest httpRequest;
        HttpWebResponse httpResponse;
        /// <summary>
        /// True once a check method has attempted a request. Nothing resets it between stages.
        /// </summary>
        bool checkweb;
        /// <summary>
        /// True when the last attempted check threw or could not create its target file.
        /// </summary>
        bool checkfail;
        /// <summary>
        /// Running byte count of the current file. It is reset to 0 at each stage change so
        /// progress starts from zero.
        /// </summary>
        long Filesize; 

        SolidColorBrush Color1 = new SolidColorBrush(Color.FromRgb(141, 141, 141));
        SolidColorBrush Color2 = new SolidColorBrush(Color.FromRgb(198, 198, 198));
        SolidColorBrush Color3 = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        SolidColorBrush Color4 = new SolidColorBrush(Color.FromRgb(102, 18, 13));
        SolidColorBrush Color5 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color6 = new SolidColorBrush(Color.FromRgb(212, 48, 39));
        SolidColorBrush Color7 = new SolidColorBrush(Color.FromRgb(210, 210, 210));
        SolidColorBrush Color8 = new SolidColorBrush(Color.FromRgb(57, 57, 57));
        SolidColorBrush Color9 = new SolidColorBrush(Color.FromRgb(184, 48, 39));
        SolidColorBrush Color10 = new SolidColorBrush(Color.FromRgb(223, 51, 39));
        SolidColorBrush Color11 = new SolidColorBrush(Color.FromRgb(142, 19, 11));
        SolidColorBrush Color12 = new SolidColorBrush(Color.FromRgb(64, 11, 7));

        public PopMessageVer3()
        {
            InitializeComponent();
        }

        private void SaveDialog(System.Windows.Controls.Label ctl)
        {
            ctl.Width = Filesize / 100 * 1024000 * 246;
        }
        private void ProgressUpdate( )
        {
            
        }
        /// <summary>
        /// Worker-thread check for the driver archive. It sends the request and records the result
        /// in fields and touches no controls.
        /// </summary>
        private void CheckDriver()
        {
            if (MainPage.Define.HTTPDriverUpdate)
            {
                try
                {
                    string url = "http://liveupdate01.example/" + MainPage.Define.HTTPDriverFILEPATH;
                    httpRequest = (HttpWebRequest)WebRequest.Create(url);
                    // 20 seconds, in milliseconds, before GetResponse throws.
                    httpRequest.Timeout = 20000;
                    // An error status or a network failure makes GetResponse throw WebException,
                    // which the catch treats as a failed check.
                    httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                    if (httpResponse == null)
                    {
                        checkfail = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPDriverUpdate = true;
                        checkfail = false;
                    }
                    checkweb = true;
                }
                catch (SystemException)
                {
                    checkweb = true;
                    checkfail = true;
                    // DownloadFail is raised here, because the tick's checkfail branch only closes
                    // the dialog.
                    MainPage.Define.DownloadFail = true;
                }
            }
        
        }
        /// <summary>
        /// Same request logic as CheckDriver for the AP archive. The tick opens the AP.zip target
        /// before this thread starts.
        /// </summary>
        private void CheckAP()
        {
            if (MainPage.Define.HTTPAPUpdate)
            {
                try
                {
                    string url = "http://liveupdate01.example/" + MainPage.Define.HTTPAPFILEPATH;
                    httpRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpRequest.Timeout = 20000;
                    httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                    if (httpResponse == null)
                    {
                        checkfail = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPAPUpdate = true;
                        checkfail = false;
                    }
                    checkweb = true;
                }
                catch (SystemException)
                {
                    checkweb = true;
                    checkfail = true;
                    MainPage.Define.DownloadFail = true;
                }
            }
        }
        /// <summary>
        /// Same request logic for the FW archive. It also creates FW.zip itself, because the tick
        /// can start this check straight after the driver stage without opening a file.
        /// </summary>
        private void CheckFW()
        {
            if (MainPage.Define.HTTPFWUpdate)
            {
                try
                {
                    string url = "http://liveupdate01.example/" + MainPage.Define.HTTPFWFILEPATH;
                    httpRequest = (HttpWebRequest)WebRequest.Create(url);
                    httpRequest.Timeout = 20000;
                    httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                    if (httpResponse == null)
                    {
                        checkfail = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPFWUpdate = true;
                        checkfail = false;
                    }
                    checkweb = true;
                    try
                    {
                        // Closes whatever stream is current first. Closing a stream that
                        // DownLoadFile already closed is allowed for FileStream.
                        fs.Close();
                        fs = null;
                        fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                    }
                    catch (SystemException)
                    {
                        // If FW.zip cannot be created, the check counts as failed, so the tick
                        // ends the dialog with false instead of writing.
                        checkfail = true;
                    }
                }
                catch (SystemException)
                {
                    checkweb = true;
                    checkfail = true;
                    MainPage.Define.DownloadFail = true;
                }
            }
        }
        /// <summary>
        /// Performs one download step per tick: it reads at most 1,024,000 bytes of the response
        /// body, appends them to fs and updates the bar and percentage label. It returns 1 only
        /// when the file is complete. It returns 0 while in progress and on failure, and failures
        /// additionally bring the window forward and set DialogResult false.
        /// </summary>
        private float DownLoadFile()
        {
            if (httpResponse != null)
            {
                Stream responseStream = httpResponse.GetResponseStream();
                // A read that waits more than 3 seconds throws and is handled as a failure.
                responseStream.ReadTimeout = 3000;
                // The buffer size caps the data handled in one tick, and Read may return less.
                byte[] bArr = new byte[1024000];
                int reallyReadByte = 0;
                if (responseStream.CanRead)
                {
                    try
                    {
                        // Read returns 0 only when the body has ended.
                        reallyReadByte = responseStream.Read(bArr, 0, bArr.Length);
                    }
                    catch (SystemException)
                    {
                        // Brings the window forward so that IsActive can be true. DialogResult is
                        // set only while the window is active; otherwise just DownloadFail is
                        // recorded.
                        MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                        MainPage.Define.DownloadFail = true;
                        if (this.IsActive)
                        {
                            this.DialogResult = false;
                        }
                        return 0;
                    }
                    Filesize += reallyReadByte;

                    float FilesizePER;

                    try
                    {
                        // Fraction done, or 0 when the server sent no length (ContentLength is
                        // then -1). For example, 768,000 of 1,024,000 bytes gives 0.75, a bar
                        // width of 184.5 of 246 and a label of 75 percent with two decimals.
                        FilesizePER = httpResponse.ContentLength > 0 ? (float)Filesize / (float)httpResponse.ContentLength : 0;

                        this.MessageL_Copy2.Width = FilesizePER * 246;
                        this.MessageL_Copy.Content = string.Format("{0:P}", FilesizePER);
                        if (reallyReadByte > 0)
                        {
                            fs.Write(bArr, 0, reallyReadByte);
                        }
                        // Complete when the count equals the announced length, or, with no length
                        // announced, when the stream ends.
                        if (Filesize == httpResponse.ContentLength || (reallyReadByte == 0 && httpResponse.ContentLength < 0))
                        {
                            fs.Close();
                            // On success the file and the response are both closed, so the next
                            // stage works with a fresh request and stream.
                            httpResponse.Close();
                            return 1;
                        }
                        // The stream ended before the announced length, so the stage fails and
                        // DownloadFail is set.
                        if (reallyReadByte == 0)
                        {
                            fs.Close();
                            MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                            MainPage.Define.DownloadFail = true;
                            if (this.IsActive)
                            {
                                this.DialogResult = false;
                            }
                            return 0;
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        
                        // Occurs when fs or the response was already closed, for example by
                        // Window_Closing. DownloadFail is not set on this path.
                        fs.Close();
                        MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                        if (this.IsActive)
                        {
                            this.DialogResult = false;
                        }
                        return 0;
                    }
                }
                else
                {
                    // The stream cannot be read, so the stage fails without reading.
                    fs.Close();
                    MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                    if (this.IsActive)
                    {
                        this.DialogResult = false;
                    }
                    return 0;
                }
            }
            // No stored response means nothing to read, so no result is set.
            return 0;
        }

        /// <summary>
        /// Drives the stages through the MainPage.Define flags, with the driver first, then AP,
        /// then FW. Finishing or skipping a stage clears its flag and starts the next check thread,
        /// and when every flag is clear the dialog returns true.
        /// </summary>
        private void StartListDevice_Tick(object sender, EventArgs e)
        {

            // While the worker thread is still running, the tick does nothing and checks again 200
            // ms later.
            if (weblink.ThreadState == System.Threading.ThreadState.Stopped)
            {
                if (MainPage.Define.HTTPDriverUpdate)
                {
                   
                    // checkweb false after the thread stopped means no request was attempted, so
                    // the else branch skips the stage.
                    if (checkweb)
                    {
                        if (checkfail)
                        {
                            // If the window is not active, nothing changes and the next tick
                            // repeats this branch until it is.
                            MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                            if (this.IsActive)
                            {
                                this.DialogResult = false;
                            }
                            return;
                        }
                        // For example 1/2 while the first of two enabled files downloads.
                        this.MessageL_Copy3.Content = downloadcount + "/" + num;
                        // One chunk per tick. The stage advances only on a return of 1.
                        if (DownLoadFile() == 1)
                        {
                            MainPage.Define.HTTPDriverUpdate = false;
                            downloadcount++;
                        }
                        // Also reached right after completion above, so the next stage starts in
                        // the same tick.
                        if (!MainPage.Define.HTTPDriverUpdate)
                        {
                            Filesize = 0;
                            if (MainPage.Define.HTTPAPUpdate)
                            {
                                try
                                {
                                    // AP.zip is opened before CheckAP starts, and an open error is
                                    // ignored.
                                    fs = new FileStream(MainPage.Define.APFILEPATH + "AP.zip", FileMode.Create, FileAccess.Write);
                                }
                                catch (SystemException)
                                {

                                }
                                weblink = null;
                                if (weblink == null)
                                {
                                    weblink = new System.Threading.Thread(CheckAP);
                                    weblink.Start();
                                }
                            }
                            else if(MainPage.Define.HTTPFWUpdate)
                            {
                                // With no AP stage, the FW check starts right away. CheckFW opens
                                // FW.zip itself, which is why no stream is opened here.
                                weblink = null;
                                if (weblink == null)
                                {
                                    weblink = new System.Threading.Thread(CheckFW);
                                    weblink.Start();
                                }
                            }
                        }
                    }
                    else
                    {
                        // Driver request was not attempted, so the stage is skipped and the AP
                        // target prepared.
                        MainPage.Define.HTTPDriverUpdate = false;
                        try
                        {
                            // Closes the Driver.zip stream from Window_Loaded before AP.zip
                            // replaces it.
                            fs.Close();
                            fs = null;
                            fs = new FileStream(MainPage.Define.APFILEPATH + "AP.zip", FileMode.Create, FileAccess.Write);
                        }
                        catch (SystemException)
                        {

                        }
                        Filesize = 0;
                        if (MainPage.Define.HTTPAPUpdate)
                        {
                            weblink = null;
                            if (weblink == null)
                            {
                                weblink = new System.Threading.Thread(CheckAP);
                                weblink.Start();
                            }
                        }
                        else if (MainPage.Define.HTTPFWUpdate)
                        {
                            weblink = null;
                            if (weblink == null)
                            {
                                weblink = new System.Threading.Thread(CheckFW);
                                weblink.Start();
                            }
                        }
                    }
                }
                else if (MainPage.Define.HTTPAPUpdate)
                {
                    // AP stage, reached once the driver flag is clear.
                    if (checkweb)
                    {
                        if (checkfail)
                        {
                            MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                            if (this.IsActive)
                            {
                                this.DialogResult = false;
                            }
                            return;
                        }
                        this.MessageL_Copy3.Content = downloadcount + "/" + num;
                        // On completion the FW.zip target is created and CheckFW started in this
                        // same tick.
                        if (DownLoadFile() == 1)
                        {
                            MainPage.Define.HTTPAPUpdate = false;
                            downloadcount++;
                            try
                            {
                                
                                // DownLoadFile already closed the AP.zip stream, so the reference
                                // is just dropped. CheckFW later closes and recreates FW.zip
                                // before any write.
                                fs = null;
                                fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                            }
                            catch (SystemException)
                            {

                            }
                        }
                        // CheckFW returns at once when HTTPFWUpdate is false, and a later tick
                        // then reaches the final branch.
                        if (!MainPage.Define.HTTPAPUpdate)
                        {
                            weblink = null;
                            Filesize = 0;
                            if (weblink == null)
                            {
                                weblink = new System.Threading.Thread(CheckFW);
                                weblink.Start();
                            }
                        }
                    }
                    else
                    {
                        // AP request was not attempted, so the stage is skipped and the FW check
                        // started.
                        MainPage.Define.HTTPAPUpdate = false;
                        try
                        {
                            fs.Close();
                            fs = null;
                            fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                        }
                        catch (SystemException)
                        {

                        }
                        Filesize = 0;
                        weblink = null;
                        if (weblink == null)
                        {
                            weblink = new System.Threading.Thread(CheckFW);
                            weblink.Start();
                        }
                    }
                }
                else if (MainPage.Define.HTTPFWUpdate)
                {
                    // FW stage, the last one. After it no new thread is started.
                    if (checkweb)
                    {
                        if (checkfail)
                        {
                            MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                            if (this.IsActive)
                            {
                                this.DialogResult = false;
                            }
                            return;
                        }
                        this.MessageL_Copy3.Content = downloadcount + "/" + num;
                        // Clearing the flag on completion lets the next tick reach the final
                        // branch.
                        if (DownLoadFile() == 1)
                        {
                            MainPage.Define.HTTPFWUpdate = false;
                            downloadcount++;
                        }
                    }
                    else
                    {
                        // FW request was not attempted, so the flag is cleared and the next tick
                        // ends the dialog.
                        MainPage.Define.HTTPFWUpdate = false;
                    }
                }
                else
                {
                    // No update flag is left, so every enabled stage finished or was skipped. The
                    // dialog closes as successful, retried on later ticks until the window is
                    // active.
                    MainPage.NativeMethods.SetForegroundWindow(new System.Windows.Interop.WindowInteropHelper(this).Handle);
                    if (this.IsActive)
                    {
                        this.DialogResult = true;
                    }
                }
            }
        }

        /// <summary>
        /// The timer is stopped first so that no tick writes after fs is closed.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StartListDevice.Stop();
            if (fs != null)
            {
                fs.Close();
            }
        }

        /// <summary>
        /// Prepares the window, counts the enabled stages, opens the target file of the first
        /// enabled stage, starts its check thread and then the polling timer.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            downUI = new System.Threading.Thread(ProgressUpdate);
            // 200 ms per tick, so a stage advances at most one buffer every 200 ms.
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 200);
            StartListDevice.Tick += new EventHandler(StartListDevice_Tick);

            m = MainPage.ScaleForm.Scale();
            IntPtr handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Gives the window the Win32 tool-window extended style. SetWindowLong replaces the
            // extended style value instead of adding this bit to it.
            MainPage.NativeMethods.SetWindowLong(handle, MainPage.NativeMethods.GWL_EXSTYLE, MainPage.NativeMethods.WS_EX_TOOLWINDOW);
            MainPage.Functions.SetControl(Main.Children);
            this.TitleName.Content = MainPage.Language.Text091;
            this.MessageL.Text = MainPage.Language.Text105;
            // Cleared so that a failure from an earlier run is not reported by this one.
            MainPage.Define.DownloadFail = false;
            // num counts the enabled stages, for example 3 when all three flags are set.
            if (MainPage.Define.HTTPDriverUpdate)
            {
                num++;
            }
            if (MainPage.Define.HTTPAPUpdate)
            {
                num++;
            }
            if (MainPage.Define.HTTPFWUpdate)
            {
                num++;
            }
            if (MainPage.Define.HTTPDriverUpdate)
            {
                try
                {
                    // FileMode.Create truncates an existing file. If it cannot be opened, the
                    // dialog ends at once with false.
                    fs = new FileStream(MainPage.Define.APFILEPATH + "Driver.zip", FileMode.Create, FileAccess.Write);
                    downloadcount++;
                }
                catch (SystemException)
                {
                    this.DialogResult = false;
                    return;
                }
                // weblink is null on first load, so one check thread is started.
                if (weblink == null)
                {
                    weblink = new System.Threading.Thread(CheckDriver);
                    weblink.Start();
                }
                // The timer starts after the thread, and its first tick waits until the thread has
                // stopped.
                StartListDevice.Start();
            }
            else if (MainPage.Define.HTTPAPUpdate)
            {
                // The driver is not enabled, so the run starts with the AP stage and the same
                // steps.
                try
                {
                    fs = new FileStream(MainPage.Define.APFILEPATH + "AP.zip", FileMode.Create, FileAccess.Write);
                    downloadcount++;
                }
                catch (SystemException)
                {
                    this.DialogResult = false;
                    return;
                }
                if (weblink == null)
                {
                    weblink = new System.Threading.Thread(CheckAP);
                    weblink.Start();
                }
                StartListDevice.Start();
            }
            else if (MainPage.Define.HTTPFWUpdate)
            {
                // Only FW is enabled, so the run starts with the FW stage. CheckFW closes this
                // stream and recreates FW.zip before the body is read.
                try
                {
                    fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                    downloadcount++;
                }
                catch (SystemException)
                {
                    this.DialogResult = false;
                    return;
                }
                if (weblink == null)
                {
                    weblink = new System.Threading.Thread(CheckFW);
                    weblink.Start();
                }
                StartListDevice.Start();
            }
            else
            {
                // No update flag is set, so the window closes without starting a thread or the
                // timer.
                this.Close();
            }
        }




        


    }






}
