using System;
using System.IO;
using System.Text;
using Xunit;

namespace ElvaTra.Tests
{
    public class PlayerTests
    {
        /// <summary>
        /// Opens a clip as PlayerApp does: length, frame size, the comment tag's date, playing
        /// state, and the end of stream reported back.
        /// </summary>
        [Fact]
        public void OpensAndPlaysAClipToItsEnd()
        {
            string clip = TestClips.MakeMkv(Path.Combine(TestClips.NewFolder(), "cam1.mkv"), 2, "1292410438000000000");
            bool eos = false;

            using (Player player = new Player(IntPtr.Zero))
            {
                player.OnEOS += delegate { eos = true; };

                Assert.True(player.OpenFile(clip));
                Assert.InRange(player.ClipDuration, 19 * Player.OneSecond / 10, 21 * Player.OneSecond / 10);
                Assert.Equal(320, player.FrameWidth);
                Assert.Equal(240, player.FrameHeight);
                Assert.Equal("00:00:02", player.GetClipLength());
                // The comment tag is read by the bus watch, served once the clip is open.
                Assert.True(TestClips.WaitFor(() => player.FromTimeStamp == 1292410438000000000L, 5));

                player.PlayClip();
                Assert.Equal("Playing", player.GetCurrentState());
                Assert.True(TestClips.WaitFor(() => eos, 10));

                player.StopClip();
                Assert.Equal("Stopped", player.GetCurrentState());
            }
        }

        /// <summary>
        /// A comment tag that is no date leaves the clip without one, and the clip plays on.
        /// </summary>
        [Fact]
        public void CommentThatIsNoDateGivesNoDate()
        {
            string clip = TestClips.MakeMkv(Path.Combine(TestClips.NewFolder(), "cam1.mkv"), 1, "Camera1");
            bool eos = false;

            using (Player player = new Player(IntPtr.Zero))
            {
                player.OnEOS += delegate { eos = true; };

                Assert.True(player.OpenFile(clip));
                player.PlayClip();
                Assert.True(TestClips.WaitFor(() => eos, 10));
                Assert.Equal(0L, player.FromTimeStamp);
            }
        }

        /// <summary>
        /// A file GStreamer can't play is refused instead of retried for ever.
        /// </summary>
        [Fact]
        public void UnplayableFileIsRefused()
        {
            string clip = Path.Combine(TestClips.NewFolder(), "bad.mkv");
            File.WriteAllText(clip, "not a clip");

            using (Player player = new Player(IntPtr.Zero))
            {
                Assert.False(player.OpenFile(clip));
            }
        }

        /// <summary>
        /// A .prinera clip's date is the footer's seconds since 1970, shown from the first frame.
        /// </summary>
        [Fact]
        public void PrineraFooterGivesTheClipDate()
        {
            string clip = TestClips.MakePrinera(Path.Combine(TestClips.NewFolder(), "cam1.prinera"), 1, 1700000000L);

            using (Player player = new Player(IntPtr.Zero))
            {
                Assert.True(player.OpenFile(clip));
                Assert.True(player.IsPrinera);
                Assert.Equal(1700000000L * Player.OneSecond, player.FromTimeStamp);

                string timestamp;
                Assert.True(player.GetTimeStamp(out timestamp));
                Assert.Equal(new DateTime(2023, 11, 14, 22, 13, 20, DateTimeKind.Utc).ToLocalTime().ToString("dd/MM/yyyy HH:mm:ss"), timestamp);
            }
        }

        /// <summary>
        /// A scrambled .ayx header is restored on open, the clip plays, and closing scrambles it
        /// again.
        /// </summary>
        [Fact]
        public void AyxHeaderIsRestoredOnOpenAndScrambledOnClose()
        {
            string clip = TestClips.MakeMkv(Path.Combine(TestClips.NewFolder(), "cam1.ayx"), 1);
            byte[] plain = File.ReadAllBytes(clip);
            byte[] scrambled = (byte[])plain.Clone();
            for (int i = 0; i < 1000; i++)
            {
                scrambled[i] ^= (byte)"ayxvideo"[i % 8];
            }
            File.WriteAllBytes(clip, scrambled);

            using (Player player = new Player(IntPtr.Zero))
            {
                Assert.True(player.OpenFile(clip));
                Assert.Equal(plain, File.ReadAllBytes(clip));
                Assert.True(player.ClipDuration > 0);
                Assert.False(player.IsEncrypted());

                player.StopClip();
                player.EncryptDecrypt();
                Assert.Equal(scrambled, File.ReadAllBytes(clip));
            }
        }

        /// <summary>
        /// The snapshot of the paused clip is a JPEG inside the given folder.
        /// </summary>
        [Fact]
        public void SnapshotIsWrittenInsideTheFolder()
        {
            string folder = TestClips.NewFolder();
            string clip = TestClips.MakeMkv(Path.Combine(folder, "cam1.mkv"), 1);
            string pictures = Directory.CreateDirectory(Path.Combine(folder, "Pictures")).FullName;

            using (Player player = new Player(IntPtr.Zero))
            {
                Assert.True(player.OpenFile(clip));

                Assert.True(player.GetSnapshot(pictures, "cam1_0.jpg"));
                byte[] jpeg = File.ReadAllBytes(Path.Combine(pictures, "cam1_0.jpg"));
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, new[] { jpeg[0], jpeg[1] });
            }
        }
    }
}
