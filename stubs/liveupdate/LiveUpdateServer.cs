/*
 * Stand-in for the live-update server: a small HTTP server on 127.0.0.1 that serves the files under
 * a folder by their URL path, whatever the host name. Clients reach it as their HTTP proxy
 * (WebRequest.DefaultWebProxy), so the program's URLs stay as they are. A path with no file behind
 * it answers 404. The tests compile it in and start it on a free port.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
    public sealed class LiveUpdateServer : IDisposable
    {
        readonly TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
        readonly string Root;

        public LiveUpdateServer(string Root)
        {
            this.Root = Root;
            Listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)Listener.LocalEndpoint).Port; } }

        void Serve()
        {
            try
            {
                while (true)
                {
                    using (TcpClient Client = Listener.AcceptTcpClient())
                    {
                        Answer(Client.GetStream());
                    }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (InvalidOperationException) { }
        }

        void Answer(NetworkStream Stream)
        {
            StreamReader Reader = new StreamReader(Stream, Encoding.ASCII);
            string[] Request = (Reader.ReadLine() ?? "").Split(' ');
            while (!string.IsNullOrEmpty(Reader.ReadLine())) { }

            // A proxy request names the whole URL, "GET http://host/path HTTP/1.1"; only its path counts.
            string FilePath = null;
            Uri Url;
            if (Request.Length == 3 && Uri.TryCreate(new Uri("http://localhost/"), Request[1], out Url))
            {
                FilePath = Path.Combine(Root, Uri.UnescapeDataString(Url.AbsolutePath).TrimStart('/'));
            }
            bool Found = FilePath != null && File.Exists(FilePath);
            byte[] Body = Found ? File.ReadAllBytes(FilePath) : new byte[0];
            string Status = Found ? "200 OK" : "404 Not Found";
            byte[] Head = Encoding.ASCII.GetBytes("HTTP/1.1 " + Status + "\r\nContent-Length: " + Body.Length + "\r\nConnection: close\r\n\r\n");
            Stream.Write(Head, 0, Head.Length);
            Stream.Write(Body, 0, Body.Length);
        }

        public void Dispose()
        {
            Listener.Stop();
        }
    }
}
