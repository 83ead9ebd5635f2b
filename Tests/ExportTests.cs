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
                AyxToAviConverter exporter = new AyxToAviConverter(clip, avi, 1500000, 240);
                exporter.TagTimeStamp = 1292410438000000000;
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Ready, 10));

                Thread exportThread = new Thread(exporter.Converting);
                exportThread.Start();
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Finished, 30));
                exportThread.Join();
                Assert.Equal(100, exporter.Progress);
            }

            using (Player player = new Player(IntPtr.Zero))
            {
                Assert.True(player.OpenFile(avi));
                Assert.InRange(player.ClipDuration, 19 * Player.OneSecond / 10, 21 * Player.OneSecond / 10);
                Assert.Equal(240, player.FrameHeight);
            }
        }

        /// <summary>
        /// A source that can't be read ends in Error with the pipe's message.
        /// </summary>
        [Fact]
        public void UnreadableSourceEndsInError()
        {
            string folder = TestClips.NewFolder();

            using (TestClips.RunMainLoop())
            {
                AyxToAviConverter exporter = new AyxToAviConverter(Path.Combine(folder, "missing.mkv"), Path.Combine(folder, "out.avi"), 1500000, 240);
                Assert.True(TestClips.WaitFor(() => exporter.CurrentConvState == ConverterState.Error, 10));
                Assert.Contains("missing.mkv", exporter.PipeMessage);
            }
        }
    }
}
