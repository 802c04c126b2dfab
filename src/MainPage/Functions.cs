/*
 * Static helpers for a HID mouse and keyboard settings tool. They send and read HID feature
 * reports to read and write single EEPROM and SRAM bytes, read device strings and GUIDs, drive an
 * LED flash cycle, and convert data files between a bin layout and an address-tagged dat layout.
 * They also map virtual-key codes to scan-code pairs, register raw input and parse a version XML
 * file for update checks. VersionSelect must run first, because it fills the command strings,
 * report ID and buffer offsets that Send, FlashLED and ReadWriteByte read. Each device call opens
 * HIDFunction.OpenHIDHandle through HIDFunction.GetDevice, uses it, waits and closes it again.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;
using System.Net;
namespace MainPage
{
    /// <summary>
    /// All members are static. Buffers, the stopwatch and the XML reader live in static fields, so
    /// each call overwrites what the previous call left in them.
    /// </summary>
    class Functions
    {
        #region 官方使用
        /// <summary>
        /// Target time in stopwatch milliseconds that DelayTime spins until; only meaningful during
        /// a DelayTime call.
        /// </summary>
        private static long WatchTemp = 0;
        /// <summary>
        /// Never reset, only stopped and restarted, so its elapsed time keeps growing across
        /// DelayTime calls; DelayTime measures relative to the current value, so the growth does no
        /// harm.
        /// </summary>
        private static Stopwatch WatchTime = new Stopwatch();
        /// <summary>
        /// Receive buffer for the HID manufacturer and product strings; GetMName and GetPName
        /// replace it with a fresh zeroed array of the same 127 bytes before each read.
        /// </summary>
        private static byte[] Pstr = new byte[127];
        private static string ShowPStr = "";
        /// <summary>
        /// Buffer size in bytes passed to the native string calls; it matches the 127-byte Pstr
        /// allocation.
        /// </summary>
        private static uint length = 127;
        /// <summary>
        /// Index of the data byte in a GetFeature reply: MDataADD for EEPROM reads, SDataADD for
        /// SRAM reads. Both are reset by VersionSelect.
        /// </summary>
        internal static int MDataADD = 2, SDataADD = 2;
        /// <summary>
        /// Buffer indices ReadWriteByte uses for an EEPROM request: MWriteH takes the address high
        /// byte, MReadL the low byte and MRWRD the byte to write. With the defaults 4/2/3, address
        /// 0x1234 and data 0x5A give Buffer[2]=0x34, Buffer[3]=0x5A, Buffer[4]=0x12.
        /// </summary>
        internal static int MWriteH = 4;
        internal static int MReadL = 2;
        internal static int MRWRD = 3;
        /// <summary>
        /// -1 stands for "no RAM address byte"; VersionSelect copies these into RAMHiByte and
        /// RAMLowByte.
        /// </summary>
        private static int NoneRAMHiByte = -1;
        private static int NoneRAMLowByte = -1;
        /// <summary>
        /// Outcome of the last HidD_SetFeature call, shared by SetFeature and HIDSetFeature.
        /// </summary>
        private static bool result;
        /// <summary>
        /// FeatureNames[i] is the label for the command string FeatureArr[i]; both arrays are
        /// replaced together by VersionSelect and must stay the same length and order.
        /// </summary>
        internal static string[] FeatureNames;
        internal static string[] FeatureArr;
        internal static int eepromlength;
        /// <summary>
        /// FlashLED sends FlashCommand and FlashCommand_2 alternately, then LEDReset at the end of
        /// a cycle; all three use the comma-separated hex format Send parses.
        /// </summary>
        internal static string FlashCommand;
        internal static string FlashCommand_2;
        internal static string LEDReset;
        internal static string UpFirmware;
        internal static int CreateCount = 0;
        internal static string ChipName;
        internal static int MainVersion = 0;
        internal static int RAMHiByte;
        internal static int RAMLowByte;
        /// <summary>
        /// Report ID written into byte 0 of every GetFeature buffer that ReadWriteByte requests.
        /// </summary>
        internal static byte ReportID;
        /// <summary>
        /// Counts FlashLED calls in the current cycle, from 0 up to 6; FlashLED resets it to 0 when
        /// a cycle ends or the device path is empty.
        /// </summary>
        internal static int FlashLEDTIMES = 0;
        internal static int ProgressValue = 0;
        internal static int EvvezoUpdateStatus = 0;
        internal static bool PlugDevice = false;
        #region 檢查是否有網路
        /// <summary>
        /// Results of CheckWeb: checkweb becomes true once CheckWeb has finished, whatever the
        /// outcome, and checkfail reports whether it failed.
        /// </summary>
        internal static bool checkfail = false;
        internal static bool checkweb = false;
        /// <summary>
        /// One XML reader shared by GetProduct and the Check methods; each of them creates a new
        /// reader on Ver.txt and closes it before returning.
        /// </summary>
        private static System.Xml.XmlTextReader XR;
        private static string ItemVersion;
        private static int ForIndex;
        /// <summary>
        /// Request and response of the most recent CheckWeb attempt; they stay in these fields
        /// after CheckWeb returns.
        /// </summary>
        internal static System.Net.HttpWebRequest httpRequest;
        internal static System.Net.HttpWebResponse httpResponse;
        #endregion
        /// <summary>
        /// Only firmware versions 10496..10649 (0x2900..0x2999) are handled. For any other Version
        /// no field is touched, so the values from an earlier call, or the field defaults, stay in
        /// force.
        /// </summary>
        internal static void VersionSelect(int VID, int PID, int Version)
        {
            #region 烈焰
            if (Version >= 10496 && Version <= 10649)
            {
                // This local array shadows the static field of the same name; the Functions.
                // prefix on the next line is what stores it into the static field.
                string[] FeatureNames = { "重新啟動滑鼠", "載入新設定值", "停止執行Script", "進入功能測試模式", 
                "退出功能測試模式", "關閉所有LED燈號", "開啟所有LED燈號", "關閉單一LED燈號", 
                "開啟單一LED燈號", "重新讀取LED設定", "切換滑鼠組態設定"};
                Functions.FeatureNames = FeatureNames;
                // Each entry is a command in Send's "hex,hex,..." format. Send splits with
                // RemoveEmptyEntries, so a trailing comma adds no byte.
                string[] FeatureArr = { "00,C4,01", "00,C4,00", "00,C4,02",
                "00,C4,06,01", "00,C4,06,00", "00,C4,03,03,00", 
                "00,C4,03,03,01", "00,C4,03,00 ", "00,C4,03,01,", "00,C4,03,03,03", "00,C4,07,"};
                Functions.FeatureArr = FeatureArr;
                ReportID = 0x0;
                Functions.eepromlength = 16384;
                // FlashCommand, FlashCommand_2 and LEDReset repeat FeatureArr entries 5, 6 and 9,
                // so FlashLED sends the same bytes as those feature menu items.
                Functions.FlashCommand = "00,C4,03,03,00";
                Functions.FlashCommand_2 = "00,C4,03,03,01";
                Functions.LEDReset = "00,C4,03,03,03";
                Functions.UpFirmware = "00,C4,05";
                ChipName = UpdateFirmware.UpFirmwareNArr[0];
                Functions.RAMHiByte = NoneRAMHiByte;
                Functions.RAMLowByte = NoneRAMLowByte;
                Functions.MainVersion = 1;
                // Number of milliseconds SetFeature and GetFeature spin in DelayTime after each
                // device call.
                Define.CommandDelay = 15;
                // These reset the offsets to the values the field initializers also use, so a
                // later selection starts from this layout again.
                MDataADD = 2;
                SDataADD = 2;
                MWriteH = 4;
                MReadL = 2;
                MRWRD = 3;
            }
            #endregion
        }
        /// <summary>
        /// Returns a zeroed read request of Length bytes whose first two bytes depend on the
        /// firmware version SN. Listed versions get 00 DF, 0xE gets 01 80, and any other version
        /// only has byte 0 set to 0. Length 0 returns an empty array. Length 1 with a listed SN
        /// throws IndexOutOfRangeException when Buffer[1] is written.
        /// </summary>
        internal static byte[] RBuffer(int SN, int Length)
        {
            byte[] Buffer = new byte[Length];
            if (Buffer.LongLength > 0)
            {
                // SN is compared as a plain int, so these hex literals must match
                // HIDFunction.Attributes.VersionNumber exactly; 0x710 and 0x711 are 1808 and 1809,
                // not decimal 710 and 711.
                switch (SN)
                {
                    case 0x1:
                    case 0x603:
                    case 0x604:
                    case 0x704:
                    case 0x705:
                    case 0x706:
                    case 0x707:
                    case 0x708:
                    case 0x709:
                    case 0x710:
                    case 0x711:
                    case 0x801:
                    case 0x901:
                    case 0x1001:
                    case 0x1202:
                    case 0x1203:
                    case 0x1204:
                    case 0x1205:
                    case 0x1206:
                    case 0x1207:
                    case 0x1208:
                    case 0x1301:
                    case 0x1401:
                    case 0x1402:
                    case 0x1501:
                    case 0x1502:
                    case 0x1503:
                    case 0x1504:
                    case 0x1701:
                    case 0x1801:
                    case 0x1802:
                    case 0x1901:
                    case 0x2001:
                    case 0x2002:
                    case 0x2200:
                    case 0x2301:
                        Buffer[0] = 0x00;
                        Buffer[1] = 0xdf;
                        break;
                    case 0xe:
                        Buffer[0] = 0x01;
                        Buffer[1] = 0x80;
                        break;
                    default:
                        Buffer[0] = 0x00;
                        break;
                }
            }
            return Buffer;
        }
        /// <summary>
        /// Write-side twin of RBuffer with the same version list. The second header byte is one
        /// lower than the read header: DE instead of DF, and 7F instead of 80 for version 0xE.
        /// </summary>
        internal static byte[] WBuffer(int SN, int Length)
        {
            byte[] Buffer = new byte[Length];
            if (Buffer.LongLength > 0)
            {
                switch (SN)
                {
                    case 0x1:
                    case 0x603:
                    case 0x604:
                    case 0x704:
                    case 0x705:
                    case 0x706:
                    case 0x707:
                    case 0x708:
                    case 0x709:
                    case 0x710:
                    case 0x711:
                    case 0x801:
                    case 0x901:
                    case 0x1001:
                    case 0x1202:
                    case 0x1203:
                    case 0x1204:
                    case 0x1205:
                    case 0x1206:
                    case 0x1207:
                    case 0x1208:
                    case 0x1301:
                    case 0x1401:
                    case 0x1402:
                    case 0x1501:
                    case 0x1502:
                    case 0x1503:
                    case 0x1504:
                    case 0x1701:
                    case 0x1801:
                    case 0x1802:
                    case 0x1901:
                    case 0x2001:
                    case 0x2002:
                    case 0x2200:
                    case 0x2301:
                        Buffer[0] = 0x00;
                        Buffer[1] = 0xde;
                        break;
                    case 0xe:
                        Buffer[0] = 0x01;
                        Buffer[1] = 0x7f;
                        break;
                    default:
                        Buffer[0] = 0x00;
                        break;
                }
            }
            return Buffer;
        }
        /// <summary>
        /// Parses a hex address string of up to four digits into 0..0xFFFF: the last two characters
        /// give the low byte, and the characters before them the high byte. Example: "1A3" gives
        /// low "A3" = 163 and high "1" = 1, so 163 + 256 = 419. A string longer than four
        /// characters keeps only its last two digits, so "12345" gives 0x45 = 69. A non-hex
        /// character returns -1.
        /// </summary>
        internal static int WRByte(string Address)
        {
            try
            {
                string[] Addr = new string[2];
                // A single character is used on its own as the low byte; the high byte is read
                // only when the string is three or four characters long.
                if (Address.Length == 1)
                {
                    Addr[0] = Address.Substring(Address.Length - 1);
                }
                else if (Address.Length >= 2)
                {
                    Addr[0] = Address.Substring(Address.Length - 2);
                }
                byte LowByte = Convert.ToByte(Addr[0], 16);
                byte HighByte = 0;
                if (Address.Length == 3)
                {
                    Addr[1] = Address.Substring(0, 1);
                    HighByte = Convert.ToByte(Addr[1], 16);
                }
                else if (Address.Length == 4)
                {
                    Addr[1] = Address.Substring(0, 2);
                    HighByte = Convert.ToByte(Addr[1], 16);
                }
                // Combines the two bytes little-endian style: low + high × 256.
                return (Convert.ToInt32(LowByte) + (Convert.ToInt32(HighByte) * 256));
            }
            catch (System.FormatException)
            {
                return (-1);
            }
            catch (System.ArithmeticException)
            {
                return (-1);
            }
        }
        /// <summary>
        /// Reads the manufacturer string of the device currently held in HIDFunction.OpenHIDHandle,
        /// so the handle must be open before this call. HID strings arrive as UTF-16. Each nonzero
        /// byte is decoded on its own, so an ASCII name stored as 'M',0,'x',0 comes out as "Mx".
        /// </summary>
        internal static string GetMName()
        {
            Pstr = new Byte[Pstr.Length];
            NativeMethods.HidD_GetManufacturerString(HIDFunction.OpenHIDHandle, Pstr, length);
            ShowPStr = string.Empty;
            // The loop stops one short of the buffer end, so byte 126 is never copied.
            for (int i = 0; i < Pstr.Length - 1; i++)
            {
                if (Pstr[i] != 0)
                {
                    ShowPStr = ShowPStr + System.Text.Encoding.GetEncoding("BIG5").GetString(Pstr, i, 1);
                }
            }
            if (ShowPStr.Length > 0)
            {
                // An empty result and this exact two-character reply are both replaced by
                // Define.BasicMouse.
                if (ShowPStr.CompareTo("\t\x0004") != 0)
                {
                    return ShowPStr;
                }
                else
                {
                    return Define.BasicMouse;
                }
            }
            else
            {
                return Define.BasicMouse;
            }
        }
        /// <summary>
        /// Same steps as GetMName, but reads the product string; it shares the Pstr and ShowPStr
        /// fields with GetMName, so each call overwrites the other's buffer.
        /// </summary>
        internal static string GetPName()
        {
            Pstr = new Byte[Pstr.Length];
            NativeMethods.HidD_GetProductString(HIDFunction.OpenHIDHandle, Pstr, length);
            ShowPStr = string.Empty;
            for (int i = 0; i < Pstr.Length - 1; i++)
            {
                if (Pstr[i] != 0)
                {
                    ShowPStr = ShowPStr + System.Text.Encoding.GetEncoding("BIG5").GetString(Pstr, i, 1);
                }
            }
            if (ShowPStr.Length > 0)
            {
                if (ShowPStr.CompareTo("\t\x0004") != 0)
                {
                    return ShowPStr;
                }
                else
                {
                    return Define.BasicMouse;
                }
            }
            else
            {
                return Define.BasicMouse;
            }
        }
        /// <summary>
        /// Busy-waits for Delay milliseconds on the calling thread, so the caller is blocked and
        /// one CPU core spins for that time. Example: if the stopwatch already shows 1000 ms and
        /// Delay is 15, the loop runs until it reaches 1015. A Delay of zero or less returns after
        /// one check.
        /// </summary>
        internal static void DelayTime(long Delay)
        {
            // Stopwatch.Start resumes without resetting, so WatchTemp must be read from the
            // current elapsed time rather than assumed to be 0.
            WatchTemp = 0; WatchTime.Stop(); WatchTime.Start();
            WatchTemp = WatchTime.ElapsedMilliseconds;
            WatchTemp = WatchTemp + Delay;
            do
            {
            } while (WatchTemp > WatchTime.ElapsedMilliseconds);
        }
        /// <summary>
        /// Makes sure a file exists at Define.ISPDLL, creating an empty one if needed. An
        /// IOException is shown in a message box; other exception types, such as access denied, are
        /// not caught here.
        /// </summary>
        internal static void ISPDLLLoad()
        {
            try
            {
                if (!File.Exists(Define.ISPDLL))
                {
                    new FileStream(Define.ISPDLL, FileMode.OpenOrCreate).Close();
                }
            }
            catch (IOException ex)
            {
                System.Windows.Forms.MessageBox.Show("錯誤訊息:" + ex.Message, "IOException例外");
            }
        }
        /// <summary>
        /// Sends one feature report to the device at DevicePath, then waits Define.CommandDelay and
        /// closes the handle. It returns the native result, or false for an empty path without
        /// touching the device.
        /// </summary>
        internal static bool SetFeature(byte[] SFBuffer, object DevicePath)
        {
            if (DevicePath.ToString().Length > 0)
            {
                HIDFunction.GetDevice(DevicePath, 0);
                // The report length is known only once GetDevice has opened the device, so the
                // resize comes after it. The buffer only ever grows: a 4-byte command with a
                // 9-byte report length is padded with 5 zeros. Because SFBuffer is passed by
                // value, the caller's array is not resized.
                Array.Resize(ref SFBuffer, Math.Max(SFBuffer.Length, HIDFunction.OpenCapabilities.FeatureReportByteLength));
                result = NativeMethods.HidD_SetFeature(HIDFunction.OpenHIDHandle, SFBuffer, HIDFunction.OpenCapabilities.FeatureReportByteLength);
                Functions.DelayTime(Define.CommandDelay);
                Functions.CloseHandle(HIDFunction.OpenHIDHandle);
                return (result);
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Sends a feature report and polls for a reply, up to five attempts. Each attempt sets the
        /// feature, closes the handle, waits 150 ms and reads report ReturnID from HIDDevicePath.
        /// It stops when the reply byte at Checkbyte is 0xB0; otherwise it returns the fifth reply.
        /// An empty DevicePath returns ReturnLength zero bytes.
        /// </summary>
        internal static byte[] HIDSetFeature(byte[] SFBuffer, object DevicePath, object HIDDevicePath, int ReturnLength, byte ReturnID, int Checkbyte)
        {
            int i = 0;
            byte[] ReturnByte = new byte[ReturnLength];
            if (DevicePath.ToString().Length > 0)
            {
                do
                {
                    i++;
                    HIDFunction.GetDevice(DevicePath, 0);
                    Array.Resize(ref SFBuffer, Math.Max(SFBuffer.Length, HIDFunction.OpenCapabilities.FeatureReportByteLength));
                    result = NativeMethods.HidD_SetFeature(HIDFunction.OpenHIDHandle, SFBuffer, HIDFunction.OpenCapabilities.FeatureReportByteLength);
                    CloseHandle(HIDFunction.OpenHIDHandle);
                    DelayTime(150);
                    
                    // If HIDDevicePath is empty, GetFeature returns the one-byte array {0xFF}, and
                    // any Checkbyte above 0 then throws IndexOutOfRangeException on the loop test.
                    ReturnByte = GetFeature(ReturnID, HIDDevicePath, ReturnLength);
                } while (i != 5 && ReturnByte[Checkbyte] != 0xb0);
                return ReturnByte;
            }
            else
            {
                return ReturnByte;
            }
        }
        /// <summary>
        /// Reads feature report ID into a ByteLength-byte buffer, with the ID placed in byte 0 as
        /// the native call expects. Byte 0 doubles as the status: on success it holds what the
        /// device returned; on failure it is forced to 0xFF, which callers such as ReadWriteByte
        /// test for.
        /// </summary>
        internal static byte[] GetFeature(byte ID, object DevicePath, int ByteLength)
        {
            byte[] gFBuffer;
            bool getFeature;
            if (DevicePath.ToString().Length > 0)
            {
                HIDFunction.GetDevice(DevicePath, 0);
                gFBuffer = new byte[ByteLength];
                if (gFBuffer.Length != 0)
                {
                    gFBuffer[0] = ID;
                    getFeature = (NativeMethods.HidD_GetFeature(HIDFunction.OpenHIDHandle, gFBuffer, Convert.ToUInt32(ByteLength)));
                    Functions.DelayTime(Define.CommandDelay);
                    CloseHandle(HIDFunction.OpenHIDHandle);
                    if (getFeature)
                    {
                        return gFBuffer;
                    }
                    else
                    {
                        gFBuffer[0] = 0xff;
                        return gFBuffer;
                    }
                }
            }
            // Reached for an empty path or ByteLength 0; the single 0xFF byte signals failure, and
            // callers that index past byte 0 must check the length first.
            return new byte[] { 0xff };
        }
        /// <summary>
        /// Turns a command such as "00,C4,01" into bytes and sends it with SetFeature. It returns a
        /// fixed Chinese status text: success, failure, non-hex argument or bad format. Null or
        /// empty input returns an empty string.
        /// </summary>
        internal static string Send(string FeatureBData, object DevicePath)
        {
            byte[] FBuffer;
            string[] FData;
            string Message;
            int i;
            bool Result;
            try
            {
                if ((FeatureBData != null) && (FeatureBData.Length != 0))
                {
                    // The token limit comes from the capabilities of whichever device was opened
                    // last, not DevicePath. When the limit is exceeded, Split puts the remainder,
                    // commas included, into the last token, which then fails hex parsing and
                    // returns the format message. A limit of 0 yields no tokens and an empty
                    // message.
                    FData = new string[HIDFunction.OpenCapabilities.FeatureReportByteLength];
                    char[] MyChar = { ',' };
                    FData = FeatureBData.Split(MyChar, FData.Length, StringSplitOptions.RemoveEmptyEntries);
                    // One extra zero byte follows the parsed bytes: "00,C4,01" becomes {00, C4,
                    // 01, 00} before SetFeature pads it to the report length.
                    FBuffer = new byte[FData.Length + 1];
                    if (FData.Length > 0)
                    {
                        for (i = 0; i < FData.Length; i++)
                        {
                            try
                            {
                                FBuffer[i] = Convert.ToByte(FData[i], 16);
                            }
                            catch (System.ArithmeticException)
                            {
                                Message = "參數錯誤!參數只接受16進制!";
                                return Message;
                            }
                            catch (System.FormatException)
                            {
                                Message = "命令格式錯誤!";
                                return Message;
                            }
                        }
                        if (DevicePath.ToString().Length > 0)
                        {
                            Result = SetFeature(FBuffer, DevicePath);
                        }
                        else
                        {
                            Result = false;
                        }
                        if (Result)
                        {
                            Message = "命令成功!";
                            return Message;
                        }
                        else
                        {
                            Message = "命令失敗!";
                            return Message;
                        }
                    }
                }
                Message = "";
            }
            catch (System.IndexOutOfRangeException)
            {
                Message = "命令失敗!";
            }
            return Message;
        }
        /// <summary>
        /// Call repeatedly, for example from a timer, to blink the LEDs. Calls with counter 0, 2
        /// and 4 send FlashCommand and calls with counter 1, 3 and 5 send FlashCommand_2, each
        /// returning true. The seventh call sends LEDReset, resets the counter and returns false.
        /// Send results are not checked.
        /// </summary>
        internal static bool FlashLED(object DevicePath)
        {
            if (FlashLEDTIMES < 6)
            {
                if (DevicePath.ToString().Length > 0)
                {
                    if ((FlashLEDTIMES % 2) == 0)
                    {
                        Send(Functions.FlashCommand, DevicePath);
                    }
                    else
                    {
                        Send(Functions.FlashCommand_2, DevicePath);
                    }
                }
                else
                {
                    // An empty path ends the cycle without sending LEDReset.
                    FlashLEDTIMES = 0;
                    return (false);
                }
                FlashLEDTIMES = FlashLEDTIMES + 1;
            }
            else
            {
                Send(Functions.LEDReset, DevicePath);
                FlashLEDTIMES = 0;
                return (false);
            }
            return true;
        }
        internal static void CloseHandle(IntPtr Handle)
        {
            NativeMethods.CloseHandle(Handle);
        }
        /// <summary>
        /// Reads or writes one device byte. ReadorWrite 0 reads EEPROM, 1 writes EEPROM, 2 reads
        /// SRAM and 3 writes SRAM. BackorForward 0 steps the address up by one, 1 steps it down by
        /// one, and any other value keeps it. The result holds [0] the data hex, [1] the address
        /// hex and [3] "00" on a read that succeeded. Some failure paths return
        /// {"00","00","00","FF"}; others return the array with its entries still null, so callers
        /// must handle both.
        /// </summary>
        internal static string[] ReadWriteByte(string Address, string AddData, object DevicePath, int ReadorWrite, int BackorForward)
        {
            string[] ReturnByte = new string[4];
            int AddressData;
            // Sized from the capabilities of the last opened device; a report length of 0 skips
            // everything and returns four nulls.
            Byte[] Buffer = new Byte[HIDFunction.OpenCapabilities.FeatureReportByteLength];
            bool Result, Result2, Result3, Result4;
            string[] strArr;

            if (Buffer.Length != 0)
            {
                try
                {
                    //判斷是否是讀上一筆或讀下一筆
                    if (BackorForward == 0)
                    {
                        // Example: Address "01FF" with BackorForward 0 gives 0x200. There is no
                        // lower bound: an unparsable address (-1) or "0" stepped back gives a
                        // negative value, and Convert.ToByte then throws OverflowException, which
                        // is caught below.
                        AddressData = WRByte(Address) + 1;
                    }
                    else if (BackorForward == 1)
                    {
                        AddressData = WRByte(Address) - 1;
                    }
                    else if (BackorForward == 2)
                    {
                        AddressData = WRByte(Address);
                    }
                    else
                    {
                        AddressData = WRByte(Address);
                    }
                    //固定位址範圍
                    if (AddressData > 0xffff)
                    {
                        // Upper clamp: "FFFF" stepped forward is 0x10000 and becomes 0xFFFF, so
                        // the high byte always fits in one byte.
                        AddressData = 0xffff;
                    }
                    
                    //判斷是讀EEPROM還是寫EEPROM
                    if (ReadorWrite == 0)
                    {
                        // The request header is chosen by firmware version, and the address bytes
                        // go to the offsets VersionSelect set.
                        Buffer = Functions.RBuffer(HIDFunction.Attributes.VersionNumber, Buffer.Length);
                        //讀EEPROM
                        Buffer[MReadL] = Convert.ToByte(AddressData % 256);
                        Buffer[MWriteH] = Convert.ToByte(AddressData / 256);
                        Result = SetFeature(Buffer, DevicePath);
                        if (!Result)
                        {
                            // Failure marker for a rejected read request: data 00 with FF in the
                            // status slot.
                            strArr = new string[4];
                            strArr[0] = "00";
                            strArr[1] = "00";
                            strArr[2] = "00";
                            strArr[3] = "FF";
                            return strArr;

                        }
                        
                            Buffer = GetFeature(Functions.ReportID, DevicePath, HIDFunction.OpenCapabilities.FeatureReportByteLength);

                        // A reply whose byte 0 is 0xFF counts as failed, and the result entries
                        // stay null.
                        if (Buffer[0] != 0xff)
                        {
                            // Data is taken from offset MDataADD, and the address is echoed with
                            // four digits, for example 0x0200 as "0200".
                            ReturnByte[0] = string.Format("{0:X2}", Buffer[Functions.MDataADD]);
                            ReturnByte[1] = string.Format("{0:X4}", AddressData);
                            ReturnByte[3] = "00";
                        }
                    }
                    else if (ReadorWrite == 1)
                    {
                        Buffer = Functions.WBuffer(HIDFunction.Attributes.VersionNumber, Buffer.Length);

                        //寫EEPROM
                        Buffer[MReadL] = Convert.ToByte(AddressData % 256);
                        Buffer[MWriteH] = Convert.ToByte(AddressData / 256);
                        // AddData goes through WRByte, so it is read as hex. A value above 0xFF,
                        // such as "1FF" (511), or unparsable text (-1) makes Convert.ToByte throw
                        // OverflowException, and the method returns the array as built so far.
                        Buffer[MRWRD] = Convert.ToByte(WRByte(AddData));
                        Result2 = SetFeature(Buffer, DevicePath);
                        if (!Result2)
                        {
                            strArr = ReturnByte;
                            return strArr;
                        }
                        // For firmware 0x2200..0x2301 a feature report is read back after the
                        // write.
                        if (HIDFunction.Attributes.VersionNumber >= 0x2200 && HIDFunction.Attributes.VersionNumber <= 0x2301)
                        {
                            Buffer = GetFeature(Functions.ReportID, DevicePath, HIDFunction.OpenCapabilities.FeatureReportByteLength);
                        }
                        ReturnByte[1] = string.Format("{0:X4}", AddressData);
                        // The result echoes AddData as given, not the byte written; an empty
                        // AddData is reported as "00".
                        if (AddData.CompareTo("") == 0)
                        {
                            ReturnByte[0] = "00";
                        }
                        else
                        {
                            ReturnByte[0] = AddData;
                        }
                    }
                    else if (ReadorWrite == 2)
                    {
                        //讀SRAM
                        Buffer[1] = 0xc5;
                        Buffer[2] = 0x01;
                        Buffer[3] = Convert.ToByte(AddressData % 256);
                        Result3 = SetFeature(Buffer, DevicePath);
                        if (!Result3)
                        {
                            strArr = ReturnByte;
                            return strArr;
                        }

                        Buffer = GetFeature(Functions.ReportID, DevicePath, HIDFunction.OpenCapabilities.FeatureReportByteLength);
                        // Unlike the EEPROM read, the reply is not checked for the 0xFF failure
                        // marker. A one-byte failure reply makes the SDataADD index throw
                        // IndexOutOfRangeException, which is caught below.
                        ReturnByte[0] = string.Format("{0:X2}", Buffer[Functions.SDataADD]);
                        // Formatted with two digits but not masked, so an address above 0xFF still
                        // prints three or four digits, for example "1A5".
                        ReturnByte[1] = string.Format("{0:X2}", AddressData);
                        ReturnByte[3] = "00";

                    }
                    else if (ReadorWrite == 3)
                    {
                        //寫SRAM
                        Buffer[1] = 0xc5;
                        // Byte 2 set to 0 selects a write, and byte 4 carries the data, parsed
                        // from hex like the EEPROM write.
                        Buffer[2] = 0x0;
                        Buffer[3] = Convert.ToByte(AddressData % 256);
                        Buffer[4] = Convert.ToByte(Functions.WRByte(AddData));
                        Result4 = SetFeature(Buffer, DevicePath);
                        if (!Result4)
                        {
                            strArr = new string[4];
                            strArr[0] = "00";
                            strArr[1] = "00";
                            strArr[2] = "00";
                            strArr[3] = "FF";
                            return strArr;
                        }
                        if (HIDFunction.Attributes.VersionNumber >= 0x2200 && HIDFunction.Attributes.VersionNumber <= 0x2301)
                        {
                            Buffer = GetFeature(Functions.ReportID, DevicePath, HIDFunction.OpenCapabilities.FeatureReportByteLength);
                        }
                        ReturnByte[1] = string.Format("{0:X2}", AddressData);
                        if (AddData.CompareTo("") == 0)
                        {
                            ReturnByte[0] = "00";
                        }
                        else
                        {
                            ReturnByte[0] = AddData;
                        }
                    }
                    
                    return ReturnByte;

                }
                catch (System.FormatException)
                {
                    return ReturnByte;
                }
                catch (System.ArgumentException)
                {
                    return ReturnByte;
                }
                catch (System.ArithmeticException)
                {
                    return ReturnByte;
                }
                catch (System.IndexOutOfRangeException)
                {
                    return ReturnByte;
                }
            }
            return ReturnByte;
        }
        /// <summary>
        /// Converts a file in place of its extension. DatorBin 1 turns raw bytes into a .dat file:
        /// a 2-byte little-endian count, then a (address low, address high, value) triple per byte.
        /// DatorBin 0 turns such a .dat file back into a .bin file. For example, {AA,BB,CC} becomes
        /// {03,00, 00,00,AA, 01,00,BB, 02,00,CC}, and converting that back restores {AA,BB,CC}.
        /// Outputs sit beside the input and overwrite any existing file. The method returns a
        /// Chinese status text.
        /// </summary>
        internal static string ConvertToBin(string FileAddress, int DatorBin)
        {
            ArrayList OldDat = new ArrayList();
            FileStream BinFile;
            ArrayList BinDat = new ArrayList();
            FileStream ReadFile;
            int Count;
            byte Data;
            int j, high, low, l, ll;
            BinaryWriter bw;
            int i;
            byte temp, temp2;
            int BitCount;
            BinaryWriter bw2;
            int i2;
            string exitmessage;
            if (FileAddress != "")
            {
                try
                {
                    // FileMode.Open throws FileNotFoundException, an IOException, for a missing
                    // file, so a missing file ends in the I/O error message.
                    ReadFile = new FileStream(FileAddress, FileMode.Open);
                    if (File.Exists(FileAddress))
                    {
                        using (BinaryReader br = new BinaryReader(ReadFile))
                        {
                            // Reads the whole file into OldDat as boxed bytes; the stream length
                            // must fit in an int.
                            Count = Convert.ToInt32(br.BaseStream.Length);
                            Data = 0x00;
                            for (j = 0; j < Count; j++)
                            {
                                Data = br.ReadByte();
                                OldDat.Add(Data);
                            }
                            br.Close();
                        }
                        ReadFile.Close();
                        switch (DatorBin)
                        {
                            case 0:
                                // The slot count ignores the stored count header: a 11-byte dat
                                // gives (11 − 2) / 3 = 3 output bytes, all starting as 0.
                                for (l = 0; ((OldDat.Count - 2) / 3) > l; l++)
                                {
                                    BinDat.Add(0);
                                }
                                // The steps run over offsets 0, 3, 6, ... past the 2-byte header.
                                // The file length must be 2 + 3n, and each triple's address must
                                // be below n; otherwise the ArrayList index throws
                                // ArgumentOutOfRangeException, which the IOException handler does
                                // not catch.
                                for (ll = 0; (OldDat.Count - 2) > ll; ll = ll + 3)
                                {
                                    // The byte at the first position of each triple, stored as
                                    // high, is used as the low part of the address: index = high +
                                    // low × 256.
                                    high = Convert.ToInt32(OldDat[2 + ll]);
                                    low = Convert.ToInt32(OldDat[3 + ll]);
                                    BinDat[high + (low * 256)] = OldDat[4 + ll];
                                }
                                FileAddress = Path.GetDirectoryName(FileAddress) + "\\" + Path.GetFileNameWithoutExtension(FileAddress);
                                BinFile = new FileStream(FileAddress + ".bin", FileMode.Create);
                                using (bw = new BinaryWriter(BinFile))
                                {
                                    for (i = 0; BinDat.Count > i; i++)
                                    {
                                        BinFile.WriteByte(Convert.ToByte(BinDat[i]));
                                    }
                                }
                                BinFile.Close();
                                BinDat.Clear();
                                OldDat.Clear();
                                exitmessage = "轉換成BIN檔成功";
                                break;
                            case 1:
                                // Count header, low byte first. A file of 65536 bytes or more
                                // makes Convert.ToByte of Count / 256 throw OverflowException,
                                // which is not caught here.
                                temp = Convert.ToByte(OldDat.Count % 256);
                                temp2 = Convert.ToByte(OldDat.Count / 256);
                                BinDat.Add(temp);
                                BinDat.Add(temp2);
                                //Add BitCount
                                for (BitCount = 0; OldDat.Count > BitCount; BitCount++)
                                {
                                    // Despite the names, high receives the low byte of the index
                                    // and low the high byte, so each triple is written low byte
                                    // first, matching what case 0 reads back.
                                    high = Convert.ToByte(BitCount % 256);
                                    low = Convert.ToByte(BitCount / 256);
                                    BinDat.Add(high);
                                    BinDat.Add(low);
                                    BinDat.Add(OldDat[BitCount]);
                                }

                                BinFile = new FileStream(Path.GetDirectoryName(FileAddress) + "\\" + Path.GetFileNameWithoutExtension(FileAddress)
                                    + ".dat", FileMode.Create);
                                using (bw2 = new BinaryWriter(BinFile))
                                {
                                    for (i2 = 0; BinDat.Count > i2; i2++)
                                    {
                                        bw2.BaseStream.WriteByte(Convert.ToByte(BinDat[i2]));
                                    }
                                    bw2.Flush();
                                    bw2.Close();
                                }
                                BinFile.Close();
                                BinDat.Clear();
                                OldDat.Clear();
                                exitmessage = "轉換成DAT檔成功";
                                break;
                            // An unknown DatorBin is only reported after the input file has
                            // already been read.
                            default:
                                exitmessage = "參數錯誤!";
                                break;
                        }
                    }
                    else
                    {
                        exitmessage = "檔案不存在!";
                    }
                }
                catch (System.IO.IOException)
                {
                    exitmessage = "I/0錯誤!";
                }
            }
            else
            {
                return "沒有選擇檔案!";
            }
            return exitmessage;
        }
        /// <summary>
        /// Returns Length bits of Data starting Start positions from the most significant bit of
        /// its 8-bit binary form. Example: 0xB4 is "10110100"; Start 2, Length 3 takes "110", which
        /// is 6. Values above 255 give more than 8 digits, which shifts the positions, and negative
        /// values give 32 digits.
        /// </summary>
        internal static int ConvertToBinary(int Data, int Start, int Length)
        {
            string Binary = Convert.ToString(Data, 2);
            if (Binary.Length < 8)
            {
                for (int ii = Binary.Length; ii < 8; ii++)
                {
                    Binary = Binary.Insert(0, "0");
                }
            }
            Data = Convert.ToInt32(Binary.Substring(Start, Length), 2);
            return Data;
        }
        /// <summary>
        /// Passes the generic desktop mouse (usage page 1, usage 2) and keyboard (usage 6) to
        /// RegisterRawInputDevices with flag 0x1, the Win32 RIDEV_REMOVE value, which requires a
        /// zero hwndTarget. This undoes RegRawInput2. A failure throws Win32Exception carrying the
        /// last Win32 error, and the catch rethrows it unchanged.
        /// </summary>
        internal static unsafe void unRegRawInput(IntPtr Handle)
        {
            try
            {
                var rid = new[]
                {
                    new RawHIDInput.RAWINPUTDEV {
                        usUsagePage = 0x01,//HID_USAGE_PAGE_GENERIC,
                        usUsage = 0x02,//HID_USAGE_GENERIC_MOUSE,
                        dwFlags = 0x00000001,
                        hwndTarget = IntPtr.Zero
                    },
                    new RawHIDInput.RAWINPUTDEV {
                        usUsagePage = 0x01,//HID_USAGE_PAGE_GENERIC,
                        usUsage = 0x06,//HID_USAGE_GENERIC_KEYBOARD,
                        dwFlags = 0x00000001,
                        hwndTarget = IntPtr.Zero
                    }
                };

                if (!NativeMethods.RegisterRawInputDevices(rid, (uint)rid.Length, (uint)sizeof(RawHIDInput.RAWINPUTDEV)))
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    throw new Win32Exception(lasterror, "ListeningWindow::RegisterRawInputDevices");
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Same removal with flag 0x1 for the single device with usage page 0x08 and usage 0x4B,
        /// undoing the registration RegRawInput makes.
        /// </summary>
        internal static unsafe void unRegRawInput1(IntPtr Handle)
        {
            try
            {
                var rid = new[]
                {
                    new RawHIDInput.RAWINPUTDEV {
                        usUsagePage = 0x08,
                        usUsage = 0x4b,                        
                        dwFlags = 0x00000001,
                        hwndTarget = IntPtr.Zero
                    }
                                
                };

                if (!NativeMethods.RegisterRawInputDevices(rid, (uint)rid.Length, (uint)sizeof(RawHIDInput.RAWINPUTDEV)))
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    throw new Win32Exception(lasterror, "ListeningWindow::RegisterRawInputDevices");
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Registers usage page 0x08, usage 0x4B for the window Handle with flag 0x100, the Win32
        /// RIDEV_INPUTSINK value. That flag delivers input to the window even when it is not in the
        /// foreground and requires a non-zero hwndTarget.
        /// </summary>
        internal static unsafe void RegRawInput(IntPtr Handle)
        {
            try
            {
                var rid = new[]
                {
                    new RawHIDInput.RAWINPUTDEV {
                        usUsagePage = 0x08,
                        usUsage = 0x4b,                        
                        dwFlags = 0x00000100,
                        hwndTarget =Handle
                    }
                };

                if (!NativeMethods.RegisterRawInputDevices(rid, (uint)rid.Length, (uint)sizeof(RawHIDInput.RAWINPUTDEV)))
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    throw new Win32Exception(lasterror, "ListeningWindow::RegisterRawInputDevices");
                }
            }
            catch
            {
                throw;
            }
        }
	/// <summary>
	/// Registers the mouse and keyboard for Handle with the same input-sink flag; unRegRawInput
	/// removes both registrations.
	/// </summary>
	internal static unsafe void RegRawInput2(IntPtr Handle)
        {
            try
            {
		        var   rid = new[]
		        {
		                 new RawHIDInput.RAWINPUTDEV {
                            usUsagePage = 1,
                            usUsage = 02,
                            dwFlags = 0x00000100,
                            hwndTarget = Handle
                        } ,
						new RawHIDInput.RAWINPUTDEV {
                            usUsagePage = 1,
                            usUsage = 06,
                            dwFlags = 0x00000100,
                            hwndTarget = Handle
                        } 
                    };

                if (!NativeMethods.RegisterRawInputDevices(rid, (uint)rid.Length, (uint)sizeof(RawHIDInput.RAWINPUTDEV)))
                {
                    int lasterror = Marshal.GetLastWin32Error();
                    throw new Win32Exception(lasterror, "ListeningWindow::RegisterRawInputDevices");
                }
            }
            catch
            {
                throw;
            }
        }
        /// <summary>
        /// Joins two address bytes into lowercase hex without leading zeros: (0x34, 0x12) gives
        /// "1234" and (5, 0) gives "5". This is the form WRByte parses back.
        /// </summary>
        internal static string Calculate32BITToString(object LowAdd, object HighAdd)
        {
            return Convert.ToString(Convert.ToInt32(LowAdd) + (Convert.ToInt32(HighAdd) * 256), 16);
        }
        /// <summary>
        /// Reads EEPROM bytes LowAdd through HighAdd inclusive, one ReadWriteByte read each with no
        /// address step, and concatenates two-digit hex. Example: 0x10..0x1F makes 16 reads and 32
        /// characters. Each read costs two CommandDelay waits. HighAdd below LowAdd returns an
        /// empty string.
        /// </summary>
        internal static string ReadMouseGuid(int LowAdd, int HighAdd, object DevicePath)
        {
            string Guid = string.Empty;
            string[] ReadGuid = new string[4];
            for (int Count = 0; (HighAdd - LowAdd + 1) > Count; Count++)
            {
                ReadGuid = ReadWriteByte(Calculate32BITToString((Count + LowAdd) % 256, (Count + LowAdd) / 256), "00", DevicePath, 0, 2);
                // A rejected request appends "00", while a failed reply leaves ReadGuid[0] null,
                // which appends nothing and shortens the result.
                Guid = Guid + ReadGuid[0];
            }
            return Guid;
        }
        /// <summary>
        /// Reads 16 GUID bytes with one GetFeature of 19 bytes. The command ID is chosen by
        /// firmware: 0x06 for 0x2301..0x2399, 0x07 for 0x2200..0x2299, 0 otherwise; 0x2301 falls in
        /// the first range because that test comes first. It returns 32 uppercase hex digits, or an
        /// empty string if no valid reply arrives.
        /// </summary>
        internal static string ReadKeyboardGuid(object DevicePath)
        {
            string Guid = string.Empty;
            byte Cmd = 0;
            byte[] ReadGuid;
            int count = 0;
            if (HIDFunction.Attributes.VersionNumber >= 0x2301 && HIDFunction.Attributes.VersionNumber <= 0x2399)
            {
                Cmd = 0x06;
            }
            else if (HIDFunction.Attributes.VersionNumber >= 0x2200 && HIDFunction.Attributes.VersionNumber <= 0x2299)
            {
                Cmd = 0x07;
            }
            do
            {
                ReadGuid = GetFeature(Cmd, DevicePath, 19);
                count++;
            } while (count <= 5 && (ReadGuid[0] != 0xb0 || ReadGuid[1] != Cmd));
            if (ReadGuid[0] == 0xb0 && ReadGuid[1] == Cmd)
            {
                // Bytes 2 through 17 are the 16 GUID bytes, each written as two hex digits.
                for (int i = 2; 17 >= i; i++)
                {
                    Guid = Guid + string.Format("{0:X2}", ReadGuid[i]);
                }
            }
            else
            {
                Guid = string.Empty;    //fail to read guid
            }
            return Guid;
        }
        /// <summary>
        /// Expands the first two characters of Data into an 8-character binary string: "A5" gives
        /// "10100101". Only digits and uppercase A–F match; any other character adds nothing, so
        /// "a5" gives just "0101". Characters after the second are ignored, and fewer than two
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        internal static string WPF16TOBinary(string Data)
        {
            string Binary = string.Empty;
            if (Data.Substring(0, 1) == "0")
            {
                Binary = Binary + "0000";
            }
            else if (Data.Substring(0, 1) == "1")
            {
                Binary = Binary + "0001";
            }
            else if (Data.Substring(0, 1) == "2")
            {
                Binary = Binary + "0010";
            }
            else if (Data.Substring(0, 1) == "3")
            {
                Binary = Binary + "0011";
            }
            else if (Data.Substring(0, 1) == "4")
            {
                Binary = Binary + "0100";
            }
            else if (Data.Substring(0, 1) == "5")
            {
                Binary = Binary + "0101";
            }
            else if (Data.Substring(0, 1) == "6")
            {
                Binary = Binary + "0110";
            }
            else if (Data.Substring(0, 1) == "7")
            {
                Binary = Binary + "0111";
            }
            else if (Data.Substring(0, 1) == "8")
            {
                Binary = Binary + "1000";
            }
            else if (Data.Substring(0, 1) == "9")
            {
                Binary = Binary + "1001";
            }
            else if (Data.Substring(0, 1) == "A")
            {
                Binary = Binary + "1010";
            }
            else if (Data.Substring(0, 1) == "B")
            {
                Binary = Binary + "1011";
            }
            else if (Data.Substring(0, 1) == "C")
            {
                Binary = Binary + "1100";
            }
            else if (Data.Substring(0, 1) == "D")
            {
                Binary = Binary + "1101";
            }
            else if (Data.Substring(0, 1) == "E")
            {
                Binary = Binary + "1110";
            }
            else if (Data.Substring(0, 1) == "F")
            {
                Binary = Binary + "1111";
            }

            // The second hex digit supplies the lower four bits and uses the same table as the
            // first.
            if (Data.Substring(1, 1) == "0")
            {
                Binary = Binary + "0000";
            }
            else if (Data.Substring(1, 1) == "1")
            {
                Binary = Binary + "0001";
            }
            else if (Data.Substring(1, 1) == "2")
            {
                Binary = Binary + "0010";
            }
            else if (Data.Substring(1, 1) == "3")
            {
                Binary = Binary + "0011";
            }
            else if (Data.Substring(1, 1) == "4")
            {
                Binary = Binary + "0100";
            }
            else if (Data.Substring(1, 1) == "5")
            {
                Binary = Binary + "0101";
            }
            else if (Data.Substring(1, 1) == "6")
            {
                Binary = Binary + "0110";
            }
            else if (Data.Substring(1, 1) == "7")
            {
                Binary = Binary + "0111";
            }
            else if (Data.Substring(1, 1) == "8")
            {
                Binary = Binary + "1000";
            }
            else if (Data.Substring(1, 1) == "9")
            {
                Binary = Binary + "1001";
            }
            else if (Data.Substring(1, 1) == "A")
            {
                Binary = Binary + "1010";
            }
            else if (Data.Substring(1, 1) == "B")
            {
                Binary = Binary + "1011";
            }
            else if (Data.Substring(1, 1) == "C")
            {
                Binary = Binary + "1100";
            }
            else if (Data.Substring(1, 1) == "D")
            {
                Binary = Binary + "1101";
            }
            else if (Data.Substring(1, 1) == "E")
            {
                Binary = Binary + "1110";
            }
            else if (Data.Substring(1, 1) == "F")
            {
                Binary = Binary + "1111";
            }
            return Binary;
        }
        /// <summary>
        /// Maps a Windows virtual-key code to a two-element string array taken from Language, for
        /// example VK 65 ('A') to Language.B04. Code1, Code2 and Code3 pick variants only for the
        /// keys that test them. Any unmatched code or variant returns a new array of two nulls.
        /// </summary>
        internal static string[] ReturnKeyboardHScanCode(int VirtualKeyCode, int Code1, int Code2, int Code3)
        {
            switch (VirtualKeyCode)
            {
                case 8:
                    return Language.B2A;
                case 9:
                    return Language.B2B;
                case 12:
                    return Language.B67;
                case 13:
                    return Language.B28;
                case 16:
                    // Code1 0x2A and 0x36 are the set-1 scan codes of left and right Shift; Code2
                    // 0 or 1 then picks the variant. Other combinations break out to the empty
                    // result.
                    if (Convert.ToInt16(Code1) == 0x2a)
                    {
                        if (Convert.ToInt16(Code2) == 0)
                        {
                            return Language.BE1;
                        }
                        else if (Convert.ToInt16(Code2) == 1)
                        {
                            return Language.BE11;
                        }
                    }
                    else if (Convert.ToInt16(Code1) == 0x36)
                    {
                        if (Convert.ToInt16(Code2) == 0)
                        {
                            return Language.BE5;
                        }
                        else if (Convert.ToInt16(Code2) == 1)
                        {
                            return Language.BE51;
                        }
                    }
                    break;
                case 17:
                    // Ctrl has four variants chosen by Code2 0..3; a Code2 outside that range
                    // gives the empty result.
                    if (Convert.ToInt16(Code2) == 0)
                    {
                        return Language.BE0;
                    }
                    else if (Convert.ToInt16(Code2) == 1)
                    {
                        return Language.BE01;
                    }
                    else if (Convert.ToInt16(Code2) == 2)
                    {
                        return Language.BE4;
                    }
                    else if (Convert.ToInt16(Code2) == 3)
                    {
                        return Language.BE41;
                    }
                    break;
                case 18:
                    if (Convert.ToInt16(Code2) == 0)
                    {
                        return Language.BE2;
                    }
                    else if (Convert.ToInt16(Code2) == 1)
                    {
                        return Language.BE21;
                    }
                    else if (Convert.ToInt16(Code2) == 2)
                    {
                        return Language.BE6;
                    }
                    else if (Convert.ToInt16(Code2) == 3)
                    {
                        return Language.BE61;
                    }
                    break;
                case 20:
                    return Language.B39;
                case 27:
                    return Language.B29;
                case 32:
                    return Language.B2C;
                case 33:
                    return Language.B4B;
                case 34:
                    return Language.B4E;
                case 35:
                    return Language.B4D;
                case 36:
                    return Language.B4A;
                case 37:
                    return Language.B50;
                case 38:
                    return Language.B52;
                case 39:
                    return Language.B4F;
                case 40:
                    return Language.B51;
                case 44:
                    // Print Screen (VK 44) compares Code2 directly and only accepts 2 or 3.
                    if (Code2 == 2)
                    {
                        return Language.B46;
                    }
                    else if (Code2 == 3)
                    {
                        return Language.B461;
                    }
                    break;
                case 45:
                    return Language.B49;
                case 46:
                    return Language.B4C;
                case 48:
                    return Language.B27;
                case 49:
                    return Language.B1E;
                case 50:
                    return Language.B1F;
                case 51:
                    return Language.B20;
                case 52:
                    return Language.B21;
                case 53:
                    return Language.B22;
                case 54:
                    return Language.B23;
                case 55:
                    return Language.B24;
                case 56:
                    return Language.B25;
                case 57:
                    return Language.B26;
                case 65:
                    return Language.B04;
                case 66:
                    return Language.B05;
                case 67:
                    return Language.B06;
                case 68:
                    return Language.B07;
                case 69:
                    return Language.B08;
                case 70:
                    return Language.B09;
                case 71:
                    return Language.B0A;
                case 72:
                    return Language.B0B;
                case 73:
                    return Language.B0C;
                case 74:
                    return Language.B0D;
                case 75:
                    return Language.B0E;
                case 76:
                    return Language.B0F;
                case 77:
                    return Language.B10;
                case 78:
                    return Language.B11;
                case 79:
                    return Language.B12;
                case 80:
                    return Language.B13;
                case 81:
                    return Language.B14;
                case 82:
                    return Language.B15;
                case 83:
                    return Language.B16;
                case 84:
                    return Language.B17;
                case 85:
                    return Language.B18;
                case 86:
                    return Language.B19;
                case 87:
                    return Language.B1A;
                case 88:
                    return Language.B1B;
                case 89:
                    // The LCIDs 1031, 2055, 3079, 4103 and 5127 are German-language locales, where
                    // Y and Z trade places; VK 89 and VK 90 swap their results for them.
                    switch (Language.Lan)
                    {
                        case 1031:
                        case 2055:
                        case 3079:
                        case 4103:
                        case 5127:
                            return Language.B1D;
                        default:
                            return Language.B1C;
                    }
                case 90:
                    switch (Language.Lan)
                    {
                        case 1031:
                        case 2055:
                        case 3079:
                        case 4103:
                        case 5127:
                            return Language.B1C;
                        default:
                            return Language.B1D;
                    }
                case 91:
                    // Left Windows key: Code2 2 and 3 give distinct variants, while 0 and 1 both
                    // return BE71.
                    if (Convert.ToInt16(Code2) == 2)
                    {
                        return Language.BE3;
                    }
                    if (Convert.ToInt16(Code2) == 3)
                    {
                        return Language.BE31;
                    }
                    if (Convert.ToInt16(Code2) == 0)
                    {
                        return Language.BE71;
                    }
                    if (Convert.ToInt16(Code2) == 1)
                    {
                        return Language.BE71;
                    }
                    break;
                case 93:
                    return Language.B65;
                case 96:
                    return Language.B62;
                case 97:
                    return Language.B59;
                case 98:
                    return Language.B5A;
                case 99:
                    return Language.B5B;
                case 100:
                    return Language.B5C;
                case 101:
                    return Language.B5D;
                case 102:
                    return Language.B5E;
                case 103:
                    return Language.B5F;
                case 104:
                    return Language.B60;
                case 105:
                    return Language.B61;
                case 106:
                    return Language.B55;
                case 107:
                    return Language.B57;
                case 109:
                    return Language.B56;
                case 110:
                    return Language.B63;
                case 111:
                    return Language.B54;
                case 112:
                    return Language.B3A;
                case 113:
                    return Language.B3B;
                case 114:
                    return Language.B3C;
                case 115:
                    return Language.B3D;
                case 116:
                    return Language.B3E;
                case 117:
                    return Language.B3F;
                case 118:
                    return Language.B40;
                case 119:
                    return Language.B41;
                case 120:
                    return Language.B42;
                case 121:
                    return Language.B43;
                case 122:
                    return Language.B44;
                case 123:
                    return Language.B45;
                case 124:
                    return Language.B68;
                case 125:
                    return Language.B69;
                case 126:
                    return Language.B6A;
                case 127:
                    return Language.B6B;
                case 128:
                    return Language.B6C;
                case 129:
                    return Language.B6D;
                case 130:
                    return Language.B6E;
                case 131:
                    return Language.B6F;
                case 132:
                    return Language.B70;
                case 133:
                    return Language.B71;
                case 134:
                    return Language.B72;
                case 135:
                    return Language.B73;
                case 144:
                    return Language.B53;
                case 145:
                    return Language.B47;
                case 186:
                    // LCID 1041 (Japanese) remaps several OEM punctuation keys. VK 220 and 226
                    // give the empty result on that layout.
                    switch (Language.Lan)
                    {
                        case 1041:
                            return Language.B34;
                        default:
                            return Language.B33;
                    }
                case 187:
                    switch (Language.Lan)
                    {
                        case 1041:
                            return Language.B33;
                        default:
                            return Language.B2E;
                    }
                case 188:
                    return Language.B36;
                case 189:
                    return Language.B2D;
                case 190:
                    return Language.B37;
                case 191:
                    return Language.B38;
                case 192:
                    switch (Language.Lan)
                    {
                        case 1041:
                            return Language.B2F;
                        default:
                            return Language.B35;
                    }
                case 219:
                    switch (Language.Lan)
                    {
                        case 1041:
                            return Language.B30;
                        default:
                            return Language.B2F;
                    }
                case 220:
                    switch (Language.Lan)
                    {
                        case 1041:
                            return (new string[2]);
                        default:
                            return Language.B31;
                    }
                case 221:
                    switch (Language.Lan)
                    {
                        case 1041:
                            return Language.B31;
                        default:
                            return Language.B30;
                    }
                case 222:
                    switch (Language.Lan)
                    {
                        case 1041:
                            return Language.B2E;
                        default:
                            return Language.B34;
                    }
                case 226:
                    switch (Language.Lan)
                    {
                        case 1041:
                            return (new string[2]);
                        default:
                            return Language.B64;
                    }
                case 243:
                    switch (Language.Lan)
                    {
                        case 1041:
                            // On the Japanese layout, Code3 0x101 returns B35 itself. Any other
                            // Code3 returns a copy whose second element has 0x80 added: "1A"
                            // becomes "9A", and "90" becomes "110" because the sum needs three
                            // digits. The copy keeps Language.B35 unchanged.
                            if (Code3 == 0x101)
                            {
                                return Language.B35;
                            }
                            else
                            {
                                string[] B35 = new string[2];
                                B35[0] = Language.B35[0];
                                B35[1] = string.Format("{0:X2}", (Convert.ToInt16(Language.B35[1], 16) + 0x80));
                                return B35;
                            }
                        default:
                            return (new string[2]);
                    }
                case 244:
                    switch (Language.Lan)
                    {
                        case 1041:
                            if (Code3 == 0x101)
                            {
                                return Language.B35;
                            }
                            else
                            {
                                string[] B35 = new string[2];
                                B35[0] = Language.B35[0];
                                B35[1] = string.Format("{0:X2}", (Convert.ToInt16(Language.B35[1], 16) + 0x80));
                                return B35;
                            }
                        default:
                            return (new string[2]);
                    }
                case 255:
                    // VK 255 is resolved by Code1: 69 and 94 are mapped, and any other value gives
                    // the empty result.
                    switch (Code1)
                    {
                        case 69:
                            return Language.B48;
                        case 94:
                            return Language.B66;
                    }
                    break;
            }
            return (new string[2]);
        }
        /// <summary>
        /// Shortens Data until its UTF-16 size is at most SmallerLength bytes, then appends "...".
        /// Example: "ABCDEF" is 12 bytes; with a limit of 8 it becomes "ABCD" and returns
        /// "ABCD...". The ellipsis is not counted, so the result may exceed the limit. A negative
        /// limit empties the string and then throws on Remove(-1).
        /// </summary>
        internal static string SmallerString(string Data, int SmallerLength)
        {
            byte[] Temp1 = System.Text.Encoding.Unicode.GetBytes(Data);
            if (Temp1.Length <= SmallerLength)
            {
                return Data;
            }
            while (Temp1.Length > SmallerLength)
            {
                Data = Data.Remove(Data.Length - 1);
                Temp1 = System.Text.Encoding.Unicode.GetBytes(Data);
            }
            return (Data + "...");
        }
        /// <summary>
        /// Applies Language.FontName to every control in the tree, recursing only into Grid
        /// children. The type test compares the exact class name, so subclasses and other panels
        /// such as StackPanel are not reached. ComboBox and ListBox items are cast to ComboBoxItem
        /// or ListBoxItem, so an item of any other type throws InvalidCastException.
        /// </summary>
        internal static void SetControl(UIElementCollection Control)
        {
            for (int c1 = 0; Control.Count > c1; c1++)
            {
                if (Control[c1].GetType().Name == "Grid")
                {
                    Grid Child = (Grid)Control[c1];
                    SetControl(Child.Children);
                }
                else if (Control[c1].GetType().Name == "ComboBox")
                {
                    ComboBox Child = (ComboBox)Control[c1];
                    Child.FontFamily = new FontFamily(Language.FontName);
                    if (Child.Items.Count != 0)
                    {
                        ComboBoxItem Item;
                        for (int i = 0; Child.Items.Count > i; i++)
                        {
                            Item = (ComboBoxItem)Child.Items[i];
                            Item.FontFamily = new FontFamily(Language.FontName);
                        }
                        
                    }
                }
                else if (Control[c1].GetType().Name == "Label")
                {
                    Label Child = (Label)Control[c1];
                    Child.FontFamily = new FontFamily(Language.FontName);
                }
                else if (Control[c1].GetType().Name == "TextBlock")
                {
                    TextBlock Child = (TextBlock)Control[c1];
                    Child.FontFamily = new FontFamily(Language.FontName);
                }
                else if (Control[c1].GetType().Name == "RadioButton")
                {
                    RadioButton Child = (RadioButton)Control[c1];
                    Child.FontFamily = new FontFamily(Language.FontName);
                }
                else if (Control[c1].GetType().Name == "TextBox")
                {
                    TextBox Child = (TextBox)Control[c1];
                    Child.FontFamily = new FontFamily(Language.FontName);
                }
                else if (Control[c1].GetType().Name == "ListBox")
                {
                    ListBox Child = (ListBox)Control[c1];
                    Child.FontFamily = new FontFamily(Language.FontName);
                    if (Child.Items.Count != 0)
                    {
                        ListBoxItem Item;
                        for (int i = 0; Child.Items.Count > i; i++)
                        {
                            Item = (ListBoxItem)Child.Items[i];
                            Item.FontFamily = new FontFamily(Language.FontName);
                        }
                    }
                }
            }
        }
        internal static void GetProduct()
        {
            // Ver.txt is read as XML; setting XmlResolver to null stops the reader from fetching
            // external resources it references.
            XR = new System.Xml.XmlTextReader(Define.APFILEPATH + "\\Ver.txt");
            XR.XmlResolver = null;
            try
            {
                while (XR.Read())    //讀入XML檔   
                {
                    System.Xml.XmlNodeType nType = XR.NodeType;
                    if (nType == System.Xml.XmlNodeType.Element && XR.LocalName == "product")
                    {
                        // Each product element overwrites Define.ProductName, so after the loop it
                        // holds the name of the last one read. For one fixed name the reader skips
                        // to that product's end tag, and the outer loop then carries on.
                        Define.ProductName = XR["name"];
                        if (XR["name"] == "ELVAVEL Armoury Driver")
                        {
                            while (XR.Read())
                            {
                                if (XR.LocalName == "product" && XR.NodeType == System.Xml.XmlNodeType.EndElement)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.SystemException) { }
            XR.Close();
        }
        internal static void CheckELVAVEL()
        {
            // The four outputs are cleared first, so a failed or empty parse leaves them empty.
            // HTTPDriverUpdate is changed only when a version was found.
            Define.HTTPDriverItemName = "";
            Define.HTTPDriverUIVersion = "";
            Define.HTTPDriverFILEPATH = "";
            Define.HTTPDriverFILENAME = "";
            XR = new System.Xml.XmlTextReader(Define.APFILEPATH + "\\Ver.txt");
            XR.XmlResolver = null;
            try
            {
                while (XR.Read())    //讀入XML檔   
                {
                    System.Xml.XmlNodeType nType = XR.NodeType;
                    {
                        if (nType == System.Xml.XmlNodeType.Element)
                        {
                            // The first element found is the root, and this inner loop then
                            // consumes the rest of the document, so the whole file is a single
                            // pass.
                            while (XR.Read())
                            {
                                if (XR.LocalName == "item" && XR.NodeType == System.Xml.XmlNodeType.Element && XR["name"].Contains("ELVAVEL Armoury Driver"))
                                {
                                    Define.HTTPDriverItemName = XR["name"];
                                    // The version is the text before "for" with the fixed product
                                    // text removed and trimmed: a name of that text followed by "
                                    // 1.05 for X" gives "1.05". A name without "for" makes
                                    // Remove(-1) throw, and the scan stops.
                                    ForIndex = XR["name"].IndexOf("for");
                                    ItemVersion = XR["name"].Remove(ForIndex).Replace("ELVAVEL Armoury Driver", "").Trim();
                                    // Only an item newer than Define.UIVersion is read further;
                                    // its first type element decides, and the break after it ends
                                    // the search.
                                    if (Convert.ToSingle(ItemVersion) > Convert.ToSingle(Define.UIVersion))
                                    {
                                        while (XR.Read())
                                        {
                                            if (XR.LocalName == "type")
                                            {
                                                XR.Read();
                                                Define.HTTPDriverType = XR.Value.Trim();
                                                if (XR.Value.Trim() == "AP")
                                                {
                                                    while (XR.Read())
                                                    {
                                                        if (XR.LocalName == "version" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                                        {
                                                            XR.Read();
                                                            Define.HTTPDriverUIVersion = XR.Value.Trim();
                                                        }
                                                        if (XR.LocalName == "zip-path" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                                        {
                                                            XR.Read();
                                                            Define.HTTPDriverFILEPATH = XR.Value.Trim();
                                                        }
                                                        if (XR.LocalName == "execute" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                                        {
                                                            XR.Read();
                                                            Define.HTTPDriverFILENAME = XR.Value.Trim();
                                                        }
                                                        if (XR.LocalName == "item" && XR.NodeType == System.Xml.XmlNodeType.EndElement)    //定位節點
                                                        {
                                                            break;
                                                        }
                                                    }
                                                }
                                                break;
                                            }    //定位節點
                                        }
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (System.SystemException) { }
            XR.Close();
            if (Define.HTTPDriverUIVersion != "")
            {
                try
                {
                    // An update is flagged when the numeric UIVersion is below the listed version;
                    // an unparsable version sets HTTPDriverUpdate to false.
                    if (Convert.ToDouble(Define.UIVersion) >= Convert.ToDouble(Define.HTTPDriverUIVersion))
                    {
                        Define.HTTPDriverUpdate = false;
                    }
                    else
                    {
                        Define.HTTPDriverUpdate = true;
                    }
                }
                catch (System.SystemException)
                {
                    Define.HTTPDriverUpdate = false;
                }
            }
        }
        internal static void CheckDeviceAP()
        {
            // HTTPAPVersion, HTTPAPFILEPATH and HTTPAPFILENAME are filled only from an item whose
            // name equals Define.MouseName exactly and whose first type element is "AP". Otherwise
            // they stay empty and HTTPAPUpdate keeps its previous value.
            Define.HTTPAPItemName = "";
            Define.HTTPAPVersion = "";
            Define.HTTPAPFILEPATH = "";
            Define.HTTPAPFILENAME = "";
            XR = new System.Xml.XmlTextReader(Define.APFILEPATH + "\\Ver.txt");
            XR.XmlResolver = null;
            try
            {
                while (XR.Read())    //讀入XML檔   
                {
                    System.Xml.XmlNodeType nType = XR.NodeType;
                    {
                        if (XR.LocalName == "item" && XR.NodeType == System.Xml.XmlNodeType.Element && XR["name"] == Define.MouseName)
                        {
                            while (XR.Read())
                            {
                                if (XR.LocalName == "type")
                                {
                                    XR.Read();
                                    Define.HTTPAPType = XR.Value.Trim();
                                    if (XR.Value.Trim() == "AP")
                                    {
                                        while (XR.Read())
                                        {
                                            if (XR.LocalName == "version" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                            {
                                                XR.Read();
                                                Define.HTTPAPVersion = XR.Value.Trim();
                                            }
                                            if (XR.LocalName == "zip-path" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                            {
                                                XR.Read();
                                                Define.HTTPAPFILEPATH = XR.Value.Trim();
                                            }
                                            if (XR.LocalName == "execute" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                            {
                                                XR.Read();
                                                Define.HTTPAPFILENAME = XR.Value.Trim();
                                            }
                                            if (XR.LocalName == "item" && XR.NodeType == System.Xml.XmlNodeType.EndElement)    //定位節點
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }    //定位節點
                            }
                        }
                    }
                }
            }
            catch (System.SystemException) { }
            XR.Close();
            if (Define.HTTPAPVersion != "")
            {
                try
                {
                    // Versions are compared as short integers with the dots removed: "1.10"
                    // becomes 110 and "1.9" becomes 19. Here 110 ≥ 19, so no update. A value above
                    // 32767 or with other characters throws and sets HTTPAPUpdate to false.
                    if (Convert.ToInt16(Define.ChildAPVer.Replace(".", "")) >= Convert.ToInt16(Define.HTTPAPVersion.Replace(".", "")))
                    {
                        Define.HTTPAPUpdate = false;
                    }
                    else
                    {
                        Define.HTTPAPUpdate = true;
                    }
                }
                catch (System.SystemException)
                {
                    Define.HTTPAPUpdate = false;
                }
            }
        }
        internal static void CheckDeviceFW()
        {
            Define.HTTPFWItemName = "";
            Define.HTTPFWVersion = "";
            Define.HTTPFWFILEPATH = "";
            Define.HTTPFWFILENAME = "";
            XR = new System.Xml.XmlTextReader(Define.APFILEPATH + "\\Ver.txt");
            XR.XmlResolver = null;
            try
            {
                while (XR.Read())    //讀入XML檔   
                {
                    System.Xml.XmlNodeType nType = XR.NodeType;
                    // Matches items named MouseName + " Firmware Update Tool V" + version; "… Tool
                    // V1.2" gives ItemVersion "1.2". That version is compared against
                    // Define.UIVersion before the item is read, while the final update decision
                    // below uses Define.FWVersion.
                    if (nType == System.Xml.XmlNodeType.Element && XR.LocalName == "item" && XR["name"].Contains(Define.MouseName + " Firmware Update Tool V"))
                    {
                        Define.HTTPFWItemName = XR["name"];
                        ItemVersion = XR["name"].Replace(Define.MouseName + " Firmware Update Tool V", "").Trim();
                        if (Convert.ToSingle(ItemVersion) > Convert.ToSingle(Define.UIVersion))
                        {
                            while (XR.Read())
                            {
                                if (XR.LocalName == "type")
                                {
                                    XR.Read();
                                    Define.HTTPFWType = XR.Value.Trim();
                                    // Only type "driver" fills the firmware fields, collecting
                                    // version, zip-path and execute text until the item's end tag.
                                    if (XR.Value.Trim() == "driver")
                                    {
                                        while (XR.Read())
                                        {
                                            if (XR.LocalName == "version" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                            {
                                                XR.Read();
                                                Define.HTTPFWVersion = XR.Value.Trim();
                                            }
                                            if (XR.LocalName == "zip-path" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                            {
                                                XR.Read();
                                                Define.HTTPFWFILEPATH = XR.Value.Trim();
                                            }
                                            if (XR.LocalName == "execute" && XR.NodeType == System.Xml.XmlNodeType.Element)
                                            {
                                                XR.Read();
                                                Define.HTTPFWFILENAME = XR.Value.Trim();
                                            }
                                            if (XR.LocalName == "item" && XR.NodeType == System.Xml.XmlNodeType.EndElement)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.SystemException) { }
            XR.Close();
            if (Define.HTTPFWVersion != "")
            {
                try
                {
                    // Numeric comparison: a listed version above the device's FWVersion sets
                    // HTTPFWUpdate; an unparsable value sets it to false.
                    if (Convert.ToDouble(Define.FWVersion) >= Convert.ToDouble(Define.HTTPFWVersion))
                    {
                        Define.HTTPFWUpdate = false;
                    }
                    else
                    {
                        Define.HTTPFWUpdate = true;
                    }
                }
                catch (System.SystemException)
                {
                    Define.HTTPFWUpdate = false;
                }
            }
        }
        /// <summary>
        /// Probes the update index file for Define.UpdateName, on the debug or release path
        /// according to Define.updatedebug. It makes up to two attempts, each with a 20-second
        /// timeout, and blocks the caller meanwhile. Both failing sets checkweb and checkfail to
        /// true. A first-attempt success sets checkweb and leaves checkfail as it was unless the
        /// response is null.
        /// </summary>
        internal static void CheckWeb()
        {
            string mousewebaddressexe="";
            if (Define.updatedebug)
            {
                if (Define.MouseName != "")
                {
                    mousewebaddressexe = "http://liveupdate.vendor.example/pub/LiveUpdate/Debug/Motherboard/" + Define.UpdateName + ".idx";
                }
            }
            else
            {
                if (Define.MouseName != "")
                {
                    mousewebaddressexe = "http://liveupdate.vendor.example/pub/LiveUpdate/Release/Motherboard/" + Define.UpdateName + ".idx";
                }
            }
            try
            {
                // An empty MouseName leaves the address empty, so WebRequest.Create throws and
                // both attempts fail. A non-success HTTP status also throws, a WebException, from
                // GetResponse.
                Functions.httpRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(mousewebaddressexe);
                Functions.httpRequest.Timeout = 20000;
                Functions.httpResponse = (System.Net.HttpWebResponse)Functions.httpRequest.GetResponse();

                if (Functions.httpResponse == null)
                {
                    checkfail = true;
                }
                checkweb = true;
            }
            catch (System.SystemException)
            {
                // checkfail is cleared before the retry, so a successful second attempt reports no
                // failure.
                checkfail = false;
                try
                {
                    Functions.httpRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(mousewebaddressexe);
                    Functions.httpRequest.Timeout = 20000;
                    Functions.httpResponse = (System.Net.HttpWebResponse)Functions.httpRequest.GetResponse();

                    if (Functions.httpResponse == null)
                    {
                        checkfail = true;
                    }
                    checkweb = true;
                }
                catch (System.SystemException)
                {
                    checkweb = true;
                    checkfail = true;
                }
            }
        }
        #endregion
    }
}
