using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ElvaTra.Tests
{
    public class DownloadTests
    {
        /// <summary>
        /// One file from the export server: Finished, the same bytes, nothing left queued; and
        /// a missing file ends in Error with the pipe's message.
        /// </summary>
        [Fact]
        public void DownloadsAServedFileAndReportsAMissingOne()
        {
            string exports = TestClips.NewFolder();
            string served = TestClips.MakePrinera(Path.Combine(Directory.CreateDirectory(Path.Combine(exports, "7")).FullName, "cam1.prinera"), 1, 1700000000L);
            string target = Path.Combine(TestClips.NewFolder(), "cam1.prinera");
            Process server;
            int port = ExportServerFixture.Start(exports, out server);

            try
            {
                DownloadPipe downloadPipe = new DownloadPipe("http://127.0.0.1:" + port + "/files/7/cam1.prinera", target, "prinera");
                downloadPipe.StartDownload();
                Assert.True(TestClips.WaitFor(() => downloadPipe.DownloadState != DownloadStates.Downloading, 10));
                Assert.Equal(DownloadStates.Finished, downloadPipe.DownloadState);
                Assert.Equal(0u, downloadPipe.nBuffers);
                downloadPipe.Dispose();
                Assert.Equal(File.ReadAllBytes(served), File.ReadAllBytes(target));

                DownloadPipe missing = new DownloadPipe("http://127.0.0.1:" + port + "/files/7/none.prinera", target + ".2", "prinera");
                missing.StartDownload();
                Assert.True(TestClips.WaitFor(() => missing.DownloadState != DownloadStates.Downloading, 10));
                // The source's own error stays, though the failing source also ends the stream.
                System.Threading.Thread.Sleep(500);
                Assert.Equal(DownloadStates.Error, missing.DownloadState);
                Assert.Equal("Not Found", missing.PipeMessage);
                missing.Dispose();
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
