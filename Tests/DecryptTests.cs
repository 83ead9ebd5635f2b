/*
 * Decrypts a generated clip through the dialog's pipeline without showing the form. It then checks
 * that the copy opens in the player with a length between 1.9 and 2.1 times Player.OneSecond.
 */
using System;
using System.IO;
using Xunit;

namespace ElvaTra.Tests
{
    public class DecryptTests
    {
        /// <summary>
        /// The decrypted copy plays back with the source's length.
        /// </summary>
        [Fact]
        public void DecryptedCopyPlaysWithTheSourceLength()
        {
            string folder = TestClips.NewFolder();
            string clip = TestClips.MakePrinera(Path.Combine(folder, "cam1.prinera"), 2, 1700000000L);
            DecryptDlg decryptDlg = DecryptDlg.Instance();
            decryptDlg.Source = clip;
            decryptDlg.Destination = Path.Combine(folder, "cam1.mkv");

            // StartDecrypt only adds a bus watch, so a main loop must run for IsFinished to turn
            // true.
            using (TestClips.RunMainLoop())
            {
                decryptDlg.StartDecrypt();
                Assert.True(TestClips.WaitFor(() => decryptDlg.IsFinished, 10));
                Assert.Null(decryptDlg.PipeMessage);
            }
            // Dispose clears the shared instance, so later tests get a fresh dialog.
            decryptDlg.Dispose();

            using (Player player = new Player(IntPtr.Zero))
            {
                Assert.True(player.OpenFile(Path.Combine(folder, "cam1.mkv")));
                Assert.InRange(player.ClipDuration, 19 * Player.OneSecond / 10, 21 * Player.OneSecond / 10);
            }
        }
    }
}
