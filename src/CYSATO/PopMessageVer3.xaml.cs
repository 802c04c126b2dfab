/*
 * Shows a progress dialog that downloads an update archive over HTTP into Driver.zip under
 * MainPage.Define.APFILEPATH. Window_Loaded counts the enabled update flags, opens the target file
 * and starts CheckDriver on a worker thread, which stores the HTTP response and its outcome in the
 * checkweb and checkfail fields. A 200 ms DispatcherTimer then polls on the UI thread. Once the
 * worker has stopped, each tick reads one chunk through DownLoadFile, updates the progress labels
 * and writes the chunk to the open file. Stages are chained through the MainPage.Define update
 * flags, and the result is reported through DialogResult and MainPage.Define.DownloadFail.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;

namespace CYSATO
{
    /// <summary>
    /// PopMessageVer3.xaml 的互動邏輯
    /// </summary>
    public partial class PopMessageVer3 : Window
    {
        /// <summary>
        /// num is how many update flags were set when the window loaded. downloadcount is the
        /// 1-based number of the current stage, and the two are shown together as
        /// downloadcount/num, for example 1/2.
        /// </summary>
        int num,downloadcount;
        /// <summary>
        /// Target file of the current stage. It is opened with FileMode.Create, written by
        /// DownLoadFile and closed on completion, on failure or when the window closes.
        /// </summary>
        FileStream fs;
        /// <summary>
        /// weblink runs the current check method. The timer does nothing until its ThreadState is
        /// Stopped, so httpResponse, checkweb and checkfail are never read while the worker is
        /// still setting them.
        /// </summary>
        Thread weblink, downUI;
        /// <summary>
        /// Ticks on the UI thread every 200 ms (the interval is set in Window_Loaded), so
        /// DownLoadFile can set label properties directly.
        /// </summary>
        DispatcherTimer StartListDevice = new DispatcherTimer();
        private Matrix m;
        /// <summary>
        /// Created by the worker thread and later read by DownLoadFile on the UI thread. The
        /// response stays open across ticks so the body can be read chunk by chunk.
        /// </summary>
        private HttpWebRequest httpRequest;
        private HttpWebResponse httpResponse;
        /// <summary>
        /// checkweb becomes true once a check has attempted a request. checkfail says whether that
        /// attempt threw or gave no response. Both start false.
        /// </summary>
        bool checkweb,checkfail;
        /// <summary>
        /// Bytes of the current stage received so far. It is compared with ContentLength to detect
        /// the end and is reset to 0 before the next file.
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
        delegate void ThreadSaveDialog(Label ctl);
        private void SaveDialog(Label ctl)
        {
            ctl.Width = Filesize / 100 * 1024000 * 246;
        }
        private void ProgressUpdate()
        {
        }
        /// <summary>
        /// Runs on the weblink thread. It requests the path in MainPage.Define.HTTPDriverFILEPATH
        /// and only records the outcome in fields, leaving every UI change to the timer tick.
        /// </summary>
        private void CheckDriver()
        {
            if (MainPage.Define.HTTPDriverUpdate == true)
            {
                try
                {
                    string url = "http://liveupdate.example/" + MainPage.Define.HTTPDriverFILEPATH;
                    httpRequest = WebRequest.Create(url) as HttpWebRequest;

                    // The timeout is in milliseconds, so GetResponse throws after 20 seconds and
                    // the catch below treats that as a failed check.
                    httpRequest.Timeout = 20000;
                    // Only the headers are awaited here. The body is pulled later by DownLoadFile
                    // from this stored response.
                    httpResponse = httpRequest.GetResponse() as HttpWebResponse;

                    if (httpResponse == null)
                    {
                        checkfail = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPDriverUpdate = true;
                        checkfail = false;
                    }
                    // Set after checkfail, so once the thread has stopped the tick sees both
                    // values.
                    checkweb = true;
                }
                catch (SystemException)
                {
                    // An HTTP error status or a network error makes GetResponse throw
                    // WebException, a SystemException, which ends here. The tick then sets
                    // DownloadFail and closes the dialog with false.
                    checkweb = true;
                    checkfail = true;
                }
            }
        }
        private void CheckAP()
        {
        }
        private void CheckFW()
        {
        }

        /// <summary>
        /// Performs one download step per call: it reads at most 1,024,000 bytes from the response
        /// body, appends them to fs and updates the bar width and percentage label. It returns 1
        /// when the file is complete and 0 both while still in progress and on failure. Failure is
        /// told apart by the DialogResult = false it sets.
        /// </summary>
        private float DownLoadFile()
        {
            if (httpResponse != null)
            {
                Stream ws = httpResponse.GetResponseStream();
                // A read that waits more than 3 seconds throws and is handled below as a failed
                // download.
                ws.ReadTimeout = 3000;

                byte[] nbytes = new byte[1024000];
                int nReadSize = 0;
                if (ws.CanRead == true)
                {
                    try 
                    {
                        // Read may return fewer bytes than the buffer holds. It returns 0 only
                        // when the body has ended.
                        nReadSize = ws.Read(nbytes, 0, nbytes.Length);
                    }
                    catch (SystemException ex)
                    {
                        httpResponse.Close();
                        MainPage.Define.DownloadFail = true;
                        DialogResult = false;
                        return 0;
                    }
                    Filesize += nReadSize;
                    try
                    {
                        // Fraction done, or 0 when no length was sent (ContentLength is then -1).
                        // For example, 512,000 of 2,048,000 bytes gives 0.25, a bar width of 61.5
                        // and a label showing 25 percent with two decimals.
                        float progress = httpResponse.ContentLength > 0 ? (float)Filesize / (float)httpResponse.ContentLength : 0;
                        MessageL_Copy2.Width = progress * 246;
                        MessageL_Copy.Content = string.Format("{0:P}", progress);
                        if (nReadSize > 0)
                        {
                            fs.Write(nbytes, 0, nReadSize);
                        }
                        // Complete when the count reaches the announced length, or, with no
                        // announced length, when the stream ends.
                        if (Filesize == httpResponse.ContentLength || (nReadSize == 0 && httpResponse.ContentLength < 0))
                        {
                            fs.Close();
                            return 1;
                        }
                        // The stream ended short of the announced length, so the partial file is
                        // closed and the download fails.
                        if (nReadSize == 0)
                        {
                            fs.Close();
                            httpResponse.Close();
                            MainPage.Define.DownloadFail = true;
                            DialogResult = false;
                            return 0;
                        }
                    }
                    catch (ObjectDisposedException ex)
                    {
                        // Occurs when fs or the response was already closed, for example by
                        // Window_Closing. It ends the dialog without setting DownloadFail.
                        fs.Close();
                        DialogResult = false;
                        return 0;
                    }
                }
                else
                {
                    fs.Close();
                    DialogResult = false;
                    return 0;
                }
            }
            // With no stored response nothing is read, and 0 is returned without setting a result.
            return 0;
        }

        /// <summary>
        /// Drives the stages in the order driver, AP, FW from the MainPage.Define flags. A stage's
        /// flag is cleared when it finishes or is skipped, which moves later ticks on to the next
        /// stage. When no flag is left, the dialog closes with DialogResult true.
        /// </summary>
        private void StartListDevice_Tick(object sender, EventArgs e)
        {
            // While the check thread is still running, ticks just wait.
            if (weblink.ThreadState == ThreadState.Stopped)
            {
                if (MainPage.Define.HTTPDriverUpdate == true)
                {
                    // checkweb still false after the thread stopped means no request was
                    // attempted, so the else branch skips this stage.
                    if (checkweb == true)
                    {
                        // The check failed, so the whole dialog ends as a failed download.
                        if (checkfail == true)
                        {
                            MainPage.Define.DownloadFail = true;
                            DialogResult = false;
                            return;
                        }
                        else
                        {
                            // Stage counter, for example 1/3 for the first of three enabled
                            // updates.
                            MessageL_Copy3.Content = downloadcount + "/" + num;
                            // Only one chunk per tick. Later ticks keep calling until 1 is
                            // returned.
                            if (DownLoadFile() == 1)
                            {
                                MainPage.Define.HTTPDriverUpdate = false;
                                downloadcount++;
                            }
                            // Also true right after the flag was cleared above, so the next stage
                            // is prepared in the same tick.
                            if (MainPage.Define.HTTPDriverUpdate == false)
                            {
                                // The byte count restarts for the next file before any of it is
                                // read.
                                Filesize = 0;
                                if (MainPage.Define.HTTPAPUpdate == true)
                                {
                                    try
                                    {
                                        fs = new FileStream(MainPage.Define.APFILEPATH + "AP.zip", FileMode.Create, FileAccess.Write);
                                    }
                                    catch (SystemException ex)
                                    { }
                                    weblink = null;
                                    if (weblink == null)
                                    {
                                        weblink = new Thread(CheckAP);
                                        weblink.Start();
                                    }
                                }
                                else if (MainPage.Define.HTTPFWUpdate == true)
                                {
                                    weblink = null;
                                    if (weblink == null)
                                    {
                                        weblink = new Thread(CheckFW);
                                        weblink.Start();
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        MainPage.Define.HTTPDriverUpdate = false;
                        try
                        {
                            // Closes the Driver.zip stream opened in Window_Loaded before AP.zip
                            // replaces it. Any I/O error is ignored.
                            fs.Close();
                            fs = null;
                            fs = new FileStream(MainPage.Define.APFILEPATH + "AP.zip", FileMode.Create, FileAccess.Write);
                        }
                        catch (SystemException ex)
                        { }
                        Filesize = 0;
                        if (MainPage.Define.HTTPAPUpdate == true)
                        {
                            weblink = null;
                            if (weblink == null)
                            {
                                weblink = new Thread(CheckAP);
                                weblink.Start();
                            }
                        }
                        else if (MainPage.Define.HTTPFWUpdate == true)
                        {
                            weblink = null;
                            if (weblink == null)
                            {
                                weblink = new Thread(CheckFW);
                                weblink.Start();
                            }
                        }
                    }
                }
                else
                {
                    if (MainPage.Define.HTTPAPUpdate == true)
                    {
                        if (checkweb == true)
                        {
                            if (checkfail == true)
                            {
                                DialogResult = false;
                                return;
                            }
                            MessageL_Copy3.Content = downloadcount + "/" + num;
                            // Same chunked read as the driver stage, now on the AP response.
                            if (DownLoadFile() == 1)
                            {
                                MainPage.Define.HTTPAPUpdate = false;
                                downloadcount++;
                                try
                                {
                                    fs = null;
                                    // DownLoadFile already closed the AP.zip stream on completion,
                                    // so the field is simply replaced by the FW.zip target.
                                    fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                                }
                                catch (SystemException ex)
                                { }
                            }
                            if (MainPage.Define.HTTPAPUpdate == false)
                            {
                                weblink = null;
                                Filesize = 0;
                                if (weblink == null)
                                {
                                    weblink = new Thread(CheckFW);
                                    weblink.Start();
                                }
                            }
                        }
                        else
                        {
                            // No AP request was attempted, so the stage is skipped and the FW
                            // target and check are prepared instead.
                            MainPage.Define.HTTPAPUpdate = false;
                            try
                            {
                                fs.Close();
                                fs = null;
                                fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                            }
                            catch (SystemException ex)
                            { }
                            Filesize = 0;
                            weblink = null;
                            if (weblink == null)
                            {
                                weblink = new Thread(CheckFW);
                                weblink.Start();
                            }
                        }
                    }
                    else if (MainPage.Define.HTTPFWUpdate == true)
                    {
                        if (checkweb == true)
                        {
                            if (checkfail == true)
                            {
                                DialogResult = false;
                                return;
                            }
                            MessageL_Copy3.Content = downloadcount + "/" + num;
                            // Completing FW clears its flag, so the next tick finds no flag set
                            // and ends the dialog with DialogResult true.
                            if (DownLoadFile() == 1)
                            {
                                MainPage.Define.HTTPFWUpdate = false;
                                downloadcount++;
                            }
                        }
                        else
                        {
                            // No FW request was attempted. Clearing the flag lets the next tick
                            // take the final branch.
                            MainPage.Define.HTTPFWUpdate = false;
                        }
                    }
                    else
                    {
                        //这里完成全部操作
                        DialogResult = true;
                    }
                }
            }
        }

        /// <summary>
        /// The timer is stopped first so that no later tick writes to fs after it is closed here.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StartListDevice.Stop();
            if (fs != null)
            {
                fs.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Lan.Language.LanguageSelect(1033,false);                                       
            Lan.Language.PathText();                                                       
            Lan.Language.LanguageSelect(0, true);                                          
            Lan.Language.SetText(Main.Children);                            

            Lan.Language.PathText(); 
            downUI = new Thread(ProgressUpdate);
            // 200 ms between ticks, and each tick reads at most one buffer.
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 200);
            StartListDevice.Tick += new System.EventHandler(StartListDevice_Tick);
            // Cleared so that a failure from an earlier run is not reported by this one.
            MainPage.Define.DownloadFail = false;
            // num counts the enabled stages, for example 2 when the driver and FW flags are set.
            if (MainPage.Define.HTTPDriverUpdate == true)
            {
                num++;
            }
            if (MainPage.Define.HTTPAPUpdate == true)
            {
                num++;
            }
            if (MainPage.Define.HTTPFWUpdate == true)
            {
                num++;
            }
            if (MainPage.Define.HTTPDriverUpdate == true)
            {
                try
                {
                    // FileMode.Create truncates an existing Driver.zip. If the file cannot be
                    // opened, the dialog ends at once with false.
                    fs = new FileStream(MainPage.Define.APFILEPATH + "Driver.zip", FileMode.Create, FileAccess.Write);
                    // The first stage is now stage 1 of num.
                    downloadcount++;
                }
                catch (SystemException ex)
                {
                    DialogResult = false;
                    return;
                }
                // weblink is null on first load, so one check thread is started here.
                if (weblink == null)
                {
                    weblink = new Thread(CheckDriver);
                    weblink.Start();
                }
                // The timer is started only inside this branch, that is, only when the driver flag
                // is set.
                StartListDevice.Start();
            }
        }
    }
}
