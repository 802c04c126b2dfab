/*
 * Finds the supported mouse among the HID device interfaces listed through SetupAPI.
 * ListForHidDevice drives the search: GetDevicePath turns each enumerated interface into a path,
 * GetDevice opens a path and reads its attributes and, through GetDeviceCapabilities, its
 * capabilities. The paths are then filtered by feature report length, vendor and product text, the
 * mi_00 interface and version number. Results pass through static fields that every GetDevice call
 * overwrites, so Attributes and OpenCapabilities only describe the latest path opened.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace MainPage
{
    class HIDFunction
    {
        #region ==參數==

        #region HID訊號
        static Guid HID_GUID = new Guid("{0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30}}");
        #endregion
        #region 抓取設備資訊
        /// <summary>
        /// Candidate device paths, cleared and refilled by every ListForHidDevice call and shrunk
        /// in place by its filters.
        /// </summary>
        internal static ArrayList CandidatePaths = new ArrayList();
        internal static ArrayList KBstr = new ArrayList();
        internal static NativeMethods.HidCaps OpenCapabilities;
        internal static NativeMethods.HIDD_ATTRIBUTES Attributes;
        #endregion
        #region 抓取VID、PID、SN、ProductName
        /// <summary>
        /// Handle from the latest CreateFile; GetDevice closes it only for FunctionNum 1 or 2.
        /// </summary>
        internal static IntPtr OpenHIDHandle = IntPtr.Zero;
        /// <summary>
        /// These five lists run parallel to the mi_00 paths: entry i of each describes the same
        /// device.
        /// </summary>
        internal static ArrayList DeviceVID = new ArrayList();
        internal static ArrayList DevicePID = new ArrayList();
        internal static ArrayList DeviceSN = new ArrayList();
        internal static ArrayList DeviceName = new ArrayList();
        internal static ArrayList DeviceMName = new ArrayList();
        #endregion
        #region 抓取Report
        static IntPtr PreparsedData = IntPtr.Zero;
        #endregion
        #endregion

        #region ==HID設備尋找==
        internal static ArrayList[] ListForHidDevice()
        {
            string DevicePath = "";
            bool Success;
            int Index = 0;
            NativeMethods.DeviceInterfaceData oInterface = new NativeMethods.DeviceInterfaceData();
            IntPtr hInfoSet = NativeMethods.SetupDiGetClassDevs(ref HID_GUID, null, IntPtr.Zero, 18);

            // The structure's size field has to match its layout for the process bitness; any
            // other pointer size returns null, so callers must allow for null.
            if (IntPtr.Size == 8)//64位元系統初始化結構長度
                oInterface.Size = 32;
            else if (IntPtr.Size == 4)//32位元系統初始化結構長度
                oInterface.Size = 28;
            else//若非32和64位元系統則結束方法
                return null;

            // Index 0 is fetched first, and the loop asks for each next index until a call fails;
            // if nothing is found, CandidatePaths stays empty.
            Success = NativeMethods.SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref HID_GUID, (uint)Index, ref oInterface);
            CandidatePaths.Clear();

            
            do
            {
                if (Success)
                {
                    DevicePath = GetDevicePath(hInfoSet, ref oInterface);
                    CandidatePaths.Add(DevicePath);     //組合裝置識別碼
                    Index = Index + 1;       //將Index加1準備找下個裝置
                    Success = NativeMethods.SetupDiEnumDeviceInterfaces(hInfoSet, 0, ref HID_GUID, (uint)Index, ref oInterface);//尋找目前電腦上其他裝置
                }
            }
            while (Success);
            NativeMethods.SetupDiDestroyDeviceInfoList(hInfoSet);

            // Drops paths reporting no feature report length, including ones that failed to open,
            // since GetDevice resets OpenCapabilities before reading. Both branches step i back
            // one so the entry shifted into slot i is checked next; removing at i = 0 sets i to
            // -1, and the loop brings it back to 0.
            for(int i = 0 ; i < CandidatePaths.Count ; i++)
            {
                Define.CompareDevice = GetDevice(CandidatePaths[i], 2);
                if (OpenCapabilities.FeatureReportByteLength == 0)
                {
                    CandidatePaths.RemoveAt(i);
                    if(i == 0)
                    {
                        i = -1;
                    }
                    else
                    {
                        i--;
                    }
                }
            }

            // A path stays if it contains any VIDAry text as a case-sensitive substring; e.g. a
            // path holding "12cf" fails at j = 0, matches at j = 1 and is kept, while a path
            // matching none is removed when j reaches the last entry.
            for(int i = 0 ; i < CandidatePaths.Count ; i++)
            {
                for(int j = 0 ; j < ShareCode.VIDAry.Length ; j++)
                {
                    if (CandidatePaths[i].ToString().Contains(ShareCode.VIDAry[j]))
                    {
                        break;
                    }
                    else if(j + 1 == ShareCode.VIDAry.Length)
                    {   
                        CandidatePaths.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            // Same test against PIDAry.
            for (int i = 0; i < CandidatePaths.Count ; i++)
            {
                for (int j = 0; j < ShareCode.PIDAry.Length; j++)
                {
                    if (CandidatePaths[i].ToString().Contains(ShareCode.PIDAry[j]))
                    {
                        break;
                    }
                    else if (j + 1 == ShareCode.PIDAry.Length)
                    {
                        CandidatePaths.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }

            // Cleared here because GetDevice with FunctionNum 1 appends to DeviceName and
            // DeviceMName below.
            DeviceVID.Clear();
            DevicePID.Clear();
            DeviceSN.Clear();
            DeviceName.Clear();
            DeviceMName.Clear();

            ArrayList strKB = new ArrayList();
            ArrayList Mi00Paths = new ArrayList();

            for (int i = 0; i < CandidatePaths.Count; i++)//MI_00是鍵盤
            {
                if (CandidatePaths[i].ToString().Contains("mi_00"))
                {
                    // Only the side effects are used: OpenCapabilities is refreshed and
                    // Functions.VersionSelect runs for this path.
                    GetDevice(CandidatePaths[i], 2);
                    Mi00Paths.Add(CandidatePaths[i]);
                    CandidatePaths.RemoveAt(i);
                    i--;
                }
            }
            for (int i = 0; i < CandidatePaths.Count; i++)
            {
                if (CandidatePaths[i].ToString().Contains("col03"))
                {
                    strKB.Add(CandidatePaths[i]);
                    CandidatePaths.RemoveAt(i);
                    i--;
                }
            }

            for (int i = 0; i < Mi00Paths.Count; i++)
            {
                // FunctionNum 1 appends the name and manufacturer name during the call, and VID,
                // PID and version are added next, so all five lists gain one entry per mi_00 path.
                Define.CompareDevice = GetDevice(Mi00Paths[i], 1);

                DeviceVID.Add(Define.CompareDevice.VendorID);
                DevicePID.Add(Define.CompareDevice.ProductID);
                DeviceSN.Add(Define.CompareDevice.VersionNumber);
            }

            // Keeps a device only if its version number is in SNAry; e.g. 0x2901 matches at j = 0,
            // whereas a version matching none removes index i from the mi_00 paths and all five lists
            // together, and from strKB the first col03 path of the same VID and PID, if any.
            for (int i = 0; i < Mi00Paths.Count; i++)
            {
                for (int j = 0; j < ShareCode.SNAry.Length; j++)
                {
                    if (Convert.ToInt32(DeviceSN[i]) == ShareCode.SNAry[j])
                    {
                        break;
                    }
                    else if (j + 1 == ShareCode.SNAry.Length)
                    {
                        for (int k = 0; k < strKB.Count; k++)
                        {
                            if (strKB[k].ToString().StartsWith(Mi00Paths[i].ToString().Remove(Mi00Paths[i].ToString().IndexOf("mi_00"))))
                            {
                                strKB.RemoveAt(k);
                                break;
                            }
                        }
                        Mi00Paths.RemoveAt(i);
                        DeviceName.RemoveAt(i);
                        DeviceMName.RemoveAt(i);
                        DeviceVID.RemoveAt(i);
                        DevicePID.RemoveAt(i);
                        DeviceSN.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
            // Layout: 0 mi_00 paths, 1 names, 2 manufacturer names, 3 VIDs, 4 PIDs, 5 versions, 6
            // col03 paths. Entries 1 to 5 are the static lists themselves, so the next call clears
            // them under the caller.
            ArrayList[] Arr = new ArrayList[7];
            Arr[0] = Mi00Paths;
            Arr[1] = DeviceName;
            Arr[2] = DeviceMName;
            Arr[3] = DeviceVID;
            Arr[4] = DevicePID;
            Arr[5] = DeviceSN;
            Arr[6] = strKB;


            return Arr;


        }



        #endregion    

        #region ==HID裝置資訊抓取==
        //使用CreateFile函式與裝置路徑開啟裝置取得裝置識別碼
        internal static string GetDevicePath(IntPtr hInfoSet, ref NativeMethods.DeviceInterfaceData oInterface)
        {
            uint Required = 0;
            NativeMethods.DeviceInterfaceDetailData oDetail = new NativeMethods.DeviceInterfaceDetailData();
            if (IntPtr.Size == 4) oDetail.Size = 5;
            else if (IntPtr.Size == 8) oDetail.Size = 8;
            // The first call, with no buffer, is expected to fail and report the needed size in
            // Required; only that failure followed by a successful second call returns a path, and
            // anything else returns null.
            if (!NativeMethods.SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, IntPtr.Zero, 0, ref Required, IntPtr.Zero) && 
                NativeMethods.SetupDiGetDeviceInterfaceDetail(hInfoSet, ref oInterface, ref oDetail, Required, ref Required, IntPtr.Zero)) return oDetail.DevicePath;
            else return null;
        }
        internal static NativeMethods.HIDD_ATTRIBUTES GetDevice(object DevicePath, int FunctionNum)
        {
            // Reset on every call, so an empty path returns zeroed attributes without opening
            // anything.
            Attributes = new NativeMethods.HIDD_ATTRIBUTES();
            if (DevicePath.ToString().Length > 0)
            {
                OpenHIDHandle = NativeMethods.CreateFile(DevicePath.ToString(), 0, 3, IntPtr.Zero, 3, 0xC0000000, IntPtr.Zero);
                Attributes.Size = Marshal.SizeOf(Attributes);
                NativeMethods.HidD_GetAttributes(OpenHIDHandle, out Attributes);
                // Runs for every opened path with the codes just read, whatever FunctionNum is.
                Functions.VersionSelect(Attributes.VendorID, Attributes.ProductID, Attributes.VersionNumber);
                // 0 reads capabilities and leaves the handle open; 1 also collects product and
                // manufacturer names while the handle is open, then closes it; 2 reads
                // capabilities and closes; other values read only attributes and leave the handle
                // open.
                switch (FunctionNum)
                {
                    case 0:
                        OpenCapabilities = new NativeMethods.HidCaps();
                        GetDeviceCapabilities(OpenHIDHandle);
                        break;
                    case 1:
                        OpenCapabilities = new NativeMethods.HidCaps();
                        GetDeviceCapabilities(OpenHIDHandle);
                        DeviceName.Add(Functions.GetPName());
                        DeviceMName.Add(Functions.GetMName());
                        Functions.CloseHandle(OpenHIDHandle);
                        break;
                    case 2:
                        OpenCapabilities = new NativeMethods.HidCaps();
                        GetDeviceCapabilities(OpenHIDHandle);
                        Functions.CloseHandle(OpenHIDHandle);
                        break;
                    default:
                        break;
                }
                return Attributes;
            }
            else
            {
                return new NativeMethods.HIDD_ATTRIBUTES();//回传空值
            }
        }
        //取得HID裝置訊息
        internal static void GetDeviceCapabilities(IntPtr DeviceHandle)
        {
            // Works on the static OpenHIDHandle, not DeviceHandle, so GetDevice must store the
            // handle there first; every caller here passes that same handle.
            PreparsedData = IntPtr.Zero;
            try
            {
                // -1 is the invalid handle value from a failed CreateFile; skipping leaves
                // OpenCapabilities as the caller reset it, with every length zero.
                if ((int)OpenHIDHandle != -1)
                {
                    NativeMethods.HidD_GetPreparsedData(OpenHIDHandle, ref PreparsedData);                 
                    NativeMethods.HidP_GetCaps(PreparsedData, ref OpenCapabilities);
                    // The preparsed data is freed straight after HidP_GetCaps, so only the copied
                    // capabilities outlive this call.
                    NativeMethods.HidD_FreePreparsedData(ref PreparsedData);                  
                }
            }
            catch (AccessViolationException)
            {
                return;
            }
        }
        //移除不需要的裝置
        private static void RemoveAtDevice(int Address)
        {
            CandidatePaths.RemoveAt(Address);
            DeviceName.RemoveAt(Address);
            DeviceMName.RemoveAt(Address);
            DeviceVID.RemoveAt(Address);
            DevicePID.RemoveAt(Address);
            DeviceSN.RemoveAt(Address);
        }
        #endregion
    }
}
