/*
 * Shows a borderless, centred logo window while the player starts. ShowSplashScreen creates and
 * shows at most one instance and paints it at once. CloseSplashScreen closes it and clears the
 * field, so a later call can show a new one.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElvaTra
{
    /// <summary>
    /// The logo window shown while the player starts.
    /// </summary>
    public class SplashScreen : Form
    {
        private static SplashScreen instance;

        private SplashScreen()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.BackColor = Color.Black;
            this.BackgroundImage = Properties.Resources.player_logo1;
            this.BackgroundImageLayout = ImageLayout.Center;
            this.ClientSize = new Size(400, 200);
        }

        public static void ShowSplashScreen()
        {
            if (instance == null)
            {
                instance = new SplashScreen();
                instance.Show();
                // Refresh paints now, before any message loop runs to do it.
                instance.Refresh();
            }
        }

        public static void CloseSplashScreen()
        {
            if (instance != null)
            {
                instance.Close();
                instance = null;
            }
        }
    }
}
