using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElvaTra.Tests
{
    /// <summary>
    /// Clips made at test time with gst-launch-1.0, and a GLib main loop to serve bus watches.
    /// </summary>
    internal static class TestClips
    {
        /// <summary>
        /// A 320x240, 25 fps matroska clip of the given seconds, with a date `comment` tag when
        /// comment is not null.
        /// </summary>
        internal static string MakeMkv(string path, int seconds, string comment = null)
        {
            string tag = comment == null ? "" : "! taginject tags=comment=(string)" + comment + " ";
            return Launch(path, "videotestsrc num-buffers=" + (seconds * 25)
                + " ! video/x-raw,width=320,height=240,framerate=25/1 " + tag + "! jpegenc ! matroskamux");
        }

        /// <summary>
        /// Runs a gst-launch-1.0 pipeline whose last element's output is written to the file at path.
        /// </summary>
        internal static string Launch(string path, string pipeline)
        {
            Process gst = Process.Start(new ProcessStartInfo("gst-launch-1.0", "-q " + pipeline + " ! filesink location=\"" + path + "\"") { UseShellExecute = false });
            gst.WaitForExit();
            Assert.Equal(0, gst.ExitCode);
            return path;
        }

        /// <summary>
        /// A .prinera clip: a matroska clip followed by the 1024-byte footer
        /// "PRINERA &lt;seconds since 1970&gt; ayinterlaced=0".
        /// </summary>
        internal static string MakePrinera(string path, int seconds, long timestamp)
        {
            MakeMkv(path, seconds);
            byte[] footer = new byte[1024];
            Encoding.ASCII.GetBytes("PRINERA " + timestamp + " ayinterlaced=0").CopyTo(footer, 0);
            using (FileStream fs = new FileStream(path, FileMode.Append))
            {
                fs.Write(footer, 0, footer.Length);
            }
            return path;
        }

        internal static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "elvatra-" + Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs the default main loop on its own thread, as the player does, until disposed.
        /// </summary>
        internal static IDisposable RunMainLoop()
        {
            return new LoopRunner();
        }

        /// <summary>
        /// Waits up to the given seconds for the condition.
        /// </summary>
        internal static bool WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }
            return condition();
        }

        private class LoopRunner : IDisposable
        {
            private GLib.MainLoop loop = new GLib.MainLoop();
            private Thread thread;

            internal LoopRunner()
            {
                Gst.Application.Init();
                thread = new Thread(loop.Run);
                thread.Start();
            }

            public void Dispose()
            {
                loop.Quit();
                thread.Join();
            }
        }
    }
}
