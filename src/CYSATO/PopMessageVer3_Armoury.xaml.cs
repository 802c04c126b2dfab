/*
 * Downloads the pending firmware and software archives into FW.zip and AP.zip under the configured
 * folder, shows progress, and closes with true when done or false on failure. Window_Loaded counts
 * the pending downloads from the shared MainPage.Define flags, opens the first output file and
 * starts a background thread. That thread sends the HTTP request and leaves the response in
 * httpResponse. A DispatcherTimer polls on the UI thread until the thread stops, then reads one
 * chunk per tick through DownLoadFile. Firmware goes first; when it ends, its flag is cleared and
 * the software request starts the same way.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;
using System.Drawing;
using System.Net;

using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

using Spatha;

namespace CYSATO
{
    public partial class PopMessageVer3_Armoury : Window
    {

        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(141, 141, 141));
        SolidColorBrush Color2 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(198, 198, 198));
        SolidColorBrush Color3 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(255, 255, 255));
        SolidColorBrush Color4 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(102, 18, 13));
        SolidColorBrush Color5 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));

        SolidColorBrush Color6 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(212, 48, 39));
        SolidColorBrush Color7 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(210, 210, 210));
        SolidColorBrush Color8 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(57, 57, 57));
        SolidColorBrush Color9 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(184, 48, 39));
        SolidColorBrush Color10 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(223, 51, 39));

        SolidColorBrush Color11 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(142, 19, 11));
        SolidColorBrush Color12 = new SolidColorBrush(System.Windows.Media.Color.FromRgb(64, 11, 7));

        System.Windows.Media.Matrix m;

        /// <summary>
        /// num is the total number of files and downloadcount the 1-based index of the current one,
        /// shown as downloadcount/num. With both flags set the label reads 1/2 during the firmware
        /// file and 2/2 during the software file.
        /// </summary>
        private int num;
        private int downloadcount;
        private FileStream fs;
        /// <summary>
        /// Runs CheckFW or CheckAP. The tick handler treats ThreadState.Stopped as the signal that
        /// httpResponse, checkweb and checkfail are ready.
        /// </summary>
        private Thread weblink;
        private Thread downUI;
        private System.Windows.Threading.DispatcherTimer StartListDevice = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// Written by the background check thread and read by DownLoadFile on the UI thread. The
        /// hand-off is safe only because the tick waits for weblink to stop before reading.
        /// </summary>
        private HttpWebRequest httpRequest = null;
        private HttpWebResponse httpResponse = null;

        /// <summary>
        /// checkweb becomes true once a check has run, and checkfail records whether it failed.
        /// Neither is reset between the firmware and software requests; each check overwrites both.
        /// </summary>
        private bool checkweb = false;
        private bool checkfail = false;
        /// <summary>
        /// Bytes received so far for the current file. It must return to 0 before the next
        /// download, or the percentage and completion test would count the previous file.
        /// </summary>
        private long Filesize = 0;
        delegate void ThreadSaveDialog(Label ctl);

        public PopMessageVer3_Armoury()
        {
            InitializeComponent();
        }

        private void SaveDialog(Label ctl)
        {
            ThreadSaveDialog cl = new ThreadSaveDialog(this.SaveDialog);

            // Uses long integer arithmetic with the division done first, so any Filesize below 100
            // yields width 0.
            ctl.Width = Filesize / 100 * (1024 * 1000) * 246;
        }
        private void ProgressUpdate()
        {
        }

        private void CheckAP()
        {

            if (MainPage.Define.HTTPAPUpdate == true)
            {
                try
                {
                    string url;

                    url = "http://liveupdate01.briveria.com/" + MainPage.Define.HTTPAPFILEPATH;
                    httpRequest = (HttpWebRequest)WebRequest.Create(url);
                    // The limit is 20000 ms. A timeout or an error status from GetResponse arrives
                    // as a WebException, which is a SystemException, and lands in the catch below
                    // with both flags set.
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
                catch (System.SystemException ex)
                {
                    checkweb = true;
                    checkfail = true;
                    // Records the failure in the shared MainPage.Define state, which Window_Loaded
                    // resets to false at the start.
                    MainPage.Define.DownloadFail = true;
                }
            }
        }

        private void CheckFW()
        {

            if (MainPage.Define.HTTPFWUpdate == true)
            {
                try
                {
                    string url;
                    url = "http://liveupdate01.briveria.com/" + MainPage.Define.HTTPFWFILEPATH;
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
                }
                catch (System.SystemException ex)
                {
                    checkweb = true;
                    checkfail = true;
                    MainPage.Define.DownloadFail = true;
                }
            }
        }

        /// <summary>
        /// Reads one chunk per call and returns 1.0 only when the file is complete. 0.0 means
        /// either still in progress or failed; the failure paths also set DialogResult to false,
        /// which closes the dialog.
        /// </summary>
        private float DownLoadFile()
        {
            if (httpResponse != null)
            {
                Stream st = httpResponse.GetResponseStream();
                // A read that stalls for 3 s throws and is handled below as a failed download.
                st.ReadTimeout = 3000;
                // 1 * 1024 * 1000 = 1,024,000 bytes per read. With one read per 200 ms tick,
                // throughput tops out near 5 × 1,024,000 = 5,120,000 bytes per second.
                byte[] arrBytes = new byte[1 * 1024 * 1000];

                int size = 0;

                if (st.CanRead)
                {
                    try
                    {
                        size = st.Read(arrBytes, 0, arrBytes.Length);
                    }
                    catch (System.SystemException ex)
                    {
                        httpResponse.Close();
                        MainPage.Define.DownloadFail = true;
                        this.DialogResult = false;
                        return 0.0f;
                    }


                    this.Filesize += size;
                    float percent;
                    try
                    {
                        // ContentLength is -1 when the server sends no length, so the bar stays at
                        // 0. For example, 1,024,000 of 2,048,000 bytes gives 0.5, a bar 123 wide
                        // out of 246, and a label of 50.00 percent.
                        percent = httpResponse.ContentLength > 0 ? ((float)Filesize / (float)httpResponse.ContentLength) : 0;
                        MessageL_Copy2.Width = percent * 246;
                        MessageL_Copy.Content = string.Format("{0:P}", percent);


                        if (size > 0)
                        {
                            fs.Write(arrBytes, 0, size);
                        }

                        // The file is complete when every announced byte has arrived, or, if the
                        // length is unknown, when a read returns 0 bytes at end of stream.
                        if (Filesize == httpResponse.ContentLength || (size == 0 && httpResponse.ContentLength < 0))
                        {
                            fs.Close();
                            httpResponse.Close();
                            return 1.0f;
                        }
                        // A 0-byte read before ContentLength is reached means the stream ended
                        // early, so the partial file counts as a failed download.
                        if (size == 0)
                        {
                            fs.Close();
                            httpResponse.Close();
                            MainPage.Define.DownloadFail = true;
                            this.DialogResult = false;
                            return 0.0f;
                        }
                    }
                    catch (System.ObjectDisposedException ex)
                    {
                        fs.Close();
                        this.DialogResult = false;
                        return 0.0f;
                    }
                }
                else
                {
                    fs.Close();
                    this.DialogResult = false;
                    return 0.0f;
                }
            }
            return 0.0f;
        }
        private void StartListDevice_Tick(object sender, EventArgs e)
        {
            // Nothing happens until the check thread has finished, so the flags and httpResponse
            // it set are complete before any read.
            if (weblink.ThreadState == System.Threading.ThreadState.Stopped)
            {
                // Software branch, reached when only the software download remains, either from
                // the start or after the firmware branch cleared its flag.
                if (MainPage.Define.HTTPAPUpdate == true && MainPage.Define.HTTPFWUpdate == false)
                {
                    if (checkweb == true)
                    {
                        if (checkfail == true)
                        {
                            this.DialogResult = false;
                            return;
                        }
                        MessageL_Copy3.Content = downloadcount + "/" + num;
                        if (DownLoadFile() == 1.0f)
                        {
                            downloadcount++;
                            try
                            {
                                fs.Close();
                                StartListDevice.Stop();
                                this.DialogResult = true;
                            }
                            catch (System.SystemException ex)
                            {

                            }
                        }
                    }

                }
                else if (MainPage.Define.HTTPFWUpdate == true)
                {
                    if (checkweb == true)
                    {
                        if (checkfail == true)
                        {
                            this.DialogResult = false;
                            return;
                        }
                        MessageL_Copy3.Content = downloadcount + "/" + num;
                        if (DownLoadFile() == 1.0f)
                        {
                            // Clearing the firmware flag hands the next ticks to the software
                            // branch. If no software update is pending, they go to the final else,
                            // which ends with true.
                            MainPage.Define.HTTPFWUpdate = false;
                            downloadcount++;
                            if (MainPage.Define.HTTPAPUpdate == true)
                            {
                                try
                                {
                                    fs = new FileStream(MainPage.Define.APFILEPATH + "AP.zip", FileMode.Create, FileAccess.Write);
                                }
                                catch (System.SystemException)
                                {

                                }
                                // The byte count is reset and a new check thread starts. Ticks do
                                // nothing until it stops, and its response then replaces the
                                // firmware one in httpResponse.
                                Filesize = 0;
                                weblink = new Thread(CheckAP);
                                weblink.Start();
                            }
                        }
                    }
                    else
                    {
                        // Reached if the stopped check thread never set checkweb. Clearing the
                        // flag skips the firmware download and moves on.
                        MainPage.Define.HTTPFWUpdate = false;
                    }
                }
                else
                {
                    // No update flag remains set, so each pending download has finished and the
                    // dialog ends with true.
                    this.DialogResult = true;
                }

            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Stops polling and releases the output file whenever the dialog closes, including
            // when DialogResult is set mid-download.
            StartListDevice.Stop();
            if (fs != null)
                fs.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // load resource 
            Lan.Language.LanguageSelect(1033, false);
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);

            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();

            downUI = new Thread(ProgressUpdate);

            // 200 ms between ticks, so five polls per second.
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 200);
            StartListDevice.Tick += new EventHandler(StartListDevice_Tick);

            // Cleared before any download starts, so a failure from an earlier run does not carry
            // over.
            MainPage.Define.DownloadFail = false;

            // Counts the pending downloads; with both flags set, num is 2.
            if (MainPage.Define.HTTPFWUpdate)
            {
                num++;
            }
            if (MainPage.Define.HTTPAPUpdate)
            {
                num++;
            }
            // Firmware takes priority, and the software file opens first only when no firmware
            // update is pending. If the file cannot be created, the dialog ends with false before
            // any request is sent. The timer starts only when one of the two branches runs.
            if (MainPage.Define.HTTPFWUpdate)
            {
                try
                {
                    fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                    downloadcount++;
                }
                catch (System.SystemException)
                {
                    this.DialogResult = false;
                    return;
                }
                if (weblink == null)
                {
                    weblink = new Thread(CheckFW);
                    weblink.Start();
                }
                StartListDevice.Start();
            }
            else if (MainPage.Define.HTTPAPUpdate)
            {
                try
                {
                    fs = new FileStream(MainPage.Define.APFILEPATH + "AP.zip", FileMode.Create, FileAccess.Write);
                    downloadcount++;
                }
                catch (System.SystemException)
                {
                    this.DialogResult = false;
                    return;
                }
                if (weblink == null)
                {
                    weblink = new Thread(CheckAP);
                    weblink.Start();
                }
                StartListDevice.Start();
            }
        }
    }

}
