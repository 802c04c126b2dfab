/*
 * Finding the mice and talking to them, through HIDFunction and Functions as MainWindow calls them,
 * against the device stand-in in stubs/hid.
 */
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;
using MainPage;
using Xunit;

namespace MP272_Mouse_Application_Program.Tests
{
    /// <summary>
    /// These tests share the hidstub library's device list with the other calls. Each test empties
    /// that list with HidStub_Reset first.
    /// </summary>
    public class DeviceTests
    {
        [DllImport("hidstub")] static extern void HidStub_Reset();
        [DllImport("hidstub")] static extern void HidStub_AddDevice(string Path, int VID, int PID, int Version, int FeatureLength, string Product, string Manufacturer, int Firmware);
        /// <summary>
        /// Copies up to Length bytes of the feature report recorded for Path and returns how many
        /// it copied.
        /// </summary>
        [DllImport("hidstub")] static extern int HidStub_Sent(string Path, byte[] Buffer, int Length);

        /// <summary>
        /// Every path ends with this suffix.
        /// </summary>
        const string Guid = "#{4d1e55b2-f16f-11cf-88cb-001111000030}";

        /// <summary>
        /// For example, Path("vid_0b05&amp;pid_0272&amp;mi_00") gives
        /// \\?\hid#vid_0b05&amp;pid_0272&amp;mi_00#7&amp;2b8e6a6&amp;0&amp;0000 followed by the
        /// suffix.
        /// </summary>
        static string Path(string Interface)
        {
            return @"\\?\hid#" + Interface + "#7&2b8e6a6&0&0000" + Guid;
        }

        /// <summary>
        /// Adds both interfaces of one mouse, mi_00 and mi_01&amp;col03. Each gets a 65-byte
        /// feature report, manufacturer "Vendor" and firmware byte 7.
        /// </summary>
        static void Mouse(string VidPid, int VID, int PID, int Version, string Name)
        {
            HidStub_AddDevice(Path(VidPid + "&mi_00"), VID, PID, Version, 65, Name, "Vendor", 7);
            HidStub_AddDevice(Path(VidPid + "&mi_01&col03"), VID, PID, Version, 65, Name, "Vendor", 7);
        }

        /// <summary>
        /// Beside the two kept mice, the list holds another vendor's interface with a kept product
        /// ID, two product IDs that are not kept, and a second 181a interface on another instance
        /// with no feature report. None of these may appear, and the kept mice keep their listing
        /// order.
        /// </summary>
        [Fact]
        public void ListingKeepsTheTwoMiceAndDropsTheOtherInterfaces()
        {
            HidStub_Reset();
            Mouse("vid_0b05&pid_0272", 0x0b05, 0x0272, 0x2901, "GLADIUS");
            HidStub_AddDevice(Path("vid_046d&pid_0272&mi_00"), 0x046d, 0x0272, 0x2901, 65, "Other", "Other", 7);
            Mouse("vid_0b05&pid_181a", 0x0b05, 0x181a, 0x1234, "Old");
            HidStub_AddDevice(Path("vid_0b05&pid_1234&mi_00"), 0x0b05, 0x1234, 0x2901, 65, "Other", "Vendor", 7);
            HidStub_AddDevice(Path("vid_0b05&pid_181a&mi_00").Replace("7&2b8e6a6", "8&3c1f2d"), 0x0b05, 0x181a, 0x2902, 0, "NoFeature", "Vendor", 7);
            Mouse("vid_12cf&pid_181b", 0x12cf, 0x181b, 0x3400, "SICA");

            ArrayList[] Device = HIDFunction.ListForHidDevice();

            // List 0 holds only the mi_00 path of each mouse. List 6 holds the col03 path at the
            // same index, so the two lists pair up.
            Assert.Equal(new object[] { Path("vid_0b05&pid_0272&mi_00"), Path("vid_12cf&pid_181b&mi_00") }, Device[0].ToArray());
            Assert.Equal(new object[] { "GLADIUS", "SICA" }, Device[1].ToArray());
            Assert.Equal(new[] { 0x0272, 0x181b }, Device[4].Cast<object>().Select(System.Convert.ToInt32));
            Assert.Equal(new[] { 0x2901, 0x3400 }, Device[5].Cast<object>().Select(System.Convert.ToInt32));
            Assert.Equal(new object[] { Path("vid_0b05&pid_0272&mi_01&col03"), Path("vid_12cf&pid_181b&mi_01&col03") }, Device[6].ToArray());
        }

        /// <summary>
        /// The dropped mouse is enumerated first and has no col03 interface. List 6 must still pair
        /// the kept mice with their own col03 paths.
        /// </summary>
        [Fact]
        public void ADroppedMouseWithoutACol03PathKeepsTheOthersCol03Paths()
        {
            HidStub_Reset();
            HidStub_AddDevice(Path("vid_0b05&pid_181a&mi_00"), 0x0b05, 0x181a, 0x1234, 65, "Old", "Vendor", 7);
            Mouse("vid_0b05&pid_0272", 0x0b05, 0x0272, 0x2901, "GLADIUS");
            Mouse("vid_12cf&pid_181b", 0x12cf, 0x181b, 0x3400, "SICA");
            HidStub_AddDevice(Path("vid_0b05&pid_181a&mi_00").Replace("7&2b8e6a6", "8&3c1f2d"), 0x0b05, 0x181a, 0x1234, 65, "Old", "Vendor", 7);

            ArrayList[] Device = HIDFunction.ListForHidDevice();

            Assert.Equal(new object[] { "GLADIUS", "SICA" }, Device[1].ToArray());
            Assert.Equal(new object[] { Path("vid_0b05&pid_0272&mi_01&col03"), Path("vid_12cf&pid_181b&mi_01&col03") }, Device[6].ToArray());
        }

        [Fact]
        public void WithNoMouseEveryListIsEmpty()
        {
            HidStub_Reset();

            ArrayList[] Device = HIDFunction.ListForHidDevice();

            // Every list in the array exists but is empty, none null.
            Assert.All(Device, List => Assert.Empty(List));
        }

        [Fact]
        public void SetFeatureReachesTheMouseAndTheFirmwareQueryIsAnswered()
        {
            HidStub_Reset();
            Mouse("vid_0b05&pid_0272", 0x0b05, 0x0272, 0x2901, "GLADIUS");
            string Col03 = Path("vid_0b05&pid_0272&mi_01&col03");
            byte[] Sent = new byte[3];

            Assert.True(Functions.SetFeature(new byte[] { 0x0C, 0xC4, 0x08 }, Col03));
            // Only 3 bytes were passed, yet the device received a full 65-byte report: the three
            // given bytes, then zeros.
            Assert.Equal(3, HidStub_Sent(Col03, Sent, 3));
            Assert.Equal(new byte[] { 0x0C, 0xC4, 0x08 }, Sent);
            byte[] Report = new byte[65];
            Assert.Equal(65, HidStub_Sent(Col03, Report, 65));
            Assert.All(Report.Skip(3), Byte => Assert.Equal(0, Byte));

            // FWVer[3] is 7, the firmware byte given to HidStub_AddDevice, so the answer comes
            // back from the device.
            byte[] FWVer = Functions.GetFeature(12, Col03, 9);
            Assert.Equal(176, FWVer[0]);
            Assert.Equal(7, FWVer[3]);

            // An empty device path makes SetFeature return false.
            Assert.False(Functions.SetFeature(new byte[] { 0x0C, 0xDF, 0x00 }, ""));
        }

        [Fact]
        public void TheMouseGuidIsReadFromItsOwnAddress()
        {
            HidStub_Reset();
            Mouse("vid_0b05&pid_0272", 0x0b05, 0x0272, 0x2901, "GLADIUS");
            string Col03 = Path("vid_0b05&pid_0272&mi_01&col03");
            // The listing runs first, as it does in the program.
            HIDFunction.ListForHidDevice();
            byte[] Report = new byte[65];

            // Both addresses are 0x100. Its low byte 0x00 must land at index MReadL and its high
            // byte 0x01 at MWriteH in the report sent.
            Functions.ReadMouseGuid(0x100, 0x100, Col03);

            Assert.Equal(65, HidStub_Sent(Col03, Report, 65));
            Assert.Equal(0x00, Report[Functions.MReadL]);
            Assert.Equal(0x01, Report[Functions.MWriteH]);
        }
    }
}
