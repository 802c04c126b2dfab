/*
 * Downloads a product update index and decides which updates apply, while a spinning indicator
 * shows the wait. When the window loads it opens Ver.txt for writing and starts a worker thread
 * that requests the index file named after MainPage.Define.ProductName. A 10 ms UI timer turns the
 * indicator and waits for the worker's flags, then copies the response into Ver.txt one chunk per
 * tick. When the stream ends, the timer parses Ver.txt for the firmware or application entry,
 * stores the results in MainPage.Define, deletes Ver.txt and closes the window through
 * DialogResult. The fields fs, httpResponse, checkweb and checkfail are shared between the worker
 * and the timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Lan;
using Microsoft.Win32;
using System.Xml;
using System.Net;
using System.IO;
using System.Windows.Markup;
using System.Windows.Media;
using System.IO.Compression;
using System.Threading;

namespace CYSATO
{
    /// <summary>
    /// Interaction logic for PopMessageVer_Claymore.xaml
    /// </summary>
    public partial class PopMessageVer_Claymore : System.Windows.Window
    {
        /// <summary>
        /// Drives two things on every tick: the spinner rotation and the chunked copy of the index
        /// download; Window_Closing stops it.
        /// </summary>
        DispatcherTimer StartListDevice = new DispatcherTimer();
        /// <summary>
        /// Version passed to the constructor; CheckELVAVEL compares server driver versions against
        /// it, while CheckClaymoreAp compares against MainPage.Define.UIVersion instead.
        /// </summary>
        string UIVersion = ""; 
        Matrix m;
        /// <summary>
        /// Spinner rotation in degrees, raised by one on each timer tick.
        /// </summary>
        int angle;     

        /// <summary>
        /// Holds the Ver.txt stream opened in MessageL_Loaded and written by the timer;
        /// CheckClaymoreFw later reuses it for FW.zip.
        /// </summary>
        FileStream fs;        
        /// <summary>
        /// Set by the worker thread on every path through CheckWeb once the request has finished;
        /// the timer does nothing with the download until it is true.
        /// </summary>
        bool checkweb;
        /// <summary>
        /// True only when both request attempts in CheckWeb failed, or a response came back null;
        /// the timer then closes the window with a false result.
        /// </summary>
        bool checkfail;

        HttpWebRequest httpRequest;
        /// <summary>
        /// The index response that CheckWeb gets and the timer reads. CheckClaymoreFw reassigns it
        /// for the firmware zip download.
        /// </summary>
        HttpWebResponse httpResponse;
        /// <summary>
        /// Worker thread running CheckWeb; the null check in MessageL_Loaded keeps it to one start.
        /// </summary>
        Thread weblink;
        /// <summary>
        /// One reader shared by every parsing method, so only one of them may run at a time.
        /// </summary>
        private static XmlTextReader XR;
        private static String ItemVersion;
        /// <summary>
        /// Scratch values for CheckELVAVEL: the position of "for" in the driver item name, and the
        /// version text cut from in front of it.
        /// </summary>
        private static int ForIndex;

        //色調
        SolidColorBrush Color1 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(141), (byte)(141), (byte)(141)));
        SolidColorBrush Color2 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(198), (byte)(198), (byte)(198)));
        SolidColorBrush Color3 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(255), (byte)(255), (byte)(255)));
        SolidColorBrush Color4 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(102), (byte)(18), (byte)(13)));
        SolidColorBrush Color5 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(212), (byte)(48), (byte)(39)));
        SolidColorBrush Color6 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(212), (byte)(48), (byte)(39)));
        SolidColorBrush Color7 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(210), (byte)(210), (byte)(210)));
        SolidColorBrush Color8 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(57), (byte)(57), (byte)(57)));
        SolidColorBrush Color9 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(184), (byte)(48), (byte)(39)));
        SolidColorBrush Color10 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(223), (byte)(51), (byte)(39)));
        SolidColorBrush Color11 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(142), (byte)(19), (byte)(11)));
        SolidColorBrush Color12 = new SolidColorBrush(System.Windows.Media.Color.FromRgb((byte)(64), (byte)(11), (byte)(7)));
        
        /// <summary>
        /// Name becomes MainPage.Define.ProductName, which CheckWeb later uses to build the index
        /// URL. The constructor reads the UI language from the registry to set the two title
        /// labels.
        /// </summary>
        public PopMessageVer_Claymore(string Name, string Ver)
        {
            this.InitializeComponent();
            MainPage.Define.ProductName = Name;
            UIVersion = Ver;
            // CreateSubKey opens a key that already exists or creates it, so these three chains
            // make sure HKCU\Software\BRIVERIA\ELVAVEL Armoury exists before the last chain opens
            // it for reading.
            RegistryKey BriveriaKey;
            BriveriaKey = Registry.CurrentUser;
            BriveriaKey = BriveriaKey.OpenSubKey("Software", true);
            BriveriaKey = BriveriaKey.CreateSubKey("BRIVERIA");

            BriveriaKey = Registry.CurrentUser;
            BriveriaKey = BriveriaKey.OpenSubKey("Software", true);
            BriveriaKey = BriveriaKey.OpenSubKey("BRIVERIA", true);
            BriveriaKey = BriveriaKey.CreateSubKey("ELVAVEL Armoury");

            BriveriaKey = Registry.CurrentUser;
            BriveriaKey = BriveriaKey.OpenSubKey("Software", true);
            BriveriaKey = BriveriaKey.OpenSubKey("BRIVERIA", true);
            BriveriaKey = BriveriaKey.OpenSubKey("ELVAVEL Armoury", true);
            // Needs a Language value that holds an integer. If the value is missing, GetValue
            // returns null, ToString throws, and the window is not constructed.
            int Lanugage = Convert.ToInt32(BriveriaKey.GetValue("Language").ToString());
            TitleName.Content = MultiLang.getInstance().getLanguageString(Lanugage, "Checking");
            TitleName_Copy.Content = MultiLang.getInstance().getLanguageString(Lanugage, "CHECKING FOR UPDATES");            
        }
        /// <summary>
        /// Walks every product element in Ver.txt and sets ProductName to its name attribute.
        /// ProductName therefore ends up with the name of the last product in the file. XML or file
        /// errors are swallowed, and the reader is closed afterwards.
        /// </summary>
        void GetProduct()
        {
            XR = new XmlTextReader(MainPage.Define.APFILEPATH + "\\Ver.txt");
            XR.XmlResolver = null;
            try
            {
                while (XR.Read())
                {
                    XmlNodeType nType = XR.NodeType;
                    if (nType == XmlNodeType.Element)
                    {

                        if (XR.LocalName == "product")
                        {
                            MainPage.Define.ProductName = XR["name"];
                            // For the driver product, reads ahead to its closing product tag so
                            // that the nested elements are skipped.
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
                    }
                }                               
            }
            catch (System.SystemException)
            {

            }
            XR.Close();

        }

        /// <summary>
        /// Finds the firmware entry in Ver.txt and records its fields in MainPage.Define. It then
        /// downloads and unzips the zip file the entry names. HTTPFWUpdate ends true only if the
        /// unzip succeeds and Claymore.Interface.CheckLiveUpdate returns true. Any exception sets
        /// it to false.
        /// </summary>
        void CheckClaymoreFw()
        {
            String ItemName = string.Empty;
            String Title = string.Empty;
            String Description = string.Empty;
            String Type = string.Empty;
            String OS = string.Empty;
            String Version = string.Empty;
            String Size = string.Empty;
            String Release_date = string.Empty;
            String Zip_path = string.Empty;
            String Execute = string.Empty;
            String Index = string.Empty;

            try
            {
                XR = new XmlTextReader(MainPage.Define.APFILEPATH + "\\Ver.txt");
                XR.XmlResolver = null;
                while (XR.Read())
                {
                    if (XR.LocalName == "product" && XR.NodeType == XmlNodeType.Element)
                    {
                        MainPage.Define.ProductName = XR["name"];
                        // The first product whose name contains "Claymore" starts a scan that runs
                        // to the end of the file. ProductName keeps that product's name. A product
                        // element without a name attribute throws, which lands in the catch and
                        // sets the flag to false.
                        if (XR["name"].Contains("Claymore"))
                        {
                            while (XR.Read())
                            {
                                // Every matching item is parsed, so when several names contain
                                // "ClaymoreFW", the later one's fields overwrite the earlier
                                // one's.
                                if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains("ClaymoreFW"))
                                {
                                    ItemName = XR["name"];

                                    // Reads the item's child elements until the next node named
                                    // "item", which is either this item's end tag or the start of
                                    // the next item.
                                    while (XR.Read())
                                    {

                                        if (XR.LocalName == "description" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            string tid = XR["l_id"];
                                            string ttitle = XR["title"];
                                            // Moves from the start tag to its text node. For
                                            // <version>1.0.3</version>, Value becomes "1.0.3". For
                                            // an empty element, the reader lands on the end tag
                                            // and Value is "".
                                            XR.Read();
                                            Description = XR.Value;
                                        }

                                        if (XR.LocalName == "type" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Type = XR.Value;
                                        }

                                        if (XR.LocalName == "os" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            OS = XR.Value;
                                        }

                                        if (XR.LocalName == "version" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Version = XR.Value;
                                        }

                                        if (XR.LocalName == "size" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Size = XR.Value;
                                        }

                                        if (XR.LocalName == "release-date" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Release_date = XR.Value;
                                        }

                                        if (XR.LocalName == "zip-path" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Zip_path = XR.Value;
                                        }

                                        if (XR.LocalName == "execute" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Execute = XR.Value;
                                        }

                                        if (XR.LocalName == "index" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Index = XR.Value;
                                        }
                                        if (XR.LocalName == "item")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // If no firmware item was found, these fields stay empty. The download below then
                // requests the bare base URL.
                MainPage.Define.HTTPFWType = Type;
                MainPage.Define.HTTPFWItemName = ItemName;
                MainPage.Define.HTTPFWVersion = Version;
                // The zip path is trimmed because it is appended directly to the download URL
                // below.
                MainPage.Define.HTTPFWFILEPATH = Zip_path.Trim();
                MainPage.Define.HTTPFWFILENAME = Description;


                String uri = "http://liveupdate.example/" + MainPage.Define.HTTPFWFILEPATH;
                httpRequest = (HttpWebRequest)WebRequest.Create(uri);
                // 20-second limit to get the response; each read of the body below then has 3
                // seconds before it throws.
                httpRequest.Timeout = 20000;
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                System.IO.Stream responseStream = httpResponse.GetResponseStream();
                responseStream.ReadTimeout = 3000;
                fs = new FileStream(MainPage.Define.APFILEPATH + "FW.zip", FileMode.Create, FileAccess.Write);
                // Unlike the timer's 8,192-byte chunks, the firmware file is copied in one
                // blocking loop on the UI thread.
                byte[] data = new byte[1024000];
                int size;

                while ((size = responseStream.Read(data, 0, data.Length)) > 0)
                {
                    fs.Write(data, 0, size);
                }
                XR.Close();
                fs.Close();
                httpResponse.Close();


                // Extracts into the application folder. On failure the method returns early, so
                // FW.zip is left in place.
                Boolean zipcheck = Claymore.Tools.getInstance().unzip(MainPage.Define.APFILEPATH + "FW.zip", MainPage.Define.APFILEPATH);
                if (zipcheck == false)
                {
                    MainPage.Define.HTTPFWUpdate = false;
                    return;
                }

                // With the files extracted, this interface call decides whether the firmware
                // update goes ahead.
                if (Claymore.Interface.getInstance().CheckLiveUpdate())
                {
                    MainPage.Define.HTTPFWUpdate = true;
                }
                else
                {
                    MainPage.Define.HTTPFWUpdate = false;

                    // When the update is rejected, the CLAYMORE folder under
                    // Documents\BRIVERIA\ELVAVEL\ELVAVEL Armoury is removed with everything in it,
                    // if it exists.
                    DirectoryInfo di = new DirectoryInfo(System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\BRIVERIA\\ELVAVEL\\ELVAVEL Armoury" + "\\CLAYMORE");
                    if (di.Exists)
                        di.Delete(true);
                }
                File.Delete(MainPage.Define.APFILEPATH + "FW.zip");
            }
            catch (System.Exception)
            {
                // Releases whatever was opened before the failure, because the static reader and
                // the shared fields outlive this call.
                if (XR != null)
                {
                    XR.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
                if (httpResponse != null)
                {
                    httpResponse.Close();
                }
                MainPage.Define.HTTPFWUpdate = false;
            }

        }

        /// <summary>
        /// Parses the application ("CysaTo") item from Ver.txt the same way CheckClaymoreFw parses
        /// the firmware item and stores its fields. It then sets HTTPAPUpdate true only when the
        /// server version is newer than MainPage.Define.UIVersion. Nothing is downloaded here.
        /// </summary>
        void CheckClaymoreAp()
        {
            String ItemName = string.Empty;
            String Title = string.Empty;
            String Description = string.Empty;
            String Type = string.Empty;
            String OS = string.Empty;
            String Version = string.Empty;
            String Size = string.Empty;
            String Release_date = string.Empty;
            String Zip_path = string.Empty;
            String Execute = string.Empty;
            String Index = string.Empty;

            try
            {
                XR = new XmlTextReader(MainPage.Define.APFILEPATH + "\\Ver.txt");                
                XR.XmlResolver = null;
                while (XR.Read())
                {
                    if (XR.LocalName == "product" && XR.NodeType == XmlNodeType.Element)
                    {
                        MainPage.Define.ProductName = XR["name"];
                        if (XR["name"].Contains("Claymore"))
                        {
                            while (XR.Read())
                            {
                                // Same item scan as in CheckClaymoreFw, matching names that
                                // contain "CysaTo".
                                if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains("CysaTo"))
                                {
                                    ItemName = XR["name"];

                                    while (XR.Read())
                                    {

                                        if (XR.LocalName == "description" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            string tid = XR["l_id"];
                                            string ttitle = XR["title"];
                                            XR.Read();
                                            Description = XR.Value;
                                        }

                                        if (XR.LocalName == "type" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Type = XR.Value;
                                        }

                                        if (XR.LocalName == "os" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            OS = XR.Value;
                                        }

                                        if (XR.LocalName == "version" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Version = XR.Value;
                                        }

                                        if (XR.LocalName == "size" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Size = XR.Value;
                                        }

                                        if (XR.LocalName == "release-date" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Release_date = XR.Value;
                                        }

                                        if (XR.LocalName == "zip-path" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Zip_path = XR.Value;
                                        }

                                        if (XR.LocalName == "execute" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Execute = XR.Value;
                                        }

                                        if (XR.LocalName == "index" && XR.NodeType == XmlNodeType.Element)
                                        {
                                            XR.Read();
                                            Index = XR.Value;
                                        }
                                        if (XR.LocalName == "item")
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                
                MainPage.Define.HTTPAPType = Type;
                MainPage.Define.HTTPAPItemName = ItemName;
                MainPage.Define.HTTPAPVersion = Version;
                MainPage.Define.HTTPAPFILEPATH = Zip_path.Trim();
                MainPage.Define.HTTPAPDESCRIPTION = Description;
                                
                XR.Close();
                // By this point the timer has already closed the Ver.txt stream; this call closes
                // it again.
                fs.Close();
                // If no item was found, the version is "", which splits into one empty part.
                // Convert.ToInt32 then throws, and the catch sets the flag to false.
                String[] ServerVersion = MainPage.Define.HTTPAPVersion.Split('.');
                String[] LocalVersion = MainPage.Define.UIVersion.Split('.');
                int CalServerVer = 0;
                int CalLocalVer = 0;
                // The first differing part decides, a missing part counting as 0: server 1.2.10
                // against local 1.3.0 stops at 2 against 3.
                for (int i = 0; CalServerVer == CalLocalVer && i < Math.Max(ServerVersion.Length, LocalVersion.Length); i++)
                {
                    CalServerVer = i < ServerVersion.Length ? Convert.ToInt32(ServerVersion[i]) : 0;
                    CalLocalVer = i < LocalVersion.Length ? Convert.ToInt32(LocalVersion[i]) : 0;
                }

                // Only a strictly newer server version sets the flag. Equal versions such as 1.2
                // and 1.2.0 compare equal, because a missing part counts as 0.
                if (CalServerVer > CalLocalVer)
                {
                    MainPage.Define.HTTPAPUpdate = true;
                }
                else
                {
                    MainPage.Define.HTTPAPUpdate = false;
                }
            }
            catch (System.Exception)
            {
                if (XR != null)
                {
                    XR.Close();
                }
                if (fs != null)
                {
                    fs.Close();
                }
                // A non-numeric version part, or any reader error, also ends with the flag false.
                MainPage.Define.HTTPAPUpdate = false;
            }
        }


        /// <summary>
        /// Looks for a driver item newer than UIVersion and reads its version, zip path and execute
        /// name into MainPage.Define. It then sets HTTPDriverUpdate by comparing that version with
        /// UIVersion. If no qualifying entry is found, HTTPDriverUpdate keeps its old value.
        /// </summary>
        void CheckELVAVEL()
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
                    XmlNodeType nType = XR.NodeType;
                    if (nType == XmlNodeType.Element)
                    {

                        if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.Element && XR["name"].Contains("ELVAVEL Armoury Driver"))
                        {
                            MainPage.Define.HTTPDriverItemName = XR["name"];
                            // For "ELVAVEL Armoury Driver 1.05 for Windows", everything from "for"
                            // onward is removed, then the product phrase, and Trim leaves "1.05".
                            // A name without "for" makes Remove(-1) throw, which ends the scan in
                            // the catch.
                            ForIndex = XR["name"].IndexOf("for");
                            ItemVersion = XR["name"].Remove(ForIndex).Replace("ELVAVEL Armoury Driver", "").Trim();
                            // Only entries newer than UIVersion have their details read; older
                            // ones are passed over, and the scan moves to the next element.
                            if (Convert.ToSingle(ItemVersion) > Convert.ToSingle(UIVersion))
                            {
                                while (XR.Read())
                                {
                                    if (XR.LocalName == "type")
                                    {
                                        XR.Read();
                                        MainPage.Define.HTTPDriverType = XR.Value.Trim();
                                        // Records the type either way, but only an "AP" entry
                                        // continues to have its version and paths read.
                                        if (XR.Value.Trim() != "AP")
                                            break;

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
                                                MainPage.Define.HTTPDriverFILEPATH = XR.Value.Trim();
                                            }

                                            if (XR.LocalName == "execute" && XR.NodeType == XmlNodeType.Element)
                                            {
                                                XR.Read();
                                                MainPage.Define.HTTPDriverFILENAME = XR.Value.Trim();
                                            }
                                            // Stops at the item's end tag. The break after this
                                            // loop then ends the type search for this item.
                                            if (XR.LocalName == "item" && XR.NodeType == XmlNodeType.EndElement)
                                            {
                                                break;
                                            }
                                        }
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (System.SystemException)
            {

            }
            XR.Close();

            // An empty version means no newer AP entry was read, and the update flag is left
            // unchanged.
            if (MainPage.Define.HTTPDriverUIVersion != "")
            {
                try
                {
                    // Compares as decimal numbers, so "1.10" counts as 1.1 and is lower than
                    // "1.2".
                    if (Convert.ToDouble(UIVersion) >= Convert.ToDouble(MainPage.Define.HTTPDriverUIVersion))
                    {
                        MainPage.Define.HTTPDriverUpdate = false;
                    }
                    else
                    {
                        MainPage.Define.HTTPDriverUpdate = true;
                    }
                }
                catch (System.SystemException)
                {
                    MainPage.Define.HTTPDriverUpdate = false;
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. It requests the product's .idx file and tries once more if
        /// the first attempt throws. It always ends with checkweb true, so the timer can act on the
        /// result. The response is left open for the timer to read.
        /// </summary>
        void CheckWeb()
        {
            String uri = "";
            // A debug flag selects the Debug rather than the Release folder. Either way the file
            // name is ProductName plus ".idx".
            if (MainPage.Define.updatedebug)
            {
                uri = "http://liveupdate.example/pub/BRIVERIA/LiveUpdate/Debug/Motherboard/" + MainPage.Define.ProductName + ".idx";
            }
            else
            {
                uri = "http://liveupdate.example/pub/BRIVERIA/LiveUpdate/Release/Motherboard/" + MainPage.Define.ProductName + ".idx";
            }
            try
            {
                httpRequest = (HttpWebRequest)WebRequest.Create(uri);
                httpRequest.Timeout = 20000;
                httpResponse = (HttpWebResponse)httpRequest.GetResponse();
                if (httpResponse == null)
                {
                    checkfail = true;
                }
                // Signals the timer. httpResponse must already be assigned at this point, because
                // the timer reads it as soon as it sees this flag.
                checkweb = true;
            }
            catch (System.SystemException)
            {
                // Cleared before the retry, so checkfail reflects only the second attempt.
                checkfail = false;
                try
                {
                    httpRequest = (HttpWebRequest)WebRequest.Create(uri);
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
                    // Both attempts failed. Both flags are set, so the timer closes the window
                    // with a false result.
                    checkweb = true;
                    checkfail = true;
                }
            }
        }         

        /// <summary>
        /// Runs every 10 ms on the UI thread. It turns the spinner and, once the worker has
        /// finished, moves the download forward by one chunk. At the end of the stream it runs the
        /// update check chosen by the flags. The early exits don't stop the timer themselves;
        /// setting DialogResult closes a modal window, and Window_Closing stops the timer.
        /// </summary>
        private void StartListDevice_Tick(object sender, EventArgs e)
        {

            RotateTransform rotation = new RotateTransform();
            rotation.CenterX = 0.5; rotation.CenterY = 0.5;
            if (rotation.Angle == 360)
            {
                rotation.Angle = 0;
                angle = 0;
            }
            // One degree per tick, so at the nominal 100 ticks a second a full turn takes about
            // 3.6 seconds.
            angle = angle + 1;
            rotation.Angle = angle;
            MessageL.RenderTransform = rotation;

            // Until the worker sets checkweb, a tick only animates the spinner.
            if (checkweb == true)
            {
                if (checkfail == true)
                {
                    fs.Close();
                    this.DialogResult = false;
                    return;
                }

                if (httpResponse == null)
                {
                    fs.Close();
                    this.DialogResult = false;
                    return;
                }

                if (httpResponse != null)
                {
                    // Each tick copies at most 8,192 bytes. A 20,000-byte index takes three ticks
                    // (8,192 + 8,192 + 3,616), and a fourth tick reads 0 and finishes.
                    System.IO.Stream responseStream = httpResponse.GetResponseStream();
                    responseStream.ReadTimeout = 3000;
                    byte[] data = new byte[8192];

                    int size = 0;
                    try
                    {
                        // A read that throws, for example after the 3-second read timeout, closes
                        // the file and the response and ends with a false result.
                        size = responseStream.Read(data, 0, data.Length);
                    }
                    catch (System.SystemException)
                    {
                        fs.Close();
                        httpResponse.Close();
                        this.DialogResult = false;
                        return;
                    }
                    if (size > 0)
                    {
                        fs.Write(data, 0, size);
                    }
                    // A read of 0 means the index is fully written. The file is closed before it
                    // is parsed, and the timer is stopped so this block runs only once.
                    if (size == 0)
                    {//下載完成
                        fs.Close();
                        httpResponse.Close();
                        StartListDevice.Stop();
                        // The flags are read as they stood before the check runs, and decide which
                        // check runs. The firmware check takes precedence. If neither flag is set,
                        // the result is false without any parsing.
                        if (MainPage.Define.HTTPFWUpdate)
                        {
                            CheckClaymoreFw();
                            if(!MainPage.Define.HTTPFWUpdate)
                            {
                                //更新失敗，刪除Ver.txt
                                File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                                this.DialogResult = false;
                                return;
                            }
                        }
                        else
                        {
                            if (MainPage.Define.HTTPAPUpdate)
                            {
                                CheckClaymoreAp();
                                if (!MainPage.Define.HTTPAPUpdate)
                                {
                                    //更新失敗，刪除Ver.txt
                                    File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                                    this.DialogResult = false;
                                    return;
                                }
                            }
                            else
                            {
                                //更新失敗，刪除Ver.txt
                                File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                                this.DialogResult = false;
                                return;
                            }
                        }

                        //Ver.txt解析成功，刪除檔案
                        File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                        // Ver.txt is deleted on every completed path; true is returned only when
                        // the chosen check kept its flag set.
                        this.DialogResult = true;                        
                    }
                }
                else
                {//下載Ver.txt失敗
                    fs.Close();
                    File.Delete(MainPage.Define.APFILEPATH + "Ver.txt");
                    this.DialogResult = false;
                }
            }
        }


        /// <summary>
        /// Sets the on-screen text, then starts the download. The Ver.txt stream must be open
        /// before the worker and timer start, because the timer writes to fs.
        /// </summary>
        private void MessageL_Loaded(object sender, RoutedEventArgs e)
        {
            Lan.Language.LanguageSelect(1033,false);
            Lan.Language.PathText();            
            Lan.Language.LanguageSelect(0,true);
            Lan.Language.SetText(Main.Children);
            Lan.Language.PathText();           

            // 10 ms tick. This interval sets both the spinner speed and the chunked download rate.
            StartListDevice.Interval = new TimeSpan(0, 0, 0, 0, 10);
            StartListDevice.Tick += new EventHandler(StartListDevice_Tick);

            checkfail = false;
            checkweb = false;
            Directory.CreateDirectory(MainPage.Define.APFILEPATH);
            // FileMode.Create truncates any Ver.txt left from an earlier run, so only the new
            // download is parsed.
            fs = new FileStream(MainPage.Define.APFILEPATH + "\\Ver.txt", FileMode.Create, FileAccess.ReadWrite);
            // Guards against a second worker if Loaded fires again.
            if (weblink == null)
            {
                weblink = new Thread(CheckWeb);
                weblink.Start();
            }
            StartListDevice.Start();            
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)        {
            // Stops the timer so that it no longer reads or writes the shared stream after the
            // window closes.
            StartListDevice.Stop();
        }
    }
}
