/*
 * Drives AyxToAviConverter as the export dialog does. The converter is built inside a running main
 * loop, the test waits for Ready, runs Converting on its own thread and polls CurrentConvState
 * until Finished. The AVI is then opened in the player to check its length and frame height. A
 * second case adds a sound track. A third checks that an unreadable source, a stream with no
 * length and a full disk each end in Error.
 */
using System;
using System.IO;
using System.Threading;
using Xunit;

namespace ElvaTra.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// The conversion as Export drives it: Ready, Converting, Finished, and an AVI of the
        /// clip's length.
        /// </summary>
        [Fact]
        public void ExportsAClipToAvi()
        {
            string folder = TestClips.NewFolder();
            string clip = TestClips.MakeMkv(Path.Combine(folder, "cam1.mkv"), 2, "1292410438000000000");
            string avi = Path.Combine(folder, "cam1.avi");

            using (TestClips.RunMainLoop())
            {
                // The last argument, 240, reappears below as the expected frame height of the AVI.
                AyxToAviConverter exporter = new AyxToAviConverter(clip, avi, 1500000, 240);
                // TagTimeStamp gets the same value the clip was made with.
                exporter.TagTimeStamp = 1292410438000000000;
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Ready, 10));

                // Converting runs on its own thread so this thread can keep polling
                // CurrentConvState within the wait's limit.
                Thread exportThread = new Thread(exporter.Converting);
                exportThread.Start();
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Finished, 30));
                // Join makes sure Converting has returned before Progress is read and the AVI is
                // opened.
                exportThread.Join();
                Assert.Equal(100, exporter.Progress);
            }

            using (Player player = new Player(IntPtr.Zero))
            {
                Assert.True(player.OpenFile(avi));
                // The range accepts a length between 1.9 and 2.1 times Player.OneSecond.
                Assert.InRange(player.ClipDuration, 19 * Player.OneSecond / 10, 21 * Player.OneSecond / 10);
                Assert.Equal(240, player.FrameHeight);
            }
        }

        /// <summary>
        /// A clip with a sound track exports too: its audio pad has no frame rate.
        /// </summary>
        [Fact]
        public void ExportsAClipWithSound()
        {
            string folder = TestClips.NewFolder();
            // The audio branch reaches the muxer through its name, mux; 50 video frames at 25 per
            // second give two seconds of video.
            string clip = TestClips.Launch(Path.Combine(folder, "cam1.mkv"), "audiotestsrc num-buffers=86 ! audioconvert ! vorbisenc ! mux. "
                + "videotestsrc num-buffers=50 ! video/x-raw,width=320,height=240,framerate=25/1 ! avenc_mpeg4 ! matroskamux name=mux");

            using (TestClips.RunMainLoop())
            {
                AyxToAviConverter exporter = new AyxToAviConverter(clip, Path.Combine(folder, "cam1.avi"), 1500000, 240);
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Ready, 10));

                Thread exportThread = new Thread(exporter.Converting);
                exportThread.Start();
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Finished, 30));
                exportThread.Join();
            }
        }

        /// <summary>
        /// A source that can't be read, a clip with no length (an MJPEG stream) and a full disk
        /// each end in Error, with the pipe's message, and stay there.
        /// </summary>
        [Fact]
        public void FailuresEndInError()
        {
            string folder = TestClips.NewFolder();
            string clip = TestClips.MakeMkv(Path.Combine(folder, "cam1.mkv"), 2);
            string stream = TestClips.Launch(Path.Combine(folder, "cam2.mpg"), "videotestsrc num-buffers=50 ! video/x-raw,width=320,height=240,framerate=25/1 ! jpegenc ! multipartmux");

            using (TestClips.RunMainLoop())
            {
                // A missing source fails during construction, so Error is awaited without ever
                // starting Converting.
                AyxToAviConverter exporter = new AyxToAviConverter(Path.Combine(folder, "missing.mkv"), Path.Combine(folder, "out.avi"), 1500000, 240);
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Error, 10));
                Assert.Equal("Resource not found.", exporter.PipeMessage);

                exporter = new AyxToAviConverter(stream, Path.Combine(folder, "cam2.avi"), 1500000, 240);
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Error, 10));

                // /dev/full opens but fails every write with no space, so this case still reaches
                // Ready and fails only once Converting writes.
                exporter = new AyxToAviConverter(clip, "/dev/full", 1500000, 240);
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Ready, 10));
                Thread exportThread = new Thread(exporter.Converting);
                exportThread.Start();
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Error, 30));
                exportThread.Join();
                // Checked again after Join, so the state must stay Error after Converting returns
                // rather than move on to Finished.
                Assert.Equal(ConverterState.Error, exporter.CurrentConvState);
                Assert.Equal("No space left on the resource.", exporter.PipeMessage);
            }
        }
    }
}
