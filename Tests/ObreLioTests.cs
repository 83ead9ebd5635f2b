using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using ObreLio;
using Xunit;

namespace ElvaTra.Tests
{
    /// <summary>
    /// Starts the export server's stand-in (ExportServer.exe, beside the tests) under Mono.
    /// </summary>
    internal static class ExportServerFixture
    {
        /// <summary>
        /// Start the server on a free port over exportsFolder (user "u", hash "h", stream type
        /// "prinera", camera 1), wait until the port answers and return it. Kill server after use.
        /// </summary>
        internal static int Start(string exportsFolder, out Process server)
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            int port;

            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" {2}",
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExportServer.exe"), exportsFolder, port)) { UseShellExecute = false });
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", port).Close();
                    return port;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            server.Kill();
            throw new TimeoutException("ExportServer did not answer on port " + port);
        }
    }

    public class ObreLioTests
    {
        /// <summary>
        /// A live export: the fields come from the export's folder.
        /// </summary>
        [Fact]
        public void InfoIsFilledFromTheExportFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Process server;
            int port;

            Directory.CreateDirectory(Path.Combine(folder, "7"));
            File.WriteAllBytes(Path.Combine(folder, "7", "cam1_a.prinera"), new byte[3000]);
            File.WriteAllBytes(Path.Combine(folder, "7", "cam1_b.prinera"), new byte[5000]);
            port = ExportServerFixture.Start(folder, out server);
            try
            {
                PrineraXmlRpcInfo info = new PrineraXmlRpcInfo("prinera://127.0.0.1:" + port + "/export?user=u&hash=h&id=7&aylook_id=1");

                Assert.Equal(new[] { "cam1_a", "cam1_b" }, info.Names);
                Assert.Equal(new[] { "http://127.0.0.1:" + port + "/files/7/cam1_a.prinera", "http://127.0.0.1:" + port + "/files/7/cam1_b.prinera" }, info.Urls);
                Assert.Equal(1, info.DownloadSize);
                Assert.Equal("prinera", info.StreamType);
                Assert.Equal(1, info.CameraId);
                Assert.Equal(5000, new WebClient().DownloadData(info.Urls[1]).Length);
            }
            finally
            {
                server.Kill();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// An expired export, a wrong hash and (after the kill) an unreachable server leave the fields
        /// unset without throwing.
        /// </summary>
        [Fact]
        public void ExpiredLinkAndWrongHashLeaveFieldsUnset()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Process server;
            int port;

            Directory.CreateDirectory(Path.Combine(folder, "7"));
            File.WriteAllBytes(Path.Combine(folder, "7", "cam1_a.prinera"), new byte[3000]);
            port = ExportServerFixture.Start(folder, out server);
            try
            {
                AssertUnset(new PrineraXmlRpcInfo("prinera://127.0.0.1:" + port + "/export?user=u&hash=h&id=8&aylook_id=1"));
                AssertUnset(new PrineraXmlRpcInfo("prinera://127.0.0.1:" + port + "/export?user=u&hash=wrong&id=7&aylook_id=1"));
            }
            finally
            {
                server.Kill();
                server.WaitForExit();
                Directory.Delete(folder, true);
            }
            AssertUnset(new PrineraXmlRpcInfo("prinera://127.0.0.1:" + port + "/export?user=u&hash=h&id=7&aylook_id=1"));
        }

        /// <summary>
        /// The constructor left every field at its default.
        /// </summary>
        private static void AssertUnset(PrineraXmlRpcInfo info)
        {
            Assert.Null(info.Names);
            Assert.Null(info.Urls);
            Assert.Equal(0, info.DownloadSize);
            Assert.Null(info.StreamType);
            Assert.Equal(0, info.CameraId);
        }
    }
}
