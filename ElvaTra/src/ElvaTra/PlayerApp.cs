/*
 * Hosts a video player window that opens clips from a dialog, from a startup argument or by
 * drag-and-drop, and drives a Player object bound to the handle of a docked video panel. Startup
 * runs in a set order: the constructor puts the GStreamer plugin and registry paths in the
 * environment and builds the layout, then the Shown handler creates the Player and opens any
 * SelectedFile, so handlers that use player rely on that having run. Once a clip opens,
 * InitPlayerControls sizes the window, scales the slider range and enables a timer whose ticks
 * copy position, clip time and menu states from the player into the controls. Playback speed is a
 * slider index from 0 to 4 mapped to rates 0.25, 1, 4, 8 and 16, and fullscreen is a toggle that
 * saves and restores the window state.
 */
using ObreLio;
using EConTech.Windows.MACUI;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;

namespace ElvaTra
{
    /// <summary>
    /// This is the main class of the ElvaTra application which
    ///		has the gui and prinera file playing functionalities.
    /// </summary>
    public partial class PlayerApp : Form
    {
        /// <summary>
        /// The default clip start date.
        /// </summary>
        private const string FromTime = "01/01/1970";

        /// <summary>
        /// The state name reported by the player while it is playing.
        /// </summary>
        private const string GstreamerPlaying = "Playing";

        /// <summary>
        /// The minimum width of the video view.
        /// </summary>
        private const int PlayerMinWidth = 380;

        /// <summary>
        /// The SetWindowPos flag that shows the window.
        /// </summary>
        private const uint SwpShowWindow = 0x0040;

        /// <summary>
        /// Created in InitPlayer from the Shown handler, so it is null until the form is first
        /// shown; the timer, button, menu and close handlers use it directly.
        /// </summary>
        private Player player;
        /// <summary>
        /// Video surface built here rather than in the designer; its window handle is given to
        /// Player in InitPlayer, and it is the control that buttons and bars hand focus back to.
        /// </summary>
        private GstPlayer.VideoPanel pnlVideo = new GstPlayer.VideoPanel();

        /// <summary>
        /// Formatted total length from GetClipLength, set when a clip opens and shown after " / "
        /// in the clip-time label; empty until then.
        /// </summary>
        private string clipDuration = string.Empty;
        /// <summary>
        /// InitializeComponent assigns a new label to this field after this initializer runs, so
        /// the designer's label is the one placed on the form.
        /// </summary>
        private Label lblTimeStamp = new Label();

        /// <summary>
        /// True while FullscreenMode has the window borderless and covering the primary screen; the
        /// Escape handler and PlayerAppResizeEnd read it.
        /// </summary>
        private bool isFullscreenMode;
        /// <summary>
        /// Window state captured on entering fullscreen, so leaving fullscreen can return to
        /// maximized rather than normal.
        /// </summary>
        private bool isMaximized;

        /// <summary>
        /// Size and location restored on leaving fullscreen; written by InitPlayerControls after a
        /// clip opens and by PlayerAppResizeEnd.
        /// </summary>
        private System.Drawing.Size lastScreenSize;
        private System.Drawing.Point lastLocation;

        /// <summary>
        /// Define a system DLL library import, required in fullscreen mode for hiding
        ///		the app toolbars
        /// </summary>
        /// <param name="hwnd"></param>
        /// <param name="hwndInsertAfter"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="flags"></param>
        [DllImport("user32.dll")]
	    public static extern void SetWindowPos(IntPtr hwnd, IntPtr hwndInsertAfter, int x, int y, int width, int height, uint flags);
        /// <summary>
        /// The handle is declared as int, so callers pass Handle.ToInt32().
        /// </summary>
        [DllImport("User32.dll")]
        public static extern int SetForegroundWindow(int hWnd); 

        /// <summary>
        /// Divisor that maps player positions and durations onto the int range of barSlide: slider
        /// value is position divided by it, and a seek position is slider value times it. Set to
        /// 1,000,000 in the constructor and raised tenfold as needed in InitPlayerControls.
        /// </summary>
        private long DividePosition { get; set; }

        /// <summary>
        /// Also set by PnlVideoDragDrop; OpenFileFromArgs reads its Length, so it must be non-null
        /// whenever that method runs.
        /// </summary>
        public string SelectedFile { get; set; }

        /// <summary>
        /// Initializes the PlayerApp class.
        /// </summary>
        public PlayerApp()
        {
            // Must run first: it creates the designer controls, including the bars, buttons and
            // menu items the rest of the constructor configures.
            InitializeComponent();

            // Path.GetDirectoryName on the CodeBase URI leaves a "file:\" prefix, which the next
            // line removes by skipping six characters, e.g. "file:\C:\App\bin" becomes
            // "C:\App\bin".
            string exeDirectory = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            exeDirectory = exeDirectory.Substring(6, exeDirectory.Length - 6);

            // rootPath is the parent of the executable's directory, e.g. "C:\App\bin" gives
            // "C:\App", cut at the system's directory separator.
            int n = exeDirectory.LastIndexOf(Path.DirectorySeparatorChar, exeDirectory.Length - 1);
            string rootPath = exeDirectory.Substring(0, n);

            // Plugin folder is rootPath plus "\lib\gstreamer-0.10", e.g.
            // "C:\App\lib\gstreamer-0.10"; it is set in the environment before the Player is
            // created later in the Shown handler.
            string gstPath = rootPath + "\\lib" + "\\gstreamer-0.10";
            Environment.SetEnvironmentVariable("GST_PLUGIN_PATH", gstPath);

            // GST_REGISTRY points the plugin registry file at "player-registry-1.bin" in the
            // user's Personal folder.
            string registryPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\player-registry-1.bin";
            Environment.SetEnvironmentVariable("GST_REGISTRY", registryPath);

            PrineraLog.AddLog("path=" + exeDirectory);
            PrineraLog.AddLog("libpath=" + gstPath);

            // Window title comes from the PlayerName setting; InitPlayerControls later appends the
            // clip name to it.
            this.Text = AppUtils.GetSetting("PlayerName");

            // Starting scale before any clip opens; InitPlayerControls resets it to the same value
            // and may raise it.
            this.DividePosition = 1000000;

            this.Icon = Properties.Resources.Icon1;

            // BringToFront puts the panel at the front of the z-order, and WinForms docks front
            // controls last, so this Fill panel takes only the space left between the top menu and
            // the bottom-docked controls panel.
            this.Controls.Add(this.pnlVideo);
            this.pnlVideo.BringToFront();

            this.pnlVideo.BackColor = Color.Black;
            this.pnlVideo.Dock = DockStyle.Fill;
            // The centered logo on black shows while no clip is loaded.
            this.pnlVideo.BackgroundImage = Properties.Resources.player_logo1;
            this.pnlVideo.BackgroundImageLayout = ImageLayout.Center;
            this.pnlVideo.DoubleClick += new EventHandler(PnlVideoDoubleClick);

            // Both bars send focus back to pnlVideo as soon as they receive it, matching the
            // button handlers that set ActiveControl to the panel.
            this.barSlide.GotFocus += new EventHandler(SlideBarGotFocus);
            this.barSpeed.GotFocus += new EventHandler(SpeedBarGotFocus);

            // Drops are filtered by extension in DragEnter and opened through OpenFileFromArgs in
            // DragDrop.
            pnlVideo.AllowDrop = true;
            this.pnlVideo.DragEnter += new DragEventHandler(PnlVideoDragEnter);
            this.pnlVideo.DragDrop += new DragEventHandler(PnlVideoDragDrop);

            // Lays out the bottom controls once for the initial width; the Resize handler repeats
            // this on every size change.
            this.AdjustControls();

            // Menu texts and tooltips set in the designer are replaced here with the Strings
            // values.
            this.fileToolStripMenuItem.Text = Strings.File;
            this.openToolStripMenuItem.Text = Strings.Open;
            this.convertToolStripMenuItem.Text = Strings.ExportAVI;
            this.decryptFileToolStripMenuItem.Text = Strings.DecryptFile;
            this.closeToolStripMenuItem.Text = Strings.Close;
            this.helpToolStripMenuItem.Text = Strings.Help;
            this.aboutToolStripMenuItem.Text = Strings.About;

            this.ToolTip.SetToolTip(this.btnFrameBack, Strings.FrameBackward);
            this.ToolTip.SetToolTip(this.btnFrameForward, Strings.FrameForward);
            this.ToolTip.SetToolTip(this.btnStop, Strings.Stop);
            this.ToolTip.SetToolTip(this.btnPlay, Strings.PlayPause);
            this.ToolTip.SetToolTip(this.btnSnapshot, Strings.Snapshot);
            this.ToolTip.SetToolTip(this.btnFullscreen, Strings.Fullscreen);
            this.ToolTip.SetToolTip(this.barSpeed, Strings.PlayingSpeed);
        }

        /// <summary>
        /// End-of-stream handler registered in InitPlayer; StopPlaying rewinds the clip, pauses it
        /// and resets the slider and buttons.
        /// </summary>
        private void PlayerOnEos(object sender)
        {
            StopPlaying(); 
        }

        /// <summary>
        /// Initializes the player instance for GST calls
        /// </summary>
        private void InitPlayer()
        {
            // A failure creating the player is only reported in a message box, and the player
            // field then stays null.
            try
            {        
                // Get player class instance
                player = new Player(pnlVideo.Handle);
                // Subscribing here, right after construction, means every clip opened later
                // reports its end through PlayerOnEos.
                player.OnEOS += new Player.OnEndOfStream(PlayerOnEos);
             }
            catch (Exception e)
            {
                MessageBox.Show("InitPlayer: " + e.Message);
            }
        }

        /// <summary>
        /// A specific timer handler: during a play session it updates
        ///		all the required informations and toggels the buttons 
        ///	    when needed.
        /// </summary>
        private void AppTimerTick(object sender, EventArgs e)
        {
            // Runs every 10 ms, the Interval set in the designer, while the timer is enabled.
            long endTime;

            // Reads the current time position
            if (player.GetCurrentPosition(out endTime))
            {
                // The int cast fits because InitPlayerControls chose DividePosition so the whole
                // duration divided by it is at most int.MaxValue; e.g. a position of
                // 90,000,000,000 with divisor 1,000,000 gives slider value 90,000.
                this.barSlide.Value = (int)(endTime / this.DividePosition);
                ShowTimeStamp();
            }

            string strClipTime;

            // Updates current clip time
            if (player.GetClipTime(out strClipTime))
            {
                this.clipTime.Text = strClipTime + " / " + this.clipDuration;
            }

            // Disable or enable the export menu voice
            if ((player.FileName != string.Empty) && !Export.IsExporting)
            {
                this.convertToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.convertToolStripMenuItem.Enabled = false;
            }

            // Toggels the prinera-decryption menu voice
            if(this.player.IsPrinera)
            {
                this.decryptFileToolStripMenuItem.Enabled = true;
            }
            else
            {
                this.decryptFileToolStripMenuItem.Enabled = false;
            }
        }

        /// <summary>
        /// Closes the application.
        /// </summary>
        private void CloseToolStripMenuItemClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Opens the file dialog and plays a clip.
        /// </summary>
        private void OpenToolStripMenuItemClick(object sender, EventArgs e)
        {
            // PlayClip starts playback only when player.FileName is non-empty, so after a
            // cancelled dialog any clip already loaded plays on.
            OpenFile();

            // Starts the playing
            this.PlayClip();
        }

        /// <summary>
        /// Activates the fullscreen mode.
        /// </summary>
        private void PnlVideoDoubleClick(object sender, EventArgs e)
        {
            // Double-click toggles fullscreen, entering or leaving it, but only when a file is
            // loaded.
            if (player.FileName.Length == 0)
            {
                return;
            }

            this.FullscreenMode();
        }

        /// <summary>
        /// Activates the fullscreen mode.
        /// </summary>
        private void BtnFullscreenClick(object sender, EventArgs e)
        {
            // Focus moves to the video panel before the file check, so the button never keeps
            // focus.
            this.ActiveControl = this.pnlVideo;

            if (player.FileName.Length == 0)
            {
                return;
            }

            this.FullscreenMode();
        }

        /// <summary>
        /// Saves a snapshot of the current video view.
        /// </summary>
        private void BtnSnapshotClick(object sender, EventArgs e)
        {
            this.ActiveControl = this.pnlVideo;

            // Snapshots are taken only while a clip is playing or paused; the clip is paused first
            // and the play button switches to its play images.
            if (player.IsPlayingOrPaused())
            {
                this.player.PauseClip();
                btnPlay.NormalImage = Properties.Resources.player_play;
                btnPlay.HoverImage = Properties.Resources.player_play_hover;
                btnPlay.DownImage = Properties.Resources.player_play_pressed;

                int fileNumber = Properties.Settings.Default.FileNumber;

                // The image goes to My Pictures, named from the clip name without extension and
                // the persisted FileNumber setting.
                string dir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

                string snapshotFile = Path.GetFileNameWithoutExtension(player.FileName) + "_" + fileNumber + ".jpg";

                try
                {
                    this.player.GetSnapshot(dir, snapshotFile);
                    // The counter is advanced and saved only after GetSnapshot succeeds, so a
                    // failed capture reuses the same number. Example: clip "cam1.prinera" with
                    // FileNumber 7 gives "cam1_7.jpg" in My Pictures.
                    fileNumber++;
                    Properties.Settings.Default.FileNumber = fileNumber;
                    Properties.Settings.Default.Save();

                    // Any exception from GetSnapshot, the settings save or this Process.Start call
                    // is shown in a message box.
                    Process.Start("xdg-open", dir);
                }
                catch (Exception excpt)
                {
                    MessageBox.Show(excpt.Message);
                }
            }
        }

        /// <summary>
        /// Configures the gst player playing speed.
        /// </summary>
        private void BarSpeedScroll(object sender, EventArgs e)
        {
            // Speed changes apply at once only while playing; when paused, PlayClip applies the
            // selected rate on the next play because it compares it with player.PlayRate.
            if (player.IsPlaying())
            {
                // The rate call also takes a position, rebuilt from the slider, e.g. slider 90,000
                // times divisor 1,000,000 gives 90,000,000,000.
                long position = this.barSlide.Value * this.DividePosition;

                long playingSpeed = this.barSpeed.Value;
                if((playingSpeed <=4)&&(playingSpeed>=0))
                {
                    // Index-to-rate table: 0 is 0.25x, 1 is 1x, 2 is 4x, 3 is 8x and 4 is 16x,
                    // matching label1's "1/4x 1x 4x 8x 16x"; BarSlideScroll and PlayClip repeat
                    // the same table, so a change must be made in all three.
                    switch ((int)playingSpeed)
                    {
                        case 0:
                            player.PlayingSpeed(0.25, position);
                            break;
                        case 1:
                            player.PlayingSpeed(1, position);
                            break;
                        case 2:
                            player.PlayingSpeed(4, position);
                            break;
                        case 3:
                            player.PlayingSpeed(8, position);
                            break;
                        case 4:
                            player.PlayingSpeed(16, position);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Plays the current clip.
        /// </summary>
        private void BtnPlayClick(object sender, EventArgs e)
        {
            this.ActiveControl = this.pnlVideo;

            // With no file loaded the open dialog runs first; if it loads nothing, PlayClip below
            // still sees an empty FileName and does not start playback.
            if (player.FileName == string.Empty)
            {
                OpenFile();
            }

            // The toggle rests on the player's state name: exactly "Playing" pauses, and any other
            // state plays.
            if (player.GetCurrentState() == GstreamerPlaying)
            {
                this.PauseClip();
            }
            else
            {
                this.PlayClip();
            }
        }

        /// <summary>
        /// The frame forward control.
        /// </summary>
        private void BtnFrameForwardClick(object sender, EventArgs e)
        {
            if (this.player.IsPlayingOrPaused())
            {
                // The timer is started if it was stopped, e.g. after Stop, so the slider and clip
                // time follow the stepped frame.
                this.StartTimer();
                this.player.FrameForward();
                btnPlay.NormalImage = Properties.Resources.player_play;
                btnPlay.HoverImage = Properties.Resources.player_play_hover;
                btnPlay.DownImage = Properties.Resources.player_play_pressed;
            }

            this.ActiveControl = this.pnlVideo;
        }

        /// <summary>
        /// This handler moves the seek position of the stream to zero
        ///	     and pause it.
        /// </summary>
        private void BtnStopClick(object sender, EventArgs e)
        {
            this.ActiveControl = this.pnlVideo;

            // Acts only when a clip is playing or paused; StopPlaying rewinds it and leaves it
            // paused at the start.
            if (player.IsPlayingOrPaused())
            {
                this.StopPlaying();
            }
        }

        /// <summary>
        /// The frame back control.
        /// </summary>
        private void BtnFrameBackClick(object sender, EventArgs e)
        {
            // As with frame forward, the timer is started so the slider and clip time follow the
            // step backward.
            if (this.player.IsPlayingOrPaused())
            {
                this.StartTimer();
                this.player.FrameBack();
                btnPlay.NormalImage = Properties.Resources.player_play;
                btnPlay.HoverImage = Properties.Resources.player_play_hover;
                btnPlay.DownImage = Properties.Resources.player_play_pressed;
            }

            this.ActiveControl = this.pnlVideo;
        }

        /// <summary>
        /// Configures the position of the gst player.
        /// </summary>
        private void BarSlideScroll(object sender, EventArgs e)
        {
            // Seeking reuses the speed call: the slider value is scaled back to a position and
            // passed with the selected rate, so a seek keeps the current speed. Unlike
            // BarSpeedScroll, this runs whether or not the clip is playing.
            long position = this.barSlide.Value * this.DividePosition;

            long playingSpeed = this.barSpeed.Value;
            if ((playingSpeed <=4)&&(playingSpeed>=0))
            {
                switch ((int)playingSpeed)
                {
                    case 0:
                        player.PlayingSpeed(0.25, position);
                        break;
                    case 1:
                        player.PlayingSpeed(1, position);
                        break;
                    case 2:
                        player.PlayingSpeed(4, position);
                        break;
                    case 3:
                        player.PlayingSpeed(8, position);
                        break;
                    case 4:
                        player.PlayingSpeed(16, position);
                        break;
                }
            }
        }

        /// <summary>
        /// Adjusts the position of the controls.
        /// </summary>
        private void PlayerAppResize(object sender, EventArgs e)
        {
            // Resize fires on every size step, so the bottom controls follow the window as it is
            // dragged.
            this.AdjustControls();
        }

        /// <summary>
        /// Closes the fullscreen mode if window is in fullscreen and Esc key is pressed.
        /// </summary>
        private void PlayerAppKeyDown(object sender, KeyEventArgs e)
        {
            // Escape only leaves fullscreen; it never enters it, because the flag must already be
            // set.
            if (e.KeyCode == Keys.Escape && isFullscreenMode)
            {
                FullscreenMode();
            }
        }

        /// <summary>
        /// Opens the about dialog.
        /// </summary>
        private void AboutToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The dialog is centered over this form, e.g. form X 100, form width 754 and dialog
            // width 300 give X 100 + 377 - 150 = 327; it is shown modeless with this form as its
            // owner.
            AboutBox aboutDlg = AboutBox.Instance();
            aboutDlg.Owner = this;
            aboutDlg.SetBounds(Location.X + (this.Width) / 2 - aboutDlg.Width / 2,
                    Location.Y + (this.Height) / 2 - aboutDlg.Height / 2,
                    aboutDlg.Width, aboutDlg.Height);
            aboutDlg.Show();
        }

        /// <summary>
        /// Forces to maintain the reference of the video view.
        /// </summary>
        private void SlideBarGotFocus(object sender, EventArgs e)
        {
            this.ActiveControl = this.pnlVideo;
        }

        /// <summary>
        /// Forces to maintain the reference of the video view.
        /// </summary>
        private void SpeedBarGotFocus(object sender, EventArgs e)
        {
            this.ActiveControl = this.pnlVideo;
        }

        private void PlayerAppResizeEnd(object sender, EventArgs e)
        {
            // Only normal-state bounds outside fullscreen are saved, so neither a maximized nor a
            // fullscreen window overwrites the size restored after fullscreen.
            if (WindowState == FormWindowState.Normal && !isFullscreenMode)
            {
                lastScreenSize = Size;
                lastLocation = Location;
            }
        }

        /// <summary>
        /// The order is kept: playback stops, then EncryptDecrypt runs on the file, and only then
        /// is the player disposed.
        /// </summary>
        private void PlayerAppFormClosed(object sender, FormClosedEventArgs e)
        {
            // Stops player
            this.player.StopClip();

            // Encryps and decrypt if it's needed
            this.player.EncryptDecrypt();

            // Releases all the resorces
            player.Dispose();

            PrineraLog.AddLog("Closing Application");
        }

        private void ShowTimeStamp()
        {
            string fileStamp;

            // The stamp is refreshed only when its first ten characters differ from FromTime, so a
            // stamp at the 01/01/1970 default is left alone; Substring needs the stamp to be at
            // least ten characters long.
            if (player.GetTimeStamp(out fileStamp) &&
                (fileStamp.Substring(0, 10) != FromTime))
            {
                player.UpdateTimeStamp();
            }
        }

        private void FullscreenMode()
        {
            // Entering fullscreen: topmost, borderless, menu hidden and prior maximized state
            // saved, then SetWindowPos places the window at (0, 0) with the primary screen's full
            // width and height.
            if (!isFullscreenMode)
            {
                TopMost = true;
                BringToFront();
                FormBorderStyle = FormBorderStyle.None;
                menuStrip1.Visible = false;
                if (WindowState == FormWindowState.Maximized)
                {
                    isMaximized = true;
                }
                else
                {
                    isMaximized = false;
                }
                // Bounds come from the primary screen, so the window moves there whichever screen
                // it was on.
                SetWindowPos(this.Handle, IntPtr.Zero, 0, 0, Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height, SwpShowWindow);
                isFullscreenMode = true;
            }
            else
            {
                // Leaving fullscreen: size and location are restored before WindowState, so a
                // normal window lands at the saved bounds, while a saved maximized state then
                // overrides them; the sizable border comes back last.
                TopMost = false;
                menuStrip1.Visible = true;
                Size = lastScreenSize;
                Location = lastLocation;

                if (!isMaximized)
                {
                    WindowState = FormWindowState.Normal;
                }
                else
                {
                    WindowState = FormWindowState.Maximized;
                }
                
                FormBorderStyle = FormBorderStyle.Sizable;
                isFullscreenMode = false;
            }
        }

        /// <summary>
        /// After the dialog the extension is checked again, so a name outside the accepted list is
        /// rejected with a message even if the dialog allowed it.
        /// </summary>
        private void OpenFile()
        {
            OpenFileDialog openFileDlg = new OpenFileDialog();
            openFileDlg.Title = Strings.OpenFile;
            openFileDlg.Filter = Strings.FileFormats;
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                this.Refresh();
                PrineraLog.AddLog("Openning file: " + openFileDlg.FileName);
                if (!CheckFileExtension(openFileDlg.FileName))
                {
                    MessageBox.Show(Strings.InvalidFileFormat, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                if (player.OpenFile(openFileDlg.FileName))
                {
                    // Initiates controls
                    InitPlayerControls();
                }
                else
                {
                    // A failed open resets the UI to its empty state: timer off, logo back, play
                    // images, zero clip time, a 500 by 300 minimum size, slider range 0 to 0 and
                    // speed index 1, which is 1x.
                    appTimer.Enabled = false;
                    this.pnlVideo.BackgroundImage = Properties.Resources.syberen_logo_blackbg;
                    btnPlay.NormalImage = Properties.Resources.player_play;
                    btnPlay.HoverImage = Properties.Resources.player_play_hover;
                    btnPlay.DownImage = Properties.Resources.player_play_pressed;

                    this.clipTime.Text = "00:00:00 / 00:00:00";

                    this.MinimumSize = new System.Drawing.Size(500, 300);

                    this.barSlide.Value = 0;
                    this.barSlide.Maximum = 0;
                    this.barSpeed.Value = 1;

                    MessageBox.Show(Strings.NotPlayFile, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Stops the current playing clip.
        /// </summary>
        private void StopPlaying()
        {
            PrineraLog.AddLog("Stop Playing");

            // Stops the timer related to the current playing
            this.StopTimer();

            // Stipule the clip at the beginning
            player.StopClip();

            // Sets the play image
            this.btnPlay.NormalImage = Properties.Resources.player_play;
            this.btnPlay.HoverImage = Properties.Resources.player_play_hover;
            this.btnPlay.DownImage = Properties.Resources.player_play_pressed;

            // Clears the slide bar
            this.barSlide.Value = 0;

            // Pause clip and updates timer
            this.player.PauseClip();
            this.ShowTimeStamp();

            // The clip-time text is written only when InvokeRequired is false, i.e. on the thread
            // that owns the label; StopPlaying can also be reached from PlayerOnEos, and when
            // InvokeRequired is true the label keeps its last text.
            if (this.clipTime.InvokeRequired == false)
            {
                this.clipTime.Text = "00:00:00 / " + this.clipDuration;
            }
        }

        /// <summary>
        /// Pauses the current playing clip.
        /// </summary>
        private void PauseClip()
        {
            this.player.PauseClip();

            this.btnPlay.NormalImage = Properties.Resources.player_play;
            this.btnPlay.HoverImage = Properties.Resources.player_play_hover;
            this.btnPlay.DownImage = Properties.Resources.player_play_pressed;
        }

        /// <summary>
        /// Restarts the current paused clip.
        /// </summary>
        private void PlayClip()
        {
            // Calculates the relative clip position fo stream
            long position = this.barSlide.Value * this.DividePosition;

            // Playback starts only when a file is loaded; the rate block below runs either way
            // and, if the selected rate differs from player.PlayRate, calls PlayingSpeed with the
            // slider position computed above.
            if (player.FileName.Length != 0)
            {
                this.StartTimer();
                player.PlayClip();
                btnPlay.NormalImage = Properties.Resources.player_pause;
                btnPlay.HoverImage = Properties.Resources.player_pause_hover;
                btnPlay.DownImage = Properties.Resources.player_pause_pressed;
                PrineraLog.AddLog("Play clip");
            }

            // The rate defaults to 1 and stays 1 for an index outside 0 to 4.
            double playRate = 1;
            long playingSpeed = this.barSpeed.Value;
            if ((playingSpeed <= 4) && (playingSpeed >= 0))
            {
                switch ((int)playingSpeed)
                {
                    case 0:
                        playRate = 0.25;
                        break;
                    case 1:
                        playRate = 1;
                        break;
                    case 2:
                        playRate = 4;
                        break;
                    case 3:
                        playRate = 8;
                        break;
                    case 4:
                        playRate = 16;
                        break;
                }
            }

            // PlayingSpeed is called only when the rate changes, so a plain resume at the current
            // rate does not pass the slider position to the player.
            if (playRate != player.PlayRate)
            {
                player.PlayingSpeed(playRate, position);
            }
        }

        private void AdjustControls()
        {
            // With the designer sizes at Width 754 and clipTime 131 wide: barSlide is 754 - 131 -
            // 14 = 609 wide, clipTime X is 606, fullscreen X is 754 - 32 - 25 = 697 and snapshot X
            // is 697 - 32 - 5 = 660.
            this.barSlide.Width = this.Width - this.clipTime.Width - 14;
            this.clipTime.Location = new Point(this.Width - this.clipTime.Width - 17, clipTime.Location.Y);
            this.btnFullscreen.Location = new System.Drawing.Point(this.Width - this.btnFullscreen.Width - 25, this.btnFullscreen.Location.Y);
            this.btnSnapshot.Location = new Point(this.btnFullscreen.Location.X - this.btnSnapshot.Width - 5, this.btnSnapshot.Location.Y);

            // The center group is laid out left to right from btnFrameBack, each 5 pixels after
            // the previous: at Width 754, frame back X is 377 - 32 - 32 - 115 = 198, then stop
            // 235, play 272, frame forward 313 and label1 350, with barSpeed at 355, just below
            // its speed labels.
            this.btnFrameBack.Location = new System.Drawing.Point((this.Width / 2) - this.btnStop.Width - this.btnFrameBack.Width - this.barSpeed.Width, this.btnFrameBack.Location.Y);
            this.btnStop.Location = new System.Drawing.Point(this.btnFrameBack.Location.X + this.btnFrameBack.Width + 5, this.btnStop.Location.Y);
            this.btnPlay.Location = new System.Drawing.Point(this.btnStop.Location.X + this.btnStop.Width + 5, this.btnPlay.Location.Y);
            this.btnFrameForward.Location = new System.Drawing.Point(this.btnPlay.Location.X + this.btnPlay.Width + 5, this.btnFrameForward.Location.Y);
            this.label1.Location = new System.Drawing.Point(this.btnFrameForward.Location.X + this.btnFrameForward.Width + 5, this.label1.Location.Y);
            this.barSpeed.Location = new System.Drawing.Point(this.label1.Location.X + 5, this.barSpeed.Location.Y);
        }

        public void OpenFileFromArgs()
        {
            if(this.SelectedFile.Length != 0)
            {
                if(this.SelectedFile.StartsWith("prinera://"))
                {
                    // Cancelling the folder dialog ends the call without opening anything.
                    FolderBrowserDialog folderDlg = new FolderBrowserDialog();
                    if(folderDlg.ShowDialog() == DialogResult.OK)
                    {
                        PrineraLog.AddLog("OpenFileFromArgs 1");
                        DownloadDlg downloadDlg = new DownloadDlg(SelectedFile);
                        downloadDlg.DestinationFolder = folderDlg.SelectedPath;
                        PrineraLog.AddLog("OpenFileFromArgs 2");

                        // The download dialog is shown only when BeginDownload returns true, but
                        // FileToOpen is read either way.
                        if (downloadDlg.BeginDownload())
                        {
                            PrineraLog.AddLog("OpenFileFromArgs 3");
                            downloadDlg.ShowDialog();
                            PrineraLog.AddLog("OpenFileFromArgs 4");
                        }

                        // After exiting from the download dialog the file is ready to be read
                        this.SelectedFile = downloadDlg.FileToOpen;
                        downloadDlg.Dispose();
                        OpenFileFromArgs();
                    }
                }
                else
                {
                    if (!CheckFileExtension(SelectedFile))
                    {
                        MessageBox.Show(Strings.InvalidFileFormat, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    // A failed open on this path shows no message, unlike OpenFile.
                    if(player.OpenFile(SelectedFile))
                    {
                        // Initiates controls
                        InitPlayerControls();

                        this.PlayClip();
                    }
                }
            }
        }

        /// <summary>
        /// InitPlayer must run before OpenFileFromArgs, which calls player.OpenFile; the splash
        /// screen closes and the form repaints first, so the window is visible during player setup.
        /// </summary>
        private void PlayerAppShown(object sender, EventArgs e)
        {
            PrineraLog.AddLog("PlayerAppShown 1");
            SplashScreen.CloseSplashScreen();
            PrineraLog.AddLog("PlayerAppShown 2");

            this.Refresh();
            PrineraLog.AddLog("PlayerAppShown 3");

            InitPlayer();
            PrineraLog.AddLog("PlayerAppShown 4");

            OpenFileFromArgs();
            PrineraLog.AddLog("PlayerAppShown 5");

            // Asks Windows to bring this window to the front once startup and any opening are
            // done.
            SetForegroundWindow(this.Handle.ToInt32());
            PrineraLog.AddLog("PlayerAppShown 6");
        }

        private void PnlVideoDragEnter(object sender, DragEventArgs e)
        {
            // The drop is accepted as a copy only when the data carries files and the first one
            // has an accepted extension; other files in the drop are ignored.
            string[] files = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            e.Effect = (files != null && files.Length > 0 && CheckFileExtension(files[0])) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void PnlVideoDragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])(e.Data.GetData(DataFormats.FileDrop, false));
            // Only the first file is used; OpenFileFromArgs checks its extension again, then opens
            // and plays it.
            SelectedFile = files[0];
            this.OpenFileFromArgs();
        }

        private bool CheckFileExtension(string fileName)
        {
            // Matching is exact: each extension passes only in all-lowercase or all-uppercase
            // form, so ".avi" and ".AVI" pass but ".Avi" does not, and a name without an extension
            // gives an empty string and fails.
            string fileExtension = Path.GetExtension(fileName);

            bool isAYX = (fileExtension == ".ayx") || (fileExtension == ".AYX");
            bool isPRINERA = (fileExtension == ".prinera") || (fileExtension == ".PRINERA");
            bool isMKV = (fileExtension == ".mkv") || (fileExtension == ".MKV");
            bool isAVI = (fileExtension == ".avi") || (fileExtension == ".AVI");
            bool isMPG = (fileExtension == ".mpg") || (fileExtension == ".MPG");
            bool isMP4 = (fileExtension == ".mp4") || (fileExtension == ".MP4");
           
            if (!isMPG && !isMKV && !isMP4 && !isAVI && !isAYX && !isPRINERA)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This handler opens the export dialog in order to export the current clip to a different file.
        /// </summary>
        private void ConvertToolStripMenuItemClick(object sender, EventArgs e)
        {
            // The dialog is centered over this form as the About box is, and shown modally; the
            // clip is paused around it, and PlayClip afterwards resumes playback even if the clip
            // was paused before.
            Export exportDlg = Export.Instance();
            exportDlg.Owner = this;
            exportDlg.SetBounds(Location.X + (this.Width) / 2 - exportDlg.Width / 2,
                    Location.Y + (this.Height) / 2 - exportDlg.Height / 2,
                    exportDlg.Width, exportDlg.Height);
            // Initiates the parameters
            exportDlg.Source = this.player.FilePath;
            exportDlg.Destination = this.player.FileName;
            exportDlg.TimeStamp = this.player.FromTimeStamp;
            exportDlg.FrameHeight = player.FrameHeight;
            // The export destination is the clip's base name with ".avi", e.g. "cam1.prinera" becomes
            // "cam1.avi".
            exportDlg.Destination = Path.GetFileNameWithoutExtension(player.FileName) + ".avi";

            this.PauseClip();
            exportDlg.ShowDialog();
            this.PlayClip();
        }

        /// <summary>
        /// Runs after a successful player.OpenFile: it sets the slider scale, sizes the window from
        /// the frame size, sets minimum sizes, title and duration text, then enables the timer and
        /// records the bounds used when leaving fullscreen.
        /// </summary>
        private void InitPlayerControls()
        {
            int height = player.FrameHeight;
            int width = this.player.FrameWidth;
            // Height-to-width ratio, e.g. 1080 / 1920 = 0.5625, used to keep the video's shape
            // when the window is capped and when the minimum height is computed.
            double frameProportion = (double)height / width;

            this.DividePosition = 1000000;
            // The divisor grows tenfold until the scaled duration fits an int: a duration of
            // 5,000,000,000,000,000 gives 5,000,000,000 at 1,000,000, too large, then 500,000,000
            // at 10,000,000, which fits.
            while (this.player.ClipDuration / this.DividePosition > int.MaxValue)
            {
                this.DividePosition = this.DividePosition * 10;
            }

            this.barSlide.Maximum = (int)(this.player.ClipDuration / this.DividePosition);
            this.barSlide.Minimum = 0;

            this.barSlide.Value = 0;
            this.barSpeed.Value = 1;

            // Calculates height of the windows adapted to the resolution of the screen
            int calculatedHeight = height + this.Location.Y + this.controls.Height + 100;

            // Calculates width
            if (calculatedHeight >= Screen.PrimaryScreen.Bounds.Height)
            {
                // When the natural height would reach the screen's bottom, the window moves to
                // (20, 20) and the video height is capped at screen height minus controls height
                // minus 100, with width from the ratio: on a 1080-pixel screen with the 80-pixel
                // panel, height 900 and width 900 / 0.5625 = 1600.
                this.Location = new Point(20, 20);
                height = Screen.PrimaryScreen.Bounds.Height - controls.Height - 100;
                width = (int)(height / frameProportion);
            }

            // Window height is menu plus video plus controls and width is video plus 50, e.g. 24 +
            // 900 + 80 = 1004 high by 1650 wide.
            this.Height = this.menuStrip1.Height + height + this.controls.Height;
            this.Width = width + 50;

            this.ShowTimeStamp();
            this.btnPlay.NormalImage = Properties.Resources.player_play;
            btnPlay.HoverImage = Properties.Resources.player_play_hover;

            // The minimum video height follows the ratio from the fixed 380 minimum width, e.g.
            // 380 * 0.5625 = 213.75, truncated to 213; the window minimum is then 390 by 213 + 40
            // + 24 + 80 = 357.
            int playerMinHeight = (int)(PlayerMinWidth * frameProportion);

            pnlVideo.MinimumSize = new Size(PlayerMinWidth, playerMinHeight);
            // Calculates minimum size of the main windows
            this.MinimumSize = new Size(PlayerMinWidth + 10, playerMinHeight + 40 + this.menuStrip1.Height + this.controls.Height);

            Text = AppUtils.GetSetting("PlayerName") + " - " + player.FileName;

            this.clipDuration = player.GetClipLength();
            this.clipTime.Text = "00:00:00 / " + clipDuration;

            // The timer is enabled only after the slider range and DividePosition are set, since
            // each tick writes slider values scaled by that divisor.
            appTimer.Enabled = true;
            this.AdjustControls();

            lastScreenSize = Size;
            lastLocation = Location;
        }

        /// <summary>
        /// Start is called only when the timer is stopped; frame-step and play handlers call this
        /// on every click.
        /// </summary>
        private void StartTimer()
        {
            if (appTimer.Enabled == false)
            {
                appTimer.Start();
            }
        }

        private void StopTimer()
        {
            if (appTimer.Enabled == true)
            {
                appTimer.Stop();
            }
        }

        /// <summary>
        /// Foreground is requested on Load as well, and the Shown handler asks again after startup.
        /// </summary>
        private void PlayerAppLoad(object sender, EventArgs e)
        {
            SetForegroundWindow(this.Handle.ToInt32());
        }

        /// <summary>
        /// This handler opens a dialog in order to decrypt an encrypted prinera file.
        /// </summary>
        private void DecryptFileToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Same pattern as export: centered modal dialog, output named from the clip's base
            // name with ".mkv", e.g. "cam1.prinera" gives "cam1.mkv", with the clip paused before
            // and PlayClip called after.
            DecryptDlg decryptDlg = DecryptDlg.Instance();
            decryptDlg.Owner = this;
            decryptDlg.SetBounds(Location.X + (this.Width) / 2 - decryptDlg.Width / 2,
                    Location.Y + (this.Height) / 2 - decryptDlg.Height / 2,
                    decryptDlg.Width, decryptDlg.Height);
            // Initiates the parameters
            decryptDlg.Source = this.player.FilePath;
            decryptDlg.Destination = Path.GetFileNameWithoutExtension(player.FileName) + ".mkv";

            this.PauseClip();
            decryptDlg.ShowDialog();
            this.PlayClip();
        }
    }
}
