/*
 * Shows a modal spinner while it downloads an update index for the product and decides whether a
 * newer driver UI package is available. On load, a background thread issues the HTTP request,
 * retrying once. A 10 ms DispatcherTimer rotates MessageL and, once the thread reports back
 * through the checkweb and checkfail fields, copies the response into Ver.txt one chunk per tick.
 * At end of stream GetProduct and then CheckELVAVEL parse the file as XML and fill static
 * MainPage.Define fields. Ver.txt is then deleted and DialogResult is set from HTTPDriverUpdate;
 * network and read failures set it to false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using System.IO;
using System.Net;
using System.Threading;
using System.Xml;

namespace CYSATO
{
    public partial class PopMessageVer : Window
    {
        /// <summary>
        /// Name becomes MainPage.Define.ProductName, which selects the .idx file that CheckWeb
        /// requests. Ver is the installed version that CheckELVAVEL compares numerically; a Ver
        /// that fails to convert makes that comparison throw, which ends the parse early.
        /// </summary>
        public PopMessageVer(String Name, String Ver)
        {
            InitializeComponent();
            MainPage.Define.ProductName = Name;
            UIVersion = Ver;
        }

        /// <summary>
        /// Ticks every 10 ms once Loaded starts it. Each tick advances the spinner and, after the
        /// web thread finishes, moves one buffer of the response into fs.
        /// </summary>
        DispatcherTimer StartListDevice = new DispatcherTimer();
        String UIVersion = "";
        Matrix m;
        /// <summary>
        /// Rotation in degrees, raised by one each tick and kept in a field because the
        /// RotateTransform is rebuilt on every tick.
        /// </summary>
        int angle;
        /// <summary>
        /// Ver.txt, opened in Loaded; the tick writes the download into it and closes it before the
        /// XML readers reopen the same path.
        /// </summary>
        FileStream fs;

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

        private void GetProduct()
        {
            // With XmlResolver set to null, external references such as a DTD are not fetched
            // while reading.
            XR = new XmlTextReader(MainPage.Define.APFILEPATH + "\\Ver.txt");
            XR.XmlResolver = null;
            try
            {
                while (XR.Read())
                {
                    //判斷是否為元素
                    switch (XR.NodeType)
                    {
                        case XmlNodeType.Element:
                            if (XR.LocalName == "product")
                            {
                                // Every product element overwrites ProductName, so the last one in
                                // the file wins.
                                MainPage.Define.ProductName = XR["name"];
                                // For the product with exactly this name, the reader skips to its
                                // closing tag; the outer loop then continues with later elements.
                                if (XR["name"] == "ELVAVEL Armoury Driver")
                                {
                                    while (XR.Read())
                                    {
                                        if (XR.LocalName == "product" && XR.NodeType == XmlNodeType.EndElement)
                                        {
                                            break;
                                        }
                                    }
                                }

                            }
                            break;
                    }
                }
            }
            catch (SystemException)
            { }
            //關閉解析檔案
            XR.Close();
        }
        /// <summary>
        /// Clears the four driver fields first, so a file with no matching AP item leaves them
        /// empty and the final comparison is skipped.
        /// </summary>
        private void CheckELVAVEL()
        {
            MainPage.Define.HTTPDriverItemName = "";
            MainPage.Define.HTTPDriverUIVersion = "";
            MainPage.Define.HTTPDriverFILEPATH = "";
            MainPage.Define.HTTPDriverFILENAME = "";
            XR = new XmlTextReader(MainPage.Define.APFILEPATH + "\\Ver.txt");
            XR.XmlResolver = null;

            try
            {
                while (XR.Read())
                {
                    //判斷是否為元素
                    switch (XR.NodeType)
                    {
                        case XmlNodeType.Element:
                            // XR["name"] is null for an item without a name attribute, and
                            // Contains then throws; the catch below ends the whole scan.
                            if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains("ELVAVEL Armoury Driver"))
                            {
                                MainPage.Define.HTTPDriverItemName = XR["name"];
                                // Example: an item name made of the searched phrase followed by "
                                // 1.05 for Win" is cut before "for", loses the phrase and trims to
                                // "1.05". If "for" is absent, IndexOf returns -1, Remove throws,
                                // and the catch ends the scan.
                                ForIndex = XR["name"].IndexOf("for");
                                ItemVersion = XR["name"].Remove(ForIndex).Replace("ELVAVEL Armoury Driver", "").Trim();
                                // Only items newer than the installed version are read further.
                                // This check compares the name's version as float, while the final
                                // decision uses the separate version element as double.
                                if (Convert.ToSingle(ItemVersion) > Convert.ToSingle(UIVersion))
                                {
                                    while (XR.Read())
                                    {
                                        // The first node named type is its opening tag; Read then
                                        // moves to its text node, whose Value is the type.
                                        if (XR.LocalName == "type")
                                        {
                                            XR.Read();

                                            MainPage.Define.HTTPDriverType = XR.Value.Trim();
                                            // Only AP items supply version, zip-path and execute;
                                            // for other types nothing more is stored for this
                                            // item.
                                            if (XR.Value.Trim() == "AP")
                                            {
                                                while (XR.Read())
                                                {
                                                    if (XR.LocalName == "version" && XR.NodeType == XmlNodeType.Element)
                                                    {
                                                        XR.Read();
                                                        MainPage.Define.HTTPDriverUIVersion = XR.Value.Trim();
                                                    }
                                                    if (XR.LocalName == "zip-path" && XR.NodeType == XmlNodeType.Element)
                                                    {
                                                        XR.Read();
                                                        MainPage.Define.HTTPDriverFILEPATH =XR.Value.Trim();
                                                    }
                                                    if (XR.LocalName == "execute" && XR.NodeType == XmlNodeType.Element)
                                                    {
                                                        XR.Read();
                                                        MainPage.Define.HTTPDriverFILENAME = XR.Value.Trim();
                                                    }
                                                    // Stops at this item's closing tag, so elements from
                                                    // later items are not mixed in.
                                                    if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.EndElement)
                                                    {
                                                        break;
                                                    }
                                                }
                                            }
                                            // Ends the search for type after the first one and
                                            // returns to the outer loop, so a later matching item
                                            // can overwrite the stored values.
                                            break;

                                        }


                                    }
                                }
                            }

                            break;
                    }
                }
            }
            catch (SystemException)
            { }
            //關閉解析檔案
            XR.Close();

            // Example: UIVersion "1.02" and version "1.05" give HTTPDriverUpdate true, while
            // "1.05" and "1.05" give false. If no version was found, HTTPDriverUpdate keeps
            // whatever value it already had.
            if (MainPage.Define.HTTPDriverUIVersion != "")
            {
                try
                {
                    if (Convert.ToDouble(UIVersion) >= Convert.ToDouble(MainPage.Define.HTTPDriverUIVersion))
                    {
                        MainPage.Define.HTTPDriverUpdate = false;
                    }
                    else
                    {
                        MainPage.Define.HTTPDriverUpdate = true;
                    }
                }
                catch (SystemException)
                {
                    // A version that fails to convert counts as no update.
                    MainPage.Define.HTTPDriverUpdate = false;
                }
            }
        }

        /// <summary>
        /// Handshake with the web thread: checkweb turns true once the request has finished either
        /// way, and checkfail marks that both attempts failed. httpResponse holds the open response
        /// that the tick reads.
        /// </summary>
        bool checkweb = false;
        bool checkfail = false;
        HttpWebRequest httpRequest;
        HttpWebResponse httpResponse;
        Thread weblink;

        /// <summary>
        /// Static, so these are shared by every instance of this window.
        /// </summary>
        static XmlTextReader XR;
        static String ItemVersion;
        static int ForIndex;

        /// <summary>
        /// Runs on the weblink thread. The updatedebug flag picks the Debug or Release folder, and
        /// ProductName gives the file name. Each attempt waits up to 20 seconds for a response.
        /// </summary>
        void CheckWeb()
        {
            String uri = "";

            if (MainPage.Define.updatedebug)
                uri = "http://liveupdate.example/pub/LiveUpdate/Debug/Motherboard/" + MainPage.Define.ProductName + ".idx";
            else
                uri = "http://liveupdate.example/pub/LiveUpdate/Release/Motherboard/" + MainPage.Define.ProductName + ".idx";



            try
            {
                this.httpRequest = (HttpWebRequest)WebRequest.Create(uri);
                this.httpRequest.Timeout = 20000;
                this.httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                if (this.httpResponse == null)
                {
                    this.checkfail = true;
                }
                // Set after httpResponse is assigned, since the tick starts reading once this is
                // true.
                this.checkweb = true;

            }
            catch (SystemException)
            {
                // A first failure is retried once with a fresh request; only if that also throws
                // are checkweb and checkfail both set.
                this.checkfail = false;

                try
                {
                    this.httpRequest = (HttpWebRequest)WebRequest.Create(uri);
                    this.httpRequest.Timeout = 20000;
                    this.httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                    if (this.httpResponse == null)
                    {
                        this.checkfail = true;
                    }
                    this.checkweb = true;

                }
                catch (SystemException)
                {
                    this.checkweb = true;
                    this.checkfail = true;
                }
            }
        }

        private void StartListDevice_Tick(object sender, EventArgs e)
        {
            RotateTransform rotateTransform1 = new RotateTransform();
            rotateTransform1.CenterX = .5;
            rotateTransform1.CenterY = .5;
            if (rotateTransform1.Angle == 360)
            {
                rotateTransform1.Angle = 0;
                angle = 0;
            }
            // At the 10 ms interval this is nominally 100 degrees per second, though
            // DispatcherTimer ticks can arrive later.
            angle += 1;
            rotateTransform1.Angle = angle;

            this.MessageL.RenderTransform = rotateTransform1;
            // Nothing beyond the spinner happens until the web thread has finished.
            if (checkweb == true)
            {
                if (checkfail == true)
                {
                    // Setting DialogResult closes the dialog; Window_Closing then stops the timer
                    // and closes fs.
                    DialogResult = false;
                    return;
                }

                if (httpResponse == null)
                {
                    DialogResult = false;
                    return;
                }

              
                if (httpResponse != null)
                {
                    Stream ns = httpResponse.GetResponseStream();

                    // Each tick reads at most one 8192-byte buffer, and a read blocked longer than
                    // 3 seconds throws and closes the dialog with false. Example: a 20,000-byte
                    // index needs at least three data ticks (8192, 8192, 3616) plus one more that
                    // reads 0.
                    ns.ReadTimeout = 3000;
                    byte[] nbytes = new byte[8192];
                    int nReadSize = 0;

                    try
                    {
                        nReadSize = ns.Read(nbytes, 0, nbytes.Length);
                    }

                    catch (SystemException)
                    {
                        httpResponse.Close();
                        DialogResult = false;
                        return;
                    }
                    if (nReadSize > 0)
                    {
                        fs.Write(nbytes, 0, nReadSize);
                    }

                    // A read of 0 means end of stream. The file is closed so it can be reopened
                    // for parsing, and the timer is stopped so no further tick runs.
                    if (nReadSize == 0)
                    {
                        fs.Close();
                        httpResponse.Close();
                        StartListDevice.Stop();
                        


                        // GetProduct runs first and may overwrite ProductName; CheckELVAVEL then
                        // sets the driver fields and the HTTPDriverUpdate value read below.
                        GetProduct();
                      
                            //檢查ROG軟體更新檔
                            CheckELVAVEL();
                            if (MainPage.Define.HTTPDriverUpdate == true)
                            {
                                fs.Close();
                                // Ver.txt is deleted in both branches, so only the Define fields
                                // remain.
                                File.Delete(MainPage.Define.APFILEPATH + "\\Ver.txt");
                                DialogResult = true;
                                return;
                            }
                            else
                            {
                                fs.Close();
                                File.Delete(MainPage.Define.APFILEPATH + "\\Ver.txt");
                                DialogResult = false;
                                return;
                            }
                     

                    }
                }

                else
                {
                    fs.Close();
                    File.Delete(MainPage.Define.APFILEPATH + "\\Ver.txt");
                    DialogResult = false;
                    return;
                }
                

            }

        }

        /// <summary>
        /// Language setup runs first. State is then reset and the file and thread are created
        /// before the timer starts, because the tick writes to fs and waits on the thread's flags.
        /// </summary>
        private void MessageL_Loaded(object sender, RoutedEventArgs e)
        {
            Lan.Language.LanguageSelect(1033, false);
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);

            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();




            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 10);
            StartListDevice.Tick += new EventHandler(StartListDevice_Tick);
            checkfail = false;
            checkweb = false;

            System.IO.Directory.CreateDirectory(MainPage.Define.APFILEPATH);
            // FileMode.Create truncates any Ver.txt left from before.
            fs = new FileStream(MainPage.Define.APFILEPATH + "\\Ver.txt", FileMode.Create, FileAccess.ReadWrite);

            // The null check starts the request at most once per window, even if Loaded fires
            // again.
            if (weblink == null)
            {
                weblink = new Thread(CheckWeb);
                weblink.Start();
            }

            StartListDevice.Start();

        }

        /// <summary>
        /// Also runs when a tick sets DialogResult. It closes fs on the failure paths where the
        /// tick returns without closing it, and closing an already closed FileStream again has no
        /// effect.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StartListDevice.Stop();
            fs.Close();

        }
    }
}
