/*
 * The online version check, Functions.CheckWeb, run on a thread as OpenDevice runs it, against
 * the update server stand-in in stubs/liveupdate reached as the HTTP proxy.
 */
using System.IO;
using System.Net;
using System.Threading;
using MainPage;
using Stubs;
using Xunit;

namespace MP272_Mouse_Application_Program.Tests
{
    /// <summary>
    /// These tests set static state (the default proxy and Functions' flags and response), so they
    /// rely on the assembly-wide DisableTestParallelization attribute in VersionFileTests.
    /// </summary>
    public class CheckWebTests
    {
        /// <summary>
        /// The server maps a URL path onto these folders under its root, so each folder corresponds
        /// to one URL prefix the check can request.
        /// </summary>
        const string Release = "pub/LiveUpdate/Release/Motherboard/";
        const string Debug = "pub/LiveUpdate/Debug/Motherboard/";

        /// <summary>
        /// A new random folder per test, so no file left by another test can answer a request.
        /// </summary>
        static string Folder()
        {
            string Root = Path.Combine(Path.GetTempPath(), "liveupdate-" + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(Root, Release));
            Directory.CreateDirectory(Path.Combine(Root, Debug));
            return Root;
        }

        /// <summary>
        /// Sets the model as OpenDevice does for PID 6171, clears the two flags and runs CheckWeb on a thread.
        /// </summary>
        static void CheckWeb(bool Debug, int Port)
        {
            // Every request goes through the local server as a proxy, so the host name in the
            // program's URL does not matter, only its path.
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", Port);
            Define.MouseName = "SICA";
            Define.UpdateName = "ELVAVEL Sica";
            Define.updatedebug = Debug;
            // Both flags are cleared first, so the asserts see only what this run set.
            Functions.checkweb = false;
            Functions.checkfail = false;
            // Join makes the flags and Functions.httpResponse final before any assert reads them.
            Thread weblink = new Thread(Functions.CheckWeb);
            weblink.Start();
            weblink.Join();
        }

        static string Reply()
        {
            // Reads the body of the response CheckWeb left in Functions.httpResponse.
            using (StreamReader Reader = new StreamReader(Functions.httpResponse.GetResponseStream()))
            {
                return Reader.ReadToEnd();
            }
        }

        [Fact]
        public void TheServedIndexComesBack()
        {
            string Root = Folder();
            // The file is named after Define.UpdateName with .idx appended.
            File.WriteAllText(Path.Combine(Root, Release, "ELVAVEL Sica.idx"), "<release/>");
            using (LiveUpdateServer Server = new LiveUpdateServer(Root))
            {
                CheckWeb(false, Server.Port);
            }

            // checkweb true with checkfail false is the finished-and-succeeded case.
            Assert.True(Functions.checkweb);
            Assert.False(Functions.checkfail);
            Assert.Equal("<release/>", Reply());
        }

        [Fact]
        public void TheDebugSwitchFetchesTheDebugPath()
        {
            string Root = Folder();
            File.WriteAllText(Path.Combine(Root, Release, "ELVAVEL Sica.idx"), "<release/>");
            // The two folders hold different bodies, so the reply shows which path was fetched.
            File.WriteAllText(Path.Combine(Root, Debug, "ELVAVEL Sica.idx"), "<debug/>");
            using (LiveUpdateServer Server = new LiveUpdateServer(Root))
            {
                CheckWeb(true, Server.Port);
            }

            Assert.False(Functions.checkfail);
            Assert.Equal("<debug/>", Reply());
        }

        [Fact]
        public void AMissingFileOrNoServerSetsBothFlags()
        {
            int Port;
            // With the server up but no file behind the path, the 404 answer sets both flags.
            using (LiveUpdateServer Server = new LiveUpdateServer(Folder()))
            {
                Port = Server.Port;
                CheckWeb(false, Port);
                Assert.True(Functions.checkweb);
                Assert.True(Functions.checkfail);
            }

            // After Dispose the listener is stopped and nothing answers on that port, so the
            // failed connection also sets both flags.
            CheckWeb(false, Port);
            Assert.True(Functions.checkweb);
            Assert.True(Functions.checkfail);
        }
    }
}
