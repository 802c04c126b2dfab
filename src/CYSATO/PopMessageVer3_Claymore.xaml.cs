/*
 * Runs a modal window that downloads a file over HTTP into FW.zip or AP.zip under
 * MainPage.Define.APFILEPATH and shows its progress. Window_Loaded opens the output file, starts a
 * worker thread that checks the remote file (CheckFW or CheckAP) and starts a 200 ms
 * DispatcherTimer. Each tick does nothing until that worker thread has Stopped. It then reads the
 * checkweb and checkfail flags the worker set, pulls one chunk through DownLoadFile, and either
 * starts the next worker thread or ends the dialog by setting DialogResult. Worker threads and the
 * UI thread share httpResponse, checkweb, checkfail and the MainPage.Define flags, while fs and
 * Filesize are used on the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;
using System.Net;
using System.IO;

namespace CYSATO
{
    /// <summary>
    /// Interaction logic for PopMessageVer3_Claymore.xaml
    /// </summary>
    public partial class PopMessageVer3_Claymore : Window
    {
        private delegate void ThreadSaveDialog(Label ctl);

        /// <summary>
        /// Polling timer whose Tick drives the whole download one chunk at a time on the UI thread.
        /// </summary>
        private DispatcherTimer StartListDevice = new DispatcherTimer();
        /// <summary>
        /// num is the total shown after the slash in the counter label and is incremented only when
        /// an FW update is requested. downloadcount is the number before the slash; it is raised
        /// when a file is opened in Window_Loaded and when a download completes.
        /// </summary>
        private int num = 0, downloadcount = 0;
        /// <summary>
        /// Output file for the current download. It is opened in Window_Loaded or reopened in the
        /// tick, and closed on completion, failure or window closing.
        /// </summary>
        private FileStream fs;
        /// <summary>
        /// weblink runs the current remote check, and the tick waits for its ThreadState to be
        /// Stopped before reading the flags it set.
        /// </summary>
        private Thread weblink, downUI;
        private Matrix m;
        private HttpWebRequest httpRequest;
        /// <summary>
        /// Response kept open by CheckAP or CheckDriver and read by DownLoadFile; while it is null,
        /// DownLoadFile returns 0 and the download does not advance.
        /// </summary>
        private HttpWebResponse httpResponse;
        /// <summary>
        /// Set by the worker threads: checkweb means the check has finished, and checkfail means no
        /// response was obtained.
        /// </summary>
        private bool checkweb, checkfail;
        private System.Windows.Media.SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(141, 141, 141));
        private System.Windows.Media.SolidColorBrush Color2 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(198, 198, 198));
        private System.Windows.Media.SolidColorBrush Color3 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        private System.Windows.Media.SolidColorBrush Color4 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 18, 13));
        private System.Windows.Media.SolidColorBrush Color5 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        private System.Windows.Media.SolidColorBrush Color6 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        private System.Windows.Media.SolidColorBrush Color7 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 210, 210));
        private System.Windows.Media.SolidColorBrush Color8 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 57, 57));
        private System.Windows.Media.SolidColorBrush Color9 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(184, 48, 39));
        private System.Windows.Media.SolidColorBrush Color10 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(223, 51, 39));
        private System.Windows.Media.SolidColorBrush Color11 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(142, 19, 11));
        private System.Windows.Media.SolidColorBrush Color12 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(64, 11, 7));

        /// <summary>
        /// Bytes received so far for the current file. It is reset to 0 before each new check and
        /// compared with ContentLength to detect completion.
        /// </summary>
        private long Filesize;

        public PopMessageVer3_Claymore()
        {
            InitializeComponent();
        }

        private void SaveDialog(Label ctl)
        {
            PopMessageVer3_Claymore.ThreadSaveDialog Dil = new PopMessageVer3_Claymore.ThreadSaveDialog(this.SaveDialog);
            // Long integer arithmetic, so Filesize / 100 truncates: a Filesize of 250 gives 2
            // before the multiplications.
            ctl.Width = (Filesize / 100) * 1024000 * 246;
        }

        void ProgressUpdate()
        {

        }

        /// <summary>
        /// Runs on a worker thread when a driver update is requested. It sends a GET with a 20 s
        /// timeout, records the outcome in checkfail and always sets checkweb so the tick knows the
        /// check is done. The response stays open in httpResponse for DownLoadFile.
        /// </summary>
        private void CheckDriver()
        {
            if (MainPage.Define.HTTPDriverUpdate)
            {
                try
                {
                    string url1 = "http://liveupdate01.example/" + MainPage.Define.HTTPDriverFILEPATH;
                    httpRequest = (HttpWebRequest)WebRequest.Create(url1);
                    httpRequest.Timeout = 20000;
                    httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                    if (httpResponse != null)
                    {
                        MainPage.Define.HTTPDriverUpdate = true;
                        checkfail = false;
                    }
                    else
                    {
                        checkfail = true;
                    }
                    checkweb = true;
                }
                catch (SystemException e)
                {
                    // Timeouts and network errors from GetResponse (WebException derives from
                    // SystemException) end up here and count as a finished but failed check.
                    checkweb = true;
                    checkfail = true;
                }

            }
        }

        /// <summary>
        /// Same check as CheckDriver, but for the AP path; a failure here also sets the shared
        /// DownloadFail flag.
        /// </summary>
        private void CheckAP()
        {
            if (MainPage.Define.HTTPAPUpdate)
            {
                try
                {
                    string url2 = "http://liveupdate01.example/" + MainPage.Define.HTTPAPFILEPATH;
                    httpRequest = (HttpWebRequest)WebRequest.Create(url2);
                    httpRequest.Timeout = 20000;
                    httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                    if (httpResponse != null)
                    {
                        MainPage.Define.HTTPAPUpdate = true;
                        checkfail = false;
                    }
                    else
                    {
                        checkfail = true;
                    }
                    checkweb = true;
                }
                catch (SystemException e)
                {
                    checkweb = true;
                    checkfail = true;
                    MainPage.Define.DownloadFail = true;
                }

            }
        }
        /// <summary>
        /// Sends no request and only marks the check as done, so the tick carries on with whatever
        /// httpResponse currently holds.
        /// </summary>
        private void CheckFW()
        {
            checkweb = true;
        }

        /// <summary>
        /// Called once per tick. It reads at most one 1,024,000-byte chunk, appends it to fs and
        /// updates the progress bar and percent label. It returns 1 when the file is complete and 0
        /// otherwise. On failure it also sets DialogResult to false, which closes the dialog; a
        /// null httpResponse returns 0 with no other effect.
        /// </summary>
        private float DownLoadFile()
        {
            if (httpResponse != null)
            {
                Stream stream = httpResponse.GetResponseStream();
                // Limits each blocking read on the UI thread to 3 s, so a stalled connection fails
                // the download instead of hanging the window.
                stream.ReadTimeout = 3000;
                
                byte[] buf = new byte[1024000];
                int length = 0;
                if(stream.CanRead)
                {
                    try
                    {
                        // Read may return fewer bytes than requested, and only the first length
                        // bytes of buf are valid.
                        length = stream.Read(buf, 0, buf.Length);
                    }
                    catch (SystemException e)
                    {
                        httpResponse.Close();
                        MainPage.Define.DownloadFail = true;
                        DialogResult = false;
                        return 0;
                    }
                    Filesize += length;
                    float downloadoffset;
                    try
                    {
                        // Example: a ContentLength of 2,048,000 with a Filesize of 1,024,000 gives
                        // 0.5, a bar width of 123 and a label of 50% with two decimals. An unknown
                        // length (-1) gives 0.
                        downloadoffset = httpResponse.ContentLength > 0 ? ((float)Filesize / (float)httpResponse.ContentLength) : 0;
                        MessageL_Copy2.Width = (downloadoffset * 246);

                        MessageL_Copy.Content = string.Format("{0:P}", downloadoffset);

                        //  下載中
                        if (length > 0)
                        {
                            fs.Write(buf, 0, length);


                        }

                        // The file is complete when the byte count matches ContentLength, or when
                        // the stream ends and the server sent no length.
                        if (Filesize == httpResponse.ContentLength || (length == 0 && httpResponse.ContentLength < 0))
                        {
                            fs.Close();
                            httpResponse.Close();
                            return 1f;
                        }
                        // The stream ended before ContentLength bytes arrived, so the download
                        // counts as failed.
                        if (length == 0)
                        {
                            fs.Close();
                            httpResponse.Close();
                            MainPage.Define.DownloadFail = true;
                            DialogResult = false;
                            return 0;
                        }
                    }
                    catch (ObjectDisposedException e)
                    {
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
            return 0;
        }

        /// <summary>
        /// Advances the download every 200 ms, but only after the current worker thread has
        /// Stopped, so the flags it set are final before they are read. The first branch handles a
        /// requested FW update and the next one an AP-only update. With neither flag set, the
        /// dialog closes with success.
        /// </summary>
        private void StartListDevice_Tick(object sender, EventArgs e)
        {

            if (weblink.ThreadState == System.Threading.ThreadState.Stopped)
            {

                if (MainPage.Define.HTTPFWUpdate)
                {
                    #region fw update
                    if (checkweb)
                    {
                        // A failed check ends the dialog with DownloadFail set.
                        if (checkfail)
                        {
                            MainPage.Define.DownloadFail = true;
                            DialogResult = false;
                            return;
                        }
                        MessageL_Copy3.Content = downloadcount + "/" + num;
                        // A completed file clears HTTPDriverUpdate, which is what allows the block
                        // below to move on to the next check.
                        if (DownLoadFile() == 1)
                        {
                            MainPage.Define.HTTPDriverUpdate = false;
                            downloadcount++;
                        }
                        // Each path below starts a new check thread and returns at once, so later
                        // ticks wait for that thread to stop.
                        if (!MainPage.Define.HTTPDriverUpdate)
                        {
                            Filesize = 0;
                            if (MainPage.Define.HTTPAPUpdate)
                            {
                                weblink = null;
                                if (weblink == null)
                                {
                                    weblink = new Thread(this.CheckAP);
                                    weblink.Start();
                                    return;
                                }
                            }
                            else if (MainPage.Define.HTTPFWUpdate)
                            {
                                weblink = null;
                                if (weblink == null)
                                {
                                    weblink = new Thread(this.CheckFW);
                                    weblink.Start();
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        // The check has not finished yet: close the current file, reopen it as
                        // AP.zip while ignoring any failure, and then start the AP or FW check.
                        MainPage.Define.HTTPDriverUpdate = false;
                        try
                        {
                            fs.Close();
                            fs = null;
                            fs = new FileStream(MainPage.Define.APFILEPATH + @"AP.zip", FileMode.Create, FileAccess.Write);
                        }
                        catch (SystemException) { }
                        Filesize = 0;
                        if (MainPage.Define.HTTPAPUpdate)
                        {
                            weblink = null;
                            if (weblink == null)
                            {
                                weblink = new Thread(this.CheckAP);
                                weblink.Start();
                                return;
                            }
                        }
                        else if (MainPage.Define.HTTPFWUpdate)
                        {
                            weblink = null;
                            if (weblink == null)
                            {
                                weblink = new Thread(this.CheckFW);
                                weblink.Start();
                                return;
                            }
                        }
                    }
                    #endregion
                }
                else if (MainPage.Define.HTTPAPUpdate)
                {
                    #region ap update
                    if (checkweb)
                    {
                        if (checkfail)
                        {
                            DialogResult = false;
                            return;
                        }
                        MessageL_Copy3.Content = downloadcount + "/" + num;
                        // On completion the timer is stopped before DialogResult is set.
                        // Exceptions from closing the file or from setting DialogResult are
                        // swallowed.
                        if (DownLoadFile() == 1)
                        {
                            downloadcount++;
                            try
                            {
                                fs.Close();
                                StartListDevice.Stop();
                                DialogResult = true;
                            }
                            catch (SystemException) { }
                            
                        }
                    }
                    #endregion
                }
                else if (MainPage.Define.HTTPFWUpdate)
                {
                    #region fw update
                    if (checkweb)
                    {
                        if (checkfail)
                        {
                            DialogResult = false;
                        }
                        MessageL_Copy3.Content = downloadcount + "/" + num;
                        if (DownLoadFile() == 1)
                        {
                            MainPage.Define.HTTPFWUpdate = false;
                            downloadcount++;
                            return;
                        }
                    }
                    else
                    {
                        MainPage.Define.HTTPFWUpdate = false;
                        return;
                    }
                    #endregion
                }
                else
                {
                    // No update was requested, so the dialog closes with success.
                    DialogResult = true;
                }
            }
        }

        void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Setting DialogResult closes the window, so this runs on every exit path; stopping
            // the timer here keeps any later tick from using the closed file or window.
            StartListDevice.Stop();
            if (fs != null)
            {
                fs.Close();
            }
        }
        //---------------------------------------
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            CYSATO.Lan.Language.LanguageSelect(1033, false);
            CYSATO.Lan.Language.PathText();
            CYSATO.Lan.Language.LanguageSelect(0, true);
            CYSATO.Lan.Language.SetText(Main.Children);
            CYSATO.Lan.Language.PathText();

            downUI = new Thread(this.ProgressUpdate);
            // 200 ms between ticks with at most one 1,024,000-byte chunk per tick caps the
            // transfer at 5,120,000 bytes per second.
            StartListDevice.Interval = new System.TimeSpan(0, 0, 0, 0, 200);
            StartListDevice.Tick += new System.EventHandler(this.StartListDevice_Tick);

            // Cleared before any check so that a failure from an earlier run is not reported
            // again.
            MainPage.Define.DownloadFail = false;
            // If neither FW nor AP update is requested, no file, thread or timer is started here.
            if (MainPage.Define.HTTPFWUpdate)
            {
                num++;
            }
            if (MainPage.Define.HTTPFWUpdate)
            {
                try
                {
                    // FileMode.Create truncates an existing FW.zip. If the file cannot be opened,
                    // the dialog fails at once without starting the timer.
                    fs = new FileStream(MainPage.Define.APFILEPATH + @"FW.zip", FileMode.Create, FileAccess.Write);
                    downloadcount++;
                }
                catch (SystemException)
                {
                    DialogResult = false;
                    return;
                }
                if (weblink == null)
                {
                    weblink = new Thread(this.CheckFW);
                    weblink.Start();
                }
                StartListDevice.Start();
            }
            else if (MainPage.Define.HTTPAPUpdate)
            {
                try
                {
                    // AP-only path: the same sequence as above, using AP.zip and CheckAP.
                    fs = new FileStream(MainPage.Define.APFILEPATH + @"AP.zip", FileMode.Create, FileAccess.Write);
                    downloadcount++;
                }
                catch (SystemException)
                {
                    DialogResult = false;
                    return;
                }
                if (weblink == null)
                {
                    weblink = new Thread(this.CheckAP);
                    weblink.Start();
                }
                StartListDevice.Start();

            }
        }
    }
}
