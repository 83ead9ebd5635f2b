using System;
using System.Windows.Forms;

namespace ElvaTra
{
    static class Program
    {
        /// <summary>
        /// The main entry point: shows the splash and runs the player with the file or
        ///		prinera:// link given as the first argument.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            PrineraLog.AddLog("Starting application");

            SplashScreen.ShowSplashScreen();

            PlayerApp playerApp = new PlayerApp();
            playerApp.SelectedFile = args.Length > 0 ? args[0] : string.Empty;
            Application.Run(playerApp);
        }
    }
}
