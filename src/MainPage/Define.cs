/*
 * Holds the state that the main window, the pop-ups and Functions share as static fields: the
 * selected mouse and its files, the versions found by the online check and its update flags, and
 * the user folder that the version file and the downloads go to.
 */
using System;

namespace MainPage
{
    class Define
    {
        /// <summary>
        /// The user's Documents folder plus the app's subfolder, ending in a backslash; Ver.txt and
        /// the downloaded zips are written here.
        /// </summary>
        internal static string APFILEPATH = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\BRIVERIA\ELVAVEL\ELVAVEL Armoury\";
        /// <summary>
        /// Name given to a device whose product or manufacturer string is empty.
        /// </summary>
        internal static string BasicMouse = "USB Mouse";
        internal static string ISPDLL = APFILEPATH + "ISP.dll";

        internal static string MouseName = "";
        internal static string UpdateName = "";
        internal static string MouseVerPNG = "";
        internal static string MouseDevice = "";
        internal static string HIDDevice = "";
        internal static string FWVersion = "";
        internal static string FWFolder = "";
        internal static string Dllpath = "";
        internal static string ChildAPVer = "";
        internal static string uptoolpath = "";
        internal static string UIVersion = "";
        internal static string ProductName = "";

        internal static string HTTPDriverType = "";
        internal static string HTTPDriverItemName = "";
        internal static string HTTPDriverUIVersion = "";
        internal static string HTTPDriverFILEPATH = "";
        internal static string HTTPDriverFILENAME = "";
        internal static string HTTPAPType = "";
        internal static string HTTPAPItemName = "";
        internal static string HTTPAPVersion = "";
        internal static string HTTPAPFILEPATH = "";
        internal static string HTTPAPFILENAME = "";
        internal static string HTTPFWType = "";
        internal static string HTTPFWItemName = "";
        internal static string HTTPFWVersion = "";
        internal static string HTTPFWFILEPATH = "";
        internal static string HTTPFWFILENAME = "";

        internal static bool HTTPDriverUpdate = false;
        internal static bool HTTPAPUpdate = false;
        internal static bool HTTPFWUpdate = false;
        internal static bool DownloadFail = false;
        internal static bool Lanchange = false;
        internal static bool updatedebug = false;

        internal static double Top;
        internal static double Left;
        /// <summary>
        /// Milliseconds waited after each feature report; VersionSelect sets it for the 0x29xx
        /// family.
        /// </summary>
        internal static int CommandDelay = 15;
        internal static NativeMethods.HIDD_ATTRIBUTES CompareDevice;
    }
}
