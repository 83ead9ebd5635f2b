namespace ElvaTra
{
    partial class PlayerApp
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerApp));
            this.appTimer = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.decryptFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblTimeStamp = new System.Windows.Forms.Label();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.controls = new GstPlayer.VideoPanel();
            this.btnPlay = new System.Windows.Forms.ImageButton();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSnapshot = new System.Windows.Forms.ImageButton();
            this.btnFullscreen = new System.Windows.Forms.ImageButton();
            this.btnFrameBack = new System.Windows.Forms.ImageButton();
            this.clipTime = new System.Windows.Forms.Label();
            this.btnFrameForward = new System.Windows.Forms.ImageButton();
            this.barSpeed = new EConTech.Windows.MACUI.MACTrackBar();
            this.barSlide = new EConTech.Windows.MACUI.MACTrackBar();
            this.btnStop = new System.Windows.Forms.ImageButton();
            this.menuStrip1.SuspendLayout();
            this.controls.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSnapshot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFullscreen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFrameBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFrameForward)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnStop)).BeginInit();
            this.SuspendLayout();
            // 
            // appTimer
            // 
            this.appTimer.Interval = 10;
            this.appTimer.Tick += new System.EventHandler(this.AppTimerTick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.BackColor = System.Drawing.Color.LightGray;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(754, 24);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.convertToolStripMenuItem,
            this.decryptFileToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.BackColor = System.Drawing.Color.LightGray;
            this.openToolStripMenuItem.Image = global::ElvaTra.Properties.Resources.open;
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.openToolStripMenuItem.Text = "Apri...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItemClick);
            // 
            // convertToolStripMenuItem
            // 
            this.convertToolStripMenuItem.BackColor = System.Drawing.Color.LightGray;
            this.convertToolStripMenuItem.Enabled = false;
            this.convertToolStripMenuItem.Image = global::ElvaTra.Properties.Resources._1298898638_Export;
            this.convertToolStripMenuItem.Name = "convertToolStripMenuItem";
            this.convertToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.convertToolStripMenuItem.Text = "Esporta in AVI";
            this.convertToolStripMenuItem.Click += new System.EventHandler(this.ConvertToolStripMenuItemClick);
            // 
            // decryptFileToolStripMenuItem
            // 
            this.decryptFileToolStripMenuItem.BackColor = System.Drawing.Color.LightGray;
            this.decryptFileToolStripMenuItem.Enabled = false;
            this.decryptFileToolStripMenuItem.Name = "decryptFileToolStripMenuItem";
            this.decryptFileToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.decryptFileToolStripMenuItem.Text = "Decrypt file";
            this.decryptFileToolStripMenuItem.Click += new System.EventHandler(this.DecryptFileToolStripMenuItemClick);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.BackColor = System.Drawing.Color.LightGray;
            this.closeToolStripMenuItem.Image = global::ElvaTra.Properties.Resources.exit;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(147, 22);
            this.closeToolStripMenuItem.Text = "Chiudi";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.CloseToolStripMenuItemClick);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.helpToolStripMenuItem.Text = "Aiuto";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.BackColor = System.Drawing.Color.LightGray;
            this.aboutToolStripMenuItem.Image = global::ElvaTra.Properties.Resources.info;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(150, 22);
            this.aboutToolStripMenuItem.Text = "Informazioni...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItemClick);
            // 
            // lblTimeStamp
            // 
            this.lblTimeStamp.AutoSize = true;
            this.lblTimeStamp.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTimeStamp.ForeColor = System.Drawing.Color.White;
            this.lblTimeStamp.Location = new System.Drawing.Point(475, 45);
            this.lblTimeStamp.Name = "lblTimeStamp";
            this.lblTimeStamp.Size = new System.Drawing.Size(0, 20);
            this.lblTimeStamp.TabIndex = 5;
            // 
            // controls
            // 
            this.controls.BackgroundImage = global::ElvaTra.Properties.Resources.control_player_bg2;
            this.controls.Controls.Add(this.btnPlay);
            this.controls.Controls.Add(this.label1);
            this.controls.Controls.Add(this.btnSnapshot);
            this.controls.Controls.Add(this.btnFullscreen);
            this.controls.Controls.Add(this.btnFrameBack);
            this.controls.Controls.Add(this.clipTime);
            this.controls.Controls.Add(this.btnFrameForward);
            this.controls.Controls.Add(this.barSpeed);
            this.controls.Controls.Add(this.barSlide);
            this.controls.Controls.Add(this.btnStop);
            this.controls.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.controls.Location = new System.Drawing.Point(0, 339);
            this.controls.Name = "controls";
            this.controls.Size = new System.Drawing.Size(754, 80);
            this.controls.TabIndex = 6;
            // 
            // btnPlay
            // 
            this.btnPlay.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnPlay.BackColor = System.Drawing.Color.Transparent;
            this.btnPlay.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnPlay.DownImage = global::ElvaTra.Properties.Resources.player_play_pressed;
            this.btnPlay.HoverImage = global::ElvaTra.Properties.Resources.player_play_hover;
            this.btnPlay.Location = new System.Drawing.Point(372, 38);
            this.btnPlay.Name = "btnPlay";
            this.btnPlay.NormalImage = global::ElvaTra.Properties.Resources.player_play;
            this.btnPlay.Size = new System.Drawing.Size(36, 32);
            this.btnPlay.TabIndex = 8;
            this.btnPlay.TabStop = false;
            this.ToolTip.SetToolTip(this.btnPlay, "Play/Pausa");
            this.btnPlay.Click += new System.EventHandler(this.BtnPlayClick);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(456, 36);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 13);
            this.label1.TabIndex = 13;
            this.label1.Text = "1/4x 1x    4x     8x   16x";
            // 
            // btnSnapshot
            // 
            this.btnSnapshot.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSnapshot.BackColor = System.Drawing.Color.Transparent;
            this.btnSnapshot.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSnapshot.DownImage = global::ElvaTra.Properties.Resources.player_snapshot_pressed;
            this.btnSnapshot.HoverImage = global::ElvaTra.Properties.Resources.player_snapshot_hover;
            this.btnSnapshot.Location = new System.Drawing.Point(676, 40);
            this.btnSnapshot.Name = "btnSnapshot";
            this.btnSnapshot.NormalImage = global::ElvaTra.Properties.Resources.player_snapshot;
            this.btnSnapshot.Size = new System.Drawing.Size(32, 28);
            this.btnSnapshot.TabIndex = 5;
            this.btnSnapshot.TabStop = false;
            this.ToolTip.SetToolTip(this.btnSnapshot, "Snapshot");
            this.btnSnapshot.Click += new System.EventHandler(this.BtnSnapshotClick);
            // 
            // btnFullscreen
            // 
            this.btnFullscreen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFullscreen.BackColor = System.Drawing.Color.Transparent;
            this.btnFullscreen.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnFullscreen.DownImage = global::ElvaTra.Properties.Resources.player_fullscreen_pressed1;
            this.btnFullscreen.HoverImage = global::ElvaTra.Properties.Resources.player_fullscreen_hover;
            this.btnFullscreen.Location = new System.Drawing.Point(714, 40);
            this.btnFullscreen.Name = "btnFullscreen";
            this.btnFullscreen.NormalImage = global::ElvaTra.Properties.Resources.player_fullscreen;
            this.btnFullscreen.Size = new System.Drawing.Size(32, 28);
            this.btnFullscreen.TabIndex = 4;
            this.btnFullscreen.TabStop = false;
            this.ToolTip.SetToolTip(this.btnFullscreen, "Tuttoschermo");
            this.btnFullscreen.Click += new System.EventHandler(this.BtnFullscreenClick);
            // 
            // btnFrameBack
            // 
            this.btnFrameBack.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnFrameBack.BackColor = System.Drawing.Color.Transparent;
            this.btnFrameBack.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnFrameBack.DownImage = global::ElvaTra.Properties.Resources.player_frameback_pressed;
            this.btnFrameBack.HoverImage = global::ElvaTra.Properties.Resources.player_frameback_hover;
            this.btnFrameBack.Location = new System.Drawing.Point(296, 40);
            this.btnFrameBack.Name = "btnFrameBack";
            this.btnFrameBack.NormalImage = global::ElvaTra.Properties.Resources.player_frameback;
            this.btnFrameBack.Size = new System.Drawing.Size(32, 28);
            this.btnFrameBack.TabIndex = 10;
            this.btnFrameBack.TabStop = false;
            this.ToolTip.SetToolTip(this.btnFrameBack, "Fotogramma indietro");
            this.btnFrameBack.Click += new System.EventHandler(this.BtnFrameBackClick);
            // 
            // clipTime
            // 
            this.clipTime.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.clipTime.AutoSize = true;
            this.clipTime.BackColor = System.Drawing.Color.Transparent;
            this.clipTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.clipTime.ForeColor = System.Drawing.Color.White;
            this.clipTime.Location = new System.Drawing.Point(615, 15);
            this.clipTime.Name = "clipTime";
            this.clipTime.Size = new System.Drawing.Size(131, 15);
            this.clipTime.TabIndex = 12;
            this.clipTime.Text = "00:00:00 / 00:00:00";
            // 
            // btnFrameForward
            // 
            this.btnFrameForward.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnFrameForward.BackColor = System.Drawing.Color.Transparent;
            this.btnFrameForward.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnFrameForward.DownImage = global::ElvaTra.Properties.Resources.player_frameforward_pressed;
            this.btnFrameForward.HoverImage = global::ElvaTra.Properties.Resources.player_frameforward_hover;
            this.btnFrameForward.Location = new System.Drawing.Point(414, 40);
            this.btnFrameForward.Name = "btnFrameForward";
            this.btnFrameForward.NormalImage = global::ElvaTra.Properties.Resources.player_frameforward;
            this.btnFrameForward.Size = new System.Drawing.Size(32, 28);
            this.btnFrameForward.TabIndex = 7;
            this.btnFrameForward.TabStop = false;
            this.ToolTip.SetToolTip(this.btnFrameForward, "Fotogramma avanti");
            this.btnFrameForward.Click += new System.EventHandler(this.BtnFrameForwardClick);
            // 
            // barSpeed
            // 
            this.barSpeed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.barSpeed.BackColor = System.Drawing.Color.Transparent;
            this.barSpeed.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.barSpeed.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.barSpeed.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
            this.barSpeed.IndentHeight = 6;
            this.barSpeed.Location = new System.Drawing.Point(461, 44);
            this.barSpeed.Margin = new System.Windows.Forms.Padding(0);
            this.barSpeed.Maximum = ((long)(4));
            this.barSpeed.Minimum = ((long)(0));
            this.barSpeed.Name = "barSpeed";
            this.barSpeed.Size = new System.Drawing.Size(115, 31);
            this.barSpeed.TabIndex = 6;
            this.barSpeed.TextTickStyle = System.Windows.Forms.TickStyle.None;
            this.barSpeed.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(146)))), ((int)(((byte)(148)))));
            this.barSpeed.TickHeight = 4;
            this.barSpeed.TickStyle = System.Windows.Forms.TickStyle.TopLeft;
            this.ToolTip.SetToolTip(this.barSpeed, "Velocità riproduzione");
            this.barSpeed.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(130)))), ((int)(((byte)(198)))));
            this.barSpeed.TrackerSize = new System.Drawing.Size(6, 14);
            this.barSpeed.TrackLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(93)))), ((int)(((byte)(90)))));
            this.barSpeed.TrackLineHeight = 3;
            this.barSpeed.Value = ((long)(1));
            this.barSpeed.Scroll += new System.EventHandler(this.BarSpeedScroll);
            // 
            // barSlide
            // 
            this.barSlide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.barSlide.BackColor = System.Drawing.Color.Transparent;
            this.barSlide.BorderColor = System.Drawing.SystemColors.ActiveBorder;
            this.barSlide.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.barSlide.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(123)))), ((int)(((byte)(125)))), ((int)(((byte)(123)))));
            this.barSlide.IndentHeight = 6;
            this.barSlide.Location = new System.Drawing.Point(0, 8);
            this.barSlide.Maximum = ((long)(0));
            this.barSlide.Minimum = ((long)(0));
            this.barSlide.Name = "barSlide";
            this.barSlide.Size = new System.Drawing.Size(617, 26);
            this.barSlide.TabIndex = 11;
            this.barSlide.TextTickStyle = System.Windows.Forms.TickStyle.None;
            this.barSlide.TickColor = System.Drawing.Color.FromArgb(((int)(((byte)(148)))), ((int)(((byte)(146)))), ((int)(((byte)(148)))));
            this.barSlide.TickHeight = 4;
            this.barSlide.TickStyle = System.Windows.Forms.TickStyle.None;
            this.barSlide.TrackerColor = System.Drawing.Color.FromArgb(((int)(((byte)(24)))), ((int)(((byte)(130)))), ((int)(((byte)(198)))));
            this.barSlide.TrackerSize = new System.Drawing.Size(9, 14);
            this.barSlide.TrackLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(90)))), ((int)(((byte)(93)))), ((int)(((byte)(90)))));
            this.barSlide.TrackLineHeight = 3;
            this.barSlide.Value = ((long)(0));
            this.barSlide.Scroll += new System.EventHandler(this.BarSlideScroll);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.btnStop.BackColor = System.Drawing.Color.Transparent;
            this.btnStop.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnStop.DownImage = global::ElvaTra.Properties.Resources.player_stop_pressed;
            this.btnStop.HoverImage = global::ElvaTra.Properties.Resources.player_stop_hover;
            this.btnStop.Location = new System.Drawing.Point(334, 40);
            this.btnStop.Name = "btnStop";
            this.btnStop.NormalImage = global::ElvaTra.Properties.Resources.player_stop;
            this.btnStop.Size = new System.Drawing.Size(32, 28);
            this.btnStop.TabIndex = 9;
            this.btnStop.TabStop = false;
            this.ToolTip.SetToolTip(this.btnStop, "Stop");
            this.btnStop.Click += new System.EventHandler(this.BtnStopClick);
            // 
            // PlayerApp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ClientSize = new System.Drawing.Size(754, 419);
            this.Controls.Add(this.controls);
            this.Controls.Add(this.lblTimeStamp);
            this.Controls.Add(this.menuStrip1);
            this.DoubleBuffered = true;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(500, 350);
            this.Name = "PlayerApp";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ElvaTra";
            this.Load += new System.EventHandler(this.PlayerAppLoad);
            this.Shown += new System.EventHandler(this.PlayerAppShown);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.PlayerAppFormClosed);
            this.Resize += new System.EventHandler(this.PlayerAppResize);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.PlayerAppKeyDown);
            this.ResizeEnd += new System.EventHandler(this.PlayerAppResizeEnd);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.controls.ResumeLayout(false);
            this.controls.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.btnPlay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnSnapshot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFullscreen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFrameBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnFrameForward)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnStop)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Timer appTimer;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ImageButton btnFullscreen;
        private System.Windows.Forms.ImageButton btnSnapshot;
        private EConTech.Windows.MACUI.MACTrackBar barSpeed;
        private System.Windows.Forms.ImageButton btnFrameForward;
        private System.Windows.Forms.ImageButton btnPlay;
        private System.Windows.Forms.ImageButton btnStop;
        private System.Windows.Forms.ImageButton btnFrameBack;
        private EConTech.Windows.MACUI.MACTrackBar barSlide;
        private System.Windows.Forms.Label clipTime;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip ToolTip;
        private GstPlayer.VideoPanel controls;
        private System.Windows.Forms.ToolStripMenuItem convertToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem decryptFileToolStripMenuItem;
    }
}
