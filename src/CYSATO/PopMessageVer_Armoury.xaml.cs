/*
 * Shows a small progress window that downloads a product's update index over HTTP and decides
 * whether a firmware or application update is available. When the window loads, it opens a local
 * Ver.txt for writing, starts a background thread that sends the HTTP request, and starts a 10 ms
 * timer. On each tick the timer spins an indicator. Once the thread reports that it has finished,
 * the tick also copies the response into Ver.txt one chunk at a time. When the stream ends,
 * CheckFw or CheckAp parse the file, publish the chosen item's details and update flags into
 * MainPage.Define, and the window closes through DialogResult. The worker thread and the timer
 * share the checkweb, checkfail, httpResponse and fs fields.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using System.Xml;

namespace CYSATO
{
    public partial class PopMessageVer_Armoury : Window
    {       
        /// <summary>
        /// Drives both the spinning indicator and the chunked download: every tick advances the
        /// rotation and, after the worker finishes, reads one response chunk.
        /// </summary>
        private DispatcherTimer StartListDevice = new DispatcherTimer();
        private Matrix m = new Matrix();
        private string UIVersion = "";
        /// <summary>
        /// Rotation in degrees applied to MessageL; it grows by one on every tick, so at 10 ms per
        /// tick it turns about 100 degrees a second.
        /// </summary>
        int angle;
        /// <summary>
        /// Target file for the downloaded index. It is opened in MessageL_Loaded before the worker
        /// starts, so CheckWeb's failure path and the tick always have an instance to close or
        /// write.
        /// </summary>
        FileStream fs;
        /// <summary>
        /// Set to true by the worker thread once it has finished trying to connect, whether it
        /// succeeded or not; the tick waits for it before reading.
        /// </summary>
        bool checkweb;
        /// <summary>
        /// True when the connection attempts produced no response; the tick then closes the window
        /// with a false result.
        /// </summary>
        bool checkfail;
        HttpWebRequest httpRequest;
        /// <summary>
        /// Response written by the worker thread and read by the timer tick once checkweb is true.
        /// </summary>
        HttpWebResponse httpResponse;
        /// <summary>
        /// Worker running CheckWeb; the null check in MessageL_Loaded keeps a second Loaded event
        /// from starting another request.
        /// </summary>
        Thread weblink;
        /// <summary>
        /// Static reader shared by CheckFw and CheckAp; each call replaces it and closes it on both
        /// the success and the exception path.
        /// </summary>
        private static XmlTextReader XR;
        /// <summary>
        /// Together with m_iPid, selects which device branch CheckFw and the tick use.
        /// </summary>
        private int m_iVid;
        private int m_iPid;

        /// <summary>
        /// Stores the product name in shared MainPage.Define state, keeps the version and the ID
        /// pair, and localizes the two titles from a language number read from the current user's
        /// registry.
        /// </summary>
        public PopMessageVer_Armoury(string Name, string Ver, int iVid, int iPid)
        {
            InitializeComponent();            
            // CheckWeb builds its URL from this value and CheckFw/CheckAp match product nodes
            // against it, so it must be set before the window loads.
            MainPage.Define.ProductName = Name;
            UIVersion = Ver;
            m_iVid = iVid;
            m_iPid = iPid;
            Microsoft.Win32.RegistryKey key, key1;
            key = Microsoft.Win32.Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            // CreateSubKey opens the key if it exists, so these two chains make sure the vendor
            // key and then its application subkey exist before the third chain opens them for
            // reading.
            key = key.CreateSubKey("BRIVERIA");

           
            key = Microsoft.Win32.Registry.CurrentUser;
            key = key.OpenSubKey("Software", true);
            key = key.OpenSubKey("BRIVERIA", true);
            key = key.CreateSubKey("ELVAVEL Armoury");

            key1 = Microsoft.Win32.Registry.CurrentUser;
            key1 = key1.OpenSubKey("Software", true);
            key1 = key1.OpenSubKey("BRIVERIA", true);
            key1 = key1.OpenSubKey("ELVAVEL Armoury", true);
            // The Language value must exist and hold an integer string; if it is missing, GetValue
            // returns null and the ToString call throws out of the constructor.
            int lang = Convert.ToInt32(key1.GetValue("Language").ToString());

            TitleName.Content = MultiLang.getInstance().getLanguageString(lang, "Checking");
            TitleName_Copy.Content = MultiLang.getInstance().getLanguageString(lang, "CHECKING FOR UPDATES");
           
        }

        /// <summary>
        /// Parses the downloaded Ver.txt for the named item under the current product, keeps the
        /// entry with the highest version, publishes its fields as the HTTPFW* values, and asks the
        /// matching device protocol whether that version is an update; any exception clears
        /// HTTPFWUpdate.
        /// </summary>
        private void CheckFw(string strItemName, int iVid, int iPid)
        {
            // The *Temp set holds the best entry seen so far; the plain set collects the item
            // being read and is reset to the best entry after each item, so a newer item that
            // omits a tag inherits that tag's value from the best entry.
            string FWItemNameTemp = string.Empty;
            string lidTemp = string.Empty;
            string titleTemp = string.Empty;
            string descriptionTemp = string.Empty;
            string typeTemp = string.Empty;
            string osTemp = string.Empty;
            string versionTemp = string.Empty;
            string sizeTemp = string.Empty;
            string releaseTemp = string.Empty;
            string zipTemp = string.Empty;
            string executeTemp = string.Empty;
            string indexTemp = string.Empty;
            string FWItemName = string.Empty;
            string lid = string.Empty;
            string title = string.Empty;
            string description = string.Empty;
            string type = string.Empty;
            string os = string.Empty;
            string version = string.Empty;
            string size = string.Empty;
            string release = string.Empty;
            string zip = string.Empty;
            string execute = string.Empty;
            string index = string.Empty;

            try
            {
                //讀檔位置
                XR = new XmlTextReader(MainPage.Define.APFILEPATH + "\\Ver.txt");
                // A null resolver stops the reader from fetching external DTDs or entities
                // referenced by the downloaded file.
                XR.XmlResolver = null;
                //讀檔位置
                while (XR.Read())
                {
                    // Contains is a substring match, so a product named "AB" is also found inside
                    // "AB Plus". A product element without a name attribute makes XR["name"] null
                    // and throws, which ends in the catch with no update.
                    if (XR.LocalName == "product" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains(MainPage.Define.ProductName))//尋找同名節點
                    {
                        //讀取子節點
                        while (XR.Read())
                        {
                            //進入產品節點
                            if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains(strItemName))
                            {
                                // The middle loop is not bounded by the product's end tag; it
                                // keeps reading to the end of the document, so every later item
                                // whose name contains strItemName is also compared.
                                FWItemName = XR["name"].Trim();
                                //讀取子節點						

                                while (XR.Read())
                                {
                                    //進入產品節點
                                    if (XR.LocalName == "description" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        lid = XR["l_id"];
                                        title = XR["title"];

                                        // Each value tag is handled by stepping once past its
                                        // start tag onto the text node and taking its trimmed
                                        // Value.
                                        XR.Read();
                                        description = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "type" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        type = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "os" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        os = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "version" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        version = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "size" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        size = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "release-date" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        release = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "zip-path" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        zip = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "execute" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        execute = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "index" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        index = XR.Value.Trim();
                                    }
                                    // Matches both the item's end tag and the start of a following
                                    // item, because NodeType is not checked here. Either one ends
                                    // collection for the current item.
                                    if (XR.LocalName == "item")
                                    {
                                        int verA = 0;
                                        int verB = 0;
                                        string fileA = string.Empty;
                                        string fileB = string.Empty;
                                        if (!version.Equals(""))
                                        {
                                            // Versions are compared by joining their digits:
                                            // "1.2.10" becomes "1210" and "1.3" becomes "13". With
                                            // this encoding, 1.2.10 ranks above 1.3. A non-numeric
                                            // part, or a result above Int32.MaxValue, makes
                                            // ToInt32 throw into the catch.
                                            string[] verAA = version.Split('.');
                                            for (int x = 0; x < verAA.Length; x++)
                                            {
                                                fileA += verAA[x];
                                            }
                                            verA = Convert.ToInt32(fileA);
                                        }
                                        else
                                        {
                                            verA = 0;
                                        }
                                        // versionTemp is empty until an entry has been kept, so
                                        // the first item with any version above 0 always wins.
                                        if (!versionTemp.Equals(""))
                                        {
                                            string[] verBB = versionTemp.Split('.');
                                            for (int y = 0; y < verBB.Length; y++)
                                            {
                                                fileB += verBB[y];
                                            }
                                            verB = Convert.ToInt32(fileB);
                                        }
                                        else
                                        {
                                            verB = 0;
                                        }
                                        // Strictly greater wins: on a tie the earlier entry is
                                        // kept and the current fields are rolled back to it.
                                        if (verB < verA)
                                        {
                                            FWItemNameTemp = FWItemName;
                                            lidTemp = lid;
                                            titleTemp = title;
                                            descriptionTemp = description;
                                            typeTemp = type;
                                            osTemp = os;
                                            versionTemp = version;
                                            sizeTemp = size;
                                            releaseTemp = release;
                                            zipTemp = zip;
                                            executeTemp = execute;
                                            indexTemp = index;
                                        }
                                        else
                                        {
                                            FWItemName = FWItemNameTemp;
                                            lid = lidTemp;
                                            title = titleTemp;
                                            description = descriptionTemp;
                                            type = typeTemp;
                                            os = osTemp;
                                            version = versionTemp;
                                            size = sizeTemp;
                                            release = releaseTemp;
                                            zip = zipTemp;
                                            execute = executeTemp;
                                            index = indexTemp;
                                        }
                                        // Leaves only the innermost loop; the middle loop goes on
                                        // scanning for the next matching item.
                                        break;
                                    }

                                }

                            }

                        }
                    }
                }


                // Published even when no item matched, in which case every value is an empty
                // string.
                MainPage.Define.HTTPFWType = type;
                MainPage.Define.HTTPFWItemName = FWItemName;
                MainPage.Define.HTTPFWVersion = version;
                MainPage.Define.HTTPFWFILEPATH = zip;
                // The description text, not a file name element, is what goes into HTTPFWFILENAME.
                MainPage.Define.HTTPFWFILENAME = description;
                MainPage.Define.HTTPFWEXECUTE = execute;
                XR.Close();

                // Pairs not listed in these branches leave HTTPFWUpdate unchanged.
                if (m_iVid == 0x0B05 && m_iPid == 0x1845)
                {
                    if (GladiusII.Protocol.getInstance().CheckLiveUpdate(version))
                    {
                        MainPage.Define.HTTPFWUpdate = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPFWUpdate = false;
                    }
                }

                if (m_iVid == 0x0B05 && m_iPid == 0x1877)
                {
                    if (GladiusII_Origin.Protocol.getInstance().CheckLiveUpdate(version))
                    {
                        MainPage.Define.HTTPFWUpdate = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPFWUpdate = false;
                    }
                }
                else if (m_iVid == 0x0B05 && m_iPid == 0x1847)
                {
                    // This device's check receives the digits-only form: "1.0.5" is passed as
                    // "105".
                    string[] buff = version.Split('.');
                    string firm = string.Empty;
                    for (int i = 0; i < buff.Length; i++)
                    {
                        firm += buff[i];
                    }

                    if (StrixImpact.Interface.getInstance().CheckLiveUpdate(firm))
                    {
                        MainPage.Define.HTTPFWUpdate = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPFWUpdate = false;
                    }

                }
                else if (m_iVid == 0x0B05 && m_iPid == 0x1846)
                {
                    if (Pugio.Protocol.getInstance().CheckLiveUpdate(version))
                    {
                        MainPage.Define.HTTPFWUpdate = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPFWUpdate = false;
                    }
                }
                else if (m_iVid == 0x0B05 && m_iPid == 0x185B)
                {
                    if (Evolve.getInstance().CheckLiveUpdate(version))
                    {
                        MainPage.Define.HTTPFWUpdate = true;
                    }
                    else
                    {
                        MainPage.Define.HTTPFWUpdate = false;
                    }
                }
            }
            catch (Exception)
            {
                // Closing here also covers exceptions thrown by a device's CheckLiveUpdate after
                // the reader was already closed.
                if (XR != null)
                {
                    XR.Close();
                }
                // Also closes the download stream. When it is called from the tick, that stream
                // was already closed before parsing started.
                if (fs != null)
                {
                    fs.Close();
                }
                MainPage.Define.HTTPFWUpdate = false;
            }
        }
        //Ap更新
        private void CheckAp(string strItemName)
        {
            // Performs the same index parse as CheckFw for the application item, publishes the
            // results as the HTTPAP* values, and sets HTTPAPUpdate by comparing the chosen version
            // with MainPage.Define.UIVersion part by part; any parse or conversion failure clears
            // the flag.
            string FWItemNameTemp = string.Empty;
            string lidTemp = string.Empty;
            string titleTemp = string.Empty;
            string descriptionTemp = string.Empty;
            string typeTemp = string.Empty;
            string osTemp = string.Empty;
            string versionTemp = string.Empty;
            string sizeTemp = string.Empty;
            string releaseTemp = string.Empty;
            string zipTemp = string.Empty;
            string executeTemp = string.Empty;

            // As in CheckFw, these hold the best entry seen so far, and the plain set is rolled
            // back to them after each non-newer item.
            string indexTemp = string.Empty;

            string FWItemName = string.Empty;
            string lid = string.Empty;
            string title = string.Empty;
            string description = string.Empty;
            string type = string.Empty;
            string os = string.Empty;
            string version = string.Empty;
            string size = string.Empty;
            string release = string.Empty;
            string zip = string.Empty;
            string execute = string.Empty;
            string index = string.Empty;
            try
            {

                //讀檔位置
                XR = new XmlTextReader(MainPage.Define.APFILEPATH + "\\Ver.txt");
                // Prevents resolution of external entities in the downloaded file.
                XR.XmlResolver = null;
                //讀檔位置
                while (XR.Read())
                {
                    // The same substring product match as in CheckFw; a missing name attribute
                    // ends in the catch.
                    if (XR.LocalName == "product" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains(MainPage.Define.ProductName))//尋找同名節點
                    {
                        //讀取子節點
                        while (XR.Read())
                        {
                            //進入產品節點
                            if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains(strItemName))
                            {
                                FWItemName = XR["name"].Trim();


                                while (XR.Read())
                                {
                                    //進入產品節點
                                    if (XR.LocalName == "description" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        lid = XR["l_id"];
                                        title = XR["title"];

                                        XR.Read();
                                        description = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "type" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        type = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "os" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        os = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "version" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        version = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "size" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        size = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "release-date" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        release = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "zip-path" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        zip = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "execute" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        execute = XR.Value.Trim();
                                    }
                                    if (XR.LocalName == "index" && XR.NodeType == XmlNodeType.Element)
                                    {
                                        XR.Read();
                                        index = XR.Value.Trim();
                                    }
                                    // The end tag of the item, or the start of the next item,
                                    // closes the current entry and triggers the comparison against
                                    // the best one.
                                    if (XR.LocalName == "item")
                                    {
                                        int verA = 0;
                                        int verB = 0;
                                        string fileA = string.Empty;
                                        string fileB = string.Empty;
                                        if (!version.Equals(""))
                                        {
                                            // Joined-digit comparison, as in CheckFw: "2.0.1"
                                            // gives 201, which beats "2.0" at 20.
                                            string[] verAA = version.Split('.');
                                            for (int x = 0; x < verAA.Length; x++)
                                            {
                                                fileA += verAA[x];
                                            }
                                            verA = Convert.ToInt32(fileA);
                                        }
                                        else
                                        {
                                            verA = 0;
                                        }
                                        if (!versionTemp.Equals(""))
                                        {
                                            string[] verBB = versionTemp.Split('.');
                                            for (int y = 0; y < verBB.Length; y++)
                                            {
                                                fileB += verBB[y];
                                            }
                                            verB = Convert.ToInt32(fileB);
                                        }
                                        else
                                        {
                                            verB = 0;
                                        }
                                        // Ties keep the earlier entry.
                                        if (verB < verA)
                                        {
                                            FWItemNameTemp = FWItemName;
                                            lidTemp = lid;
                                            titleTemp = title;
                                            descriptionTemp = description;
                                            typeTemp = type;
                                            osTemp = os;
                                            versionTemp = version;
                                            sizeTemp = size;
                                            releaseTemp = release;
                                            zipTemp = zip;
                                            executeTemp = execute;
                                            indexTemp = index;
                                        }
                                        else
                                        {
                                            FWItemName = FWItemNameTemp;
                                            lid = lidTemp;
                                            title = titleTemp;
                                            description = descriptionTemp;
                                            type = typeTemp;
                                            os = osTemp;
                                            version = versionTemp;
                                            size = sizeTemp;
                                            release = releaseTemp;
                                            zip = zipTemp;
                                            execute = executeTemp;
                                            index = indexTemp;
                                        }
                                        break;
                                    }

                                }

                            }

                        }

                    }

                }


                MainPage.Define.HTTPAPType = type;
                MainPage.Define.HTTPAPItemName = FWItemName;
                MainPage.Define.HTTPAPVersion = version;
                // The value was already trimmed when it was read, so this second Trim changes
                // nothing.
                MainPage.Define.HTTPAPFILEPATH = zip.Trim();
                MainPage.Define.HTTPAPDESCRIPTION = description;
                MainPage.Define.HTTPAPEXECUTE = execute;

                // Closed before the comparison, so a conversion error below finds a reader that is
                // already closed in the catch.
                XR.Close();


                // Both strings split on dots. An empty server version gives one empty part, and
                // converting that part throws, which clears the flag.
                string[] ServerVersion = MainPage.Define.HTTPAPVersion.Split('.');
                // The local side is the shared MainPage.Define.UIVersion, not the Ver passed to
                // this window's constructor.
                string[] LocalVersion = MainPage.Define.UIVersion.Split('.');
                int CalServerVer = 0;
                int CalLocalVer = 0;
                // The first differing part decides, a missing part counting as 0.
                for (int i = 0; CalServerVer == CalLocalVer && i < Math.Max(ServerVersion.Length, LocalVersion.Length); i++)
                {
                    // Example: server "1.2.10" against local "1.2.9" compares 1=1 and 2=2, then
                    // stops at 10 against 9. Server "1.3" against local "1.3.0" stays equal on
                    // every pass.
                    CalServerVer = i < ServerVersion.Length ? Convert.ToInt32(ServerVersion[i]) : 0;
                    CalLocalVer = i < LocalVersion.Length ? Convert.ToInt32(LocalVersion[i]) : 0;
                }

               
                // Only a strictly higher server part sets the flag, so equal versions and older
                // server versions both give false.
                if (CalServerVer > CalLocalVer)
                {
                    MainPage.Define.HTTPAPUpdate = true;
                    
                }
                else
                {
                    MainPage.Define.HTTPAPUpdate = false;
                }
            }
            catch (Exception)
            {
                if (XR != null)
                {
                    XR.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
                MainPage.Define.HTTPAPUpdate = false;
            }
        }

        /// <summary>
        /// Runs on the worker thread. It requests the product's .idx file from the debug or release
        /// path, chosen by MainPage.Define.updatedebug, retrying once on failure, and reports the
        /// outcome through checkweb and checkfail.
        /// </summary>
        private void CheckWeb()	//確認網路連線
        {

            string DL_Url = "";
            if (MainPage.Define.updatedebug)
            {
                DL_Url = "http://liveupdate.example/pub/LiveUpdate/Debug/Motherboard/" + MainPage.Define.ProductName + ".idx";
            }
            else
            {
                DL_Url = "http://liveupdate.example/pub/LiveUpdate/Release/Motherboard/" + MainPage.Define.ProductName + ".idx";
            }

            try
            {
                httpRequest = (HttpWebRequest)WebRequest.Create(DL_Url);
                httpRequest.Timeout = 20000;
                // GetResponse blocks for up to the 20 second timeout; it runs off the UI thread so
                // the timer can keep animating meanwhile.
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                if (httpResponse == null)
                {
                    checkfail = true;
                }

                // checkweb is set only after httpResponse is assigned, so a tick that sees
                // checkweb true can read the response.
                checkweb = true;
            }
            catch (System.SystemException)
            {
                // Cleared before the single retry, so the outcome reflects only the second
                // attempt.
                checkfail = false;
                try
                {
                    httpRequest = (HttpWebRequest)WebRequest.Create(DL_Url);
                    httpRequest.Timeout = 20000;
                    httpResponse = (HttpWebResponse)httpRequest.GetResponse();

                    if (httpResponse == null)
                    {
                        checkfail = true;
                    }

                    checkweb = true;
                }
                catch (System.SystemException)
                {
                    // After both attempts have failed, closes the empty Ver.txt, which was opened
                    // before this thread started.
                    fs.Close();
                    checkweb = true;
                    // With both flags set, the next tick closes the window with a false result.
                    checkfail = true;
                }
            }
        }

        /// <summary>
        /// Fires every 10 ms. Each tick turns the indicator by one degree, and once the worker has
        /// finished it copies at most 8192 bytes of the response into Ver.txt. When the stream is
        /// exhausted, it parses the file and sets DialogResult.
        /// </summary>
        private void StartListDevice_Tick(object sender, EventArgs e)
        {

            // A new transform is built on each tick, and its angle comes from the angle field
            // rather than from the previous transform.
            RotateTransform r = new RotateTransform();

            r.CenterX = 0.5;
            r.CenterY = 0.5;

            if (r.Angle == 360)
            {
                r.Angle = 0;
                angle = 0;
            }

            angle++;
            r.Angle = angle;
            MessageL.RenderTransform = r;
           
           
            // Until the worker sets checkweb, a tick only animates, so the download never starts
            // before the request has completed.
            if (checkweb)
            {
                if (checkfail)
                {
                    // Setting DialogResult on a window opened with ShowDialog closes it and
                    // returns that value to the caller.
                    this.DialogResult = false;
                }
                else if (httpResponse == null)
                {
                    this.DialogResult = false;
                }
                else if (httpResponse != null)
                {
                    Stream responseStream = httpResponse.GetResponseStream();

                    // A stalled read throws after 3 seconds instead of blocking the UI thread
                    // indefinitely.
                    responseStream.ReadTimeout = 3000;

                    byte[] read = new byte[8192];

                    int count = 0;
                    try
                    {
                        // One read per tick copies the response gradually. For example, 20,000
                        // bytes need at least three data ticks, then a tick whose read returns 0.
                        count = responseStream.Read(read, 0, read.Length);
                    }
                    catch (SystemException)
                    {
                        fs.Close();
                        httpResponse.Close();
                        this.DialogResult = false;
                        return;
                    }


                    // Read may return fewer bytes than requested, so only the returned count is
                    // written.
                    if (count > 0)
                    {
                        fs.Write(read, 0, count);
                    }
                    // A nonzero count means more data may follow, so the tick returns and the next
                    // one continues; only a 0 read falls through to parsing.
                    if (count != 0)
                    {
                        return;
                    }


                    // The file is closed before CheckFw or CheckAp reopen it for reading, and the
                    // timer is stopped so no further ticks run during parsing.
                    fs.Close();
                    httpResponse.Close();
                    StartListDevice.Stop();
                    // The branch is chosen from the update flags as they stand when the download
                    // ends. CheckFw and CheckAp then recompute the chosen flag from the downloaded
                    // index.
                    if (MainPage.Define.HTTPFWUpdate )
                    {
                         // Each ID pair maps to the item name searched for in the index and to the
                         // protocol that CheckFw asks.
                         if (m_iVid == 0x0B05 && m_iPid == 0x1845)
                         {
                             CheckFw("GladiusII", m_iVid, m_iPid);
                         }

                         if (m_iVid == 0x0B05 && m_iPid == 0x1877)
                         {
                             CheckFw("GladiusII Origin", m_iVid, m_iPid);
                         }
                        else if (m_iVid == 0x0B05 && m_iPid == 0x1847)
                        {
                            CheckFw("StrixImpact", m_iVid, m_iPid);
                        }

                        else if (m_iVid == 0x0B05 && m_iPid == 0x1846)
                        {
                            CheckFw("Pugio", m_iVid, m_iPid);
                        }
                        else if (m_iVid == 0x0B05 && m_iPid == 0x185B)
                        {
                            CheckFw("Evolve", m_iVid, m_iPid);
                        }
                        
                        // When the recomputed flag stays true, the method falls through to the
                        // shared cleanup and a true result.
                        if (MainPage.Define.HTTPFWUpdate == true)
                        {
                            
                        }
                        else
                        {
                            // The file is deleted before closing so that a later check starts
                            // without it.
                            System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                            this.DialogResult = false;
                            return;
                        }
                    }
                    else if(MainPage.Define.HTTPAPUpdate)
                    {
                        // The application check searches for the fixed item name given here.
                        CheckAp("CysaTo");                        
                        if (MainPage.Define.HTTPAPUpdate == false)
                        {
                            System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                            this.DialogResult = false;
                            return;
                        }
                    }
                    else
                    {
                        // With neither update flag set, the download is discarded and the dialog
                        // reports no update.
                        System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                        this.DialogResult = false;
                        return;
                    }

                    System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                    // Reached only when the chosen check confirmed an update; the HTTPFW* or
                    // HTTPAP* values published by that check remain in MainPage.Define for the
                    // caller.
                    this.DialogResult = true;
                }
                else
                {
                    // The response was null, so the empty download file is closed and discarded.
                    fs.Close();
                    System.IO.File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                    this.DialogResult = false;
                }
            }

        }

        /// <summary>
        /// Prepares the window's language text, resets the completion flags, creates the Ver.txt
        /// target, and then starts the worker and the timer, in that order.
        /// </summary>
        private void MessageL_Loaded(object sender, RoutedEventArgs e)	//確認線上版本
        {

            Lan.Language.LanguageSelect(1033, false);
            Lan.Language.PathText();
            Lan.Language.LanguageSelect(0, true);
            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 10);
            StartListDevice.Tick += new EventHandler(StartListDevice_Tick);
            // Both flags are reset before the worker starts, so a tick cannot act on a result left
            // from an earlier run.
            checkfail = false;
            checkweb = false;
            Directory.CreateDirectory(MainPage.Define.APFILEPATH);
            // FileMode.Create truncates any existing Ver.txt, so each check writes into an empty
            // file.
            fs = new FileStream(MainPage.Define.APFILEPATH + "\\Ver.txt", FileMode.Create, FileAccess.ReadWrite);
            if (weblink == null)
            {
                weblink = new Thread(CheckWeb);
                weblink.Start();
            }
            // The timer starts last, after fs exists, because later ticks write to it.
            StartListDevice.Start();
        }



        /// <summary>
        /// Stopping the timer keeps ticks from touching the window or the stream after it starts
        /// closing.
        /// </summary>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            StartListDevice.Stop();
        }
    }

}
