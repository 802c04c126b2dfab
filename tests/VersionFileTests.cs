/*
 * The online update check's reading of the version file, in the order liveupdate_Tick runs it.
 */
using System.IO;
using MainPage;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MP272_Mouse_Application_Program.Tests
{
    /// <summary>
    /// The CollectionBehavior attribute above turns off parallel test runs for the whole assembly.
    /// Every test class here sets shared statics in Define and Functions, so they must run one at a
    /// time.
    /// </summary>
    public class VersionFileTests
    {
        /// <summary>
        /// For example, Item("A", "AP", "1.28", "p.zip", "S.exe") gives &lt;item
        /// name="A"&gt;&lt;type&gt;AP&lt;/type&gt;&lt;version&gt;1.28&lt;/version&gt;&lt;zip-path&gt;p.zip&lt;/zip-path&gt;&lt;execute&gt;S.exe&lt;/execute&gt;&lt;/item&gt;.
        /// </summary>
        static string Item(string Name, string Type, string Version, string Zip, string Execute)
        {
            return "<item name=\"" + Name + "\"><type>" + Type + "</type><version>" + Version + "</version><zip-path>" + Zip +
                "</zip-path><execute>" + Execute + "</execute></item>";
        }

        /// <summary>
        /// Writes Ver.txt where OpenDevice creates it and runs the three readers as liveupdate_Tick does.
        /// </summary>
        static void Check(string MouseName, string Items)
        {
            // These are the installed versions that the file's versions are compared against.
            Define.UIVersion = "1.27";
            Define.FWVersion = "1.05";
            Define.MouseName = MouseName;
            Directory.CreateDirectory(Define.APFILEPATH);
            // The items sit inside one product element, whose name attribute GetProduct reads into
            // Define.ProductName.
            File.WriteAllText(Define.APFILEPATH + @"\Ver.txt", "<?xml version=\"1.0\"?><liveupdate><product name=\"ELVAVEL Armoury Driver\">" + Items + "</product></liveupdate>");
            Functions.GetProduct();
            Functions.CheckELVAVEL();
            // The firmware reader runs only when a model name is set.
            if (Define.MouseName != "")
                Functions.CheckDeviceFW();
        }

        [Fact]
        public void NewerVersionsSetTheFlagsAndTheSameVersionsClearThem()
        {
            // The driver item, type AP, has version 1.28, above 1.27. The firmware item, named for
            // the model, has 1.06, above 1.05. Both update flags come out true.
            Check("GLADIUS", Item("ELVAVEL Armoury Driver 1.28 for Windows", "AP", "1.28", "pub/Driver.zip", "Setup.exe") +
                Item("GLADIUS Firmware Update Tool V1.30", "driver", "1.06", "pub/FW.zip", "FWUpdate.exe"));

            Assert.Equal("ELVAVEL Armoury Driver", Define.ProductName);
            Assert.Equal("ELVAVEL Armoury Driver 1.28 for Windows", Define.HTTPDriverItemName);
            Assert.Equal("AP", Define.HTTPDriverType);
            Assert.Equal("1.28", Define.HTTPDriverUIVersion);
            Assert.Equal("pub/Driver.zip", Define.HTTPDriverFILEPATH);
            Assert.Equal("Setup.exe", Define.HTTPDriverFILENAME);
            Assert.Equal("GLADIUS Firmware Update Tool V1.30", Define.HTTPFWItemName);
            Assert.Equal("driver", Define.HTTPFWType);
            Assert.Equal("1.06", Define.HTTPFWVersion);
            Assert.Equal("pub/FW.zip", Define.HTTPFWFILEPATH);
            Assert.Equal("FWUpdate.exe", Define.HTTPFWFILENAME);
            Assert.True(Define.HTTPDriverUpdate);
            Assert.True(Define.HTTPFWUpdate);

            // With the same versions as installed, both flags are cleared. A run sets the flags
            // either way, not only upward.
            Check("GLADIUS", Item("ELVAVEL Armoury Driver 1.28 for Windows", "AP", "1.27", "pub/Driver.zip", "Setup.exe") +
                Item("GLADIUS Firmware Update Tool V1.30", "driver", "1.05", "pub/FW.zip", "FWUpdate.exe"));

            Assert.False(Define.HTTPDriverUpdate);
            Assert.False(Define.HTTPFWUpdate);
        }

        [Fact]
        public void AFileWithNoItemForThisModelLeavesTheFirmwareFieldsEmpty()
        {
            // The file has only another model's firmware item and no driver item, so both the
            // driver fields and the firmware fields come back as empty strings.
            Check("SICA", Item("GLADIUS Firmware Update Tool V1.30", "driver", "1.06", "pub/FW.zip", "FWUpdate.exe"));

            Assert.Equal("", Define.HTTPDriverItemName);
            Assert.Equal("", Define.HTTPDriverUIVersion);
            Assert.Equal("", Define.HTTPFWItemName);
            Assert.Equal("", Define.HTTPFWVersion);
            Assert.Equal("", Define.HTTPFWFILEPATH);
        }

        [Fact]
        public void AFirmwareVersionThatIsNotANumberClearsTheFirmwareFlag()
        {
            // The flag is set beforehand to show that the reader clears it.
            Define.HTTPFWUpdate = true;
            Check("GLADIUS", Item("GLADIUS Firmware Update Tool V1.30", "driver", "new", "pub/FW.zip", "FWUpdate.exe"));

            // A version that is not a number is still stored as given, but it never counts as
            // newer.
            Assert.Equal("new", Define.HTTPFWVersion);
            Assert.False(Define.HTTPFWUpdate);
        }
    }
}
