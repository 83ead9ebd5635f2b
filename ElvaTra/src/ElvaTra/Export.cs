/*
 * Single-instance dialog that converts Source into an AVI file chosen by the user and shows
 * progress and remaining time. On load it asks for the destination, builds an AyxToAviConverter
 * with the Bitrate setting and FrameHeight, wraps its Converting method in a thread, and enables
 * exportTimer. Each tick reads the converter state: it starts the thread on Ready, updates
 * progress and the estimate while Converting, and on Error or Finished stops and closes.
 * IsExporting is true from the chosen destination until the form closes, and Dispose clears the
 * singleton.
 */
using ObreLio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace ElvaTra
{
	public class Export : Form
	{
		#region Fields (10) 

		/// <summary>
		/// Dialog returned by Instance. Dispose resets it to null.
		/// </summary>
		private static Export instance;
		private static bool isExporting;
		private long timeStamp = 0L;
		/// <summary>
		/// Highest progress already shown. The Converting branch acts only when progress rises
		/// above it.
		/// </summary>
		private double lastProgress = 0;
		/// <summary>
		/// Remaining time is held as a DateTime offset from DateTime.MinValue. lastTimeConv equals
		/// currentTimeConv when no new estimate has come in since the last refresh.
		/// </summary>
		private DateTime lastTimeConv;
		private DateTime currentTimeConv;
		/// <summary>
		/// Progress at the last EstimateTime sample.
		/// </summary>
		private double lastTimeProgress;
		private TimeSpan diff;
		private string source = string.Empty;
		private string destination = string.Empty;
		private DateTime last = DateTime.Now;
		private DateTime now = DateTime.Now;
		/// <summary>
		/// Milliseconds taken per progress point, averaged into the estimate.
		/// </summary>
		private List<double> percentTimeConv = new List<double>();
		/// <summary>
		/// Progress updates counted since the time label was last refreshed.
		/// </summary>
		private int second;
		int frameHeight;
		private AyxToAviConverter exporter;
		private Thread exportThread;
		private IContainer components;
		private ProgressBar progressExport;
		private Button btnCancel;
		private Label lblProgress;
		private System.Windows.Forms.Timer exportTimer;
		private Label lblTime;
		#endregion Fields 

		#region Constructors (1)

		private Export()
		{
			this.InitializeComponent();
			this.lastTimeConv = new DateTime();
			this.currentTimeConv = new DateTime();
			this.Icon = Properties.Resources.Icon1;
			this.Text = Strings.ExportAVI;
			this.btnCancel.Text = Strings.Cancel;
		}

		#endregion Constructors 

		#region Properties (5) 

		public int FrameHeight
		{
			get { return this.frameHeight; }
			set { this.frameHeight = value; }
		}

		public string Source
		{
			get { return this.source; }
			set { this.source = value; }
		}

		public string Destination
		{
			get { return this.destination; }
			set { this.destination = value; }
		}
		public long TimeStamp
		{
			get { return this.timeStamp; }
			set { this.timeStamp = value; }
		}
		#endregion Properties 

		#region Methods (8)

		// Public Methods (1) 

		public static Export Instance()
		{

			// Creates the dialog on first use. After Dispose nulls instance, the next call builds
			// a new one.
			if (instance == null)
			{
				instance = new Export();
			}

			return instance;

		}

		// Private Methods (7) 

		private void BtnCancelClick(object sender, EventArgs e)
		{
			this.Close();
		}

		private void ExportTimerTick(object sender, EventArgs e)
		{

			// Polled by exportTimer. The conversion thread is started only when the converter
			// reports Ready, not when the dialog loads.
			switch (this.exporter.CurrentConvState)
			{
				case ConverterState.Initializing:

					this.lblProgress.Text = Strings.Wait;
					break;
				case ConverterState.Ready:

					this.exportThread.Start();

					break;
				case ConverterState.Converting:

					if (this.exporter.Progress > this.lastProgress)
					{
						this.EstimateTime();

						this.lastProgress = this.exporter.Progress;
						// The value is rounded to two places, then truncated for the label. For
						// example, 42.678 becomes 42.68 and shows 42%.
						this.lastProgress = Math.Round(this.lastProgress, 2);

						int tmpLast = (int)this.lastProgress;

						this.lblProgress.Text = Strings.Progress + tmpLast.ToString() + @"%";

						this.Text = Strings.Exporting;

						this.progressExport.Value = (int)this.exporter.Progress;


						// The time label is refreshed about every tenth progress increase, and
						// only after progress passes 1%. If no new estimate arrived since the last
						// refresh, the shown time is counted down by one second so the label keeps
						// moving. That happens only while at least one second is left.
						if (this.second >= 10 && this.exporter.Progress > 1f)
						{

							if (this.currentTimeConv == this.lastTimeConv)
							{
								if (this.currentTimeConv.Ticks >= TimeSpan.TicksPerSecond)
								{
									this.currentTimeConv = this.currentTimeConv.AddSeconds(-1);
								}
								this.lastTimeConv = currentTimeConv;
							}

							this.second = 0;

							this.lblTime.Text = Strings.EstimatedTime + AppUtils.GetLeftTime(currentTimeConv);

						}
						else
						{
							this.second++;
						}

					}

					break;
				case ConverterState.Error:

					// The modal box below pumps messages, so the timer stops first.
					this.exportTimer.Enabled = false;
					this.exporter.StopConverting();
					this.exportThread.Abort();
					// The partial output is deleted before the error box is shown.
					File.Delete(this.Destination);

					MessageBox.Show(this.exporter.PipeMessage == "No space left on the resource." ? Strings.NoSpaceOnDisk : Strings.ErrorOccured, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
					this.Close();
					break;
				case ConverterState.Finished:

					// Waits for the conversion thread to end before the dialog closes.
					this.exportThread.Join();
					this.exportTimer.Enabled = false;

					FileInfo info = new FileInfo(this.Destination);

					// Opens the folder that holds the new AVI with xdg-open.
					Process.Start("xdg-open", info.DirectoryName);

					this.Close();

					break;
			}

		}

		/// <summary>
		/// Closing while Converting, by Cancel or the window, stops the converter, aborts the
		/// thread and deletes the partial file. IsExporting is cleared on every close.
		/// </summary>
		private void ExportFormClosed(object sender, FormClosedEventArgs e)
		{
			if(this.exporter != null && this.exporter.CurrentConvState == ConverterState.Converting)
			{
				this.exporter.StopConverting();
				this.exportThread.Abort();
				File.Delete(this.Destination);
			}
			Export.isExporting = false;
		}

		/// <summary>
		/// If the save dialog is cancelled, the form closes without a converter, and exportTimer
		/// stays disabled.
		/// </summary>
		private void ExportLoad(object sender, EventArgs e)
		{
			long bitrate = (long)Convert.ToUInt64(AppUtils.GetSetting("Bitrate"));

			SaveFileDialog saveFileDlg = new SaveFileDialog();

			string startDir = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

			saveFileDlg.Title = Strings.ExportAVI;

			saveFileDlg.Filter = @"*.avi file|*.avi";
			saveFileDlg.InitialDirectory = startDir;
			saveFileDlg.FileName = this.Destination;

			if (saveFileDlg.ShowDialog() == DialogResult.OK)
			{
				this.Destination = saveFileDlg.FileName;
				this.lblProgress.Text = Strings.Initialization;

				this.exporter = new AyxToAviConverter(source, this.Destination, bitrate, this.frameHeight);
				this.exportThread = new Thread(this.exporter.Converting);
				this.exporter.TagTimeStamp = timeStamp;
				this.exportTimer.Enabled = true;
				Export.isExporting = true;
			}
			else
			{
				this.Close();
			}
		}

		/// <summary>
		/// Takes a sample each time progress has risen by at least one point since the last one:
		/// the milliseconds since the previous sample. Remaining points times the average gives the
		/// estimate. Example: progress 40 with an average of 2000 ms gives 60 × 2000 = 120000 ms,
		/// stored as a currentTimeConv of 2 minutes.
		/// </summary>
		private void EstimateTime()
		{

			int remaining = 100 - (int)exporter.Progress;

			if (exporter.Progress - lastTimeProgress >= 1)
			{

				now = DateTime.Now;
				diff = now - last;

				
				
				percentTimeConv.Add(diff.TotalMilliseconds);

				double average = percentTimeConv.Average();

				// After more than five samples, the list collapses to their average, so older
				// rates still count while the list stays short.
				if (percentTimeConv.Count > 5)
				{
					percentTimeConv.Clear();
					percentTimeConv.Add(average);
				}

				double estTime = remaining * average;

				this.currentTimeConv = new DateTime();
				this.currentTimeConv = this.currentTimeConv.AddMilliseconds(estTime);

				lastTimeProgress = exporter.Progress;

				last = now;
				lastTimeConv = currentTimeConv;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
			// Clearing instance lets Instance create a new dialog after this one is disposed.
			instance = null;
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Export));
			this.progressExport = new System.Windows.Forms.ProgressBar();
			this.btnCancel = new System.Windows.Forms.Button();
			this.lblProgress = new System.Windows.Forms.Label();
			this.exportTimer = new System.Windows.Forms.Timer(this.components);
			this.lblTime = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// progressExport
			// 
			this.progressExport.Location = new System.Drawing.Point(12, 33);
			this.progressExport.Name = "progressExport";
			this.progressExport.Size = new System.Drawing.Size(355, 23);
			this.progressExport.TabIndex = 0;
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(292, 62);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.Text = "Annulla";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
			// 
			// lblProgress
			// 
			this.lblProgress.AutoSize = true;
			this.lblProgress.Location = new System.Drawing.Point(9, 12);
			this.lblProgress.Name = "lblProgress";
			this.lblProgress.Size = new System.Drawing.Size(0, 13);
			this.lblProgress.TabIndex = 3;
			// 
			// exportTimer
			// 
			this.exportTimer.Tick += new System.EventHandler(this.ExportTimerTick);
			// 
			// lblTime
			// 
			this.lblTime.AutoSize = true;
			this.lblTime.Location = new System.Drawing.Point(255, 13);
			this.lblTime.Name = "lblTime";
			this.lblTime.Size = new System.Drawing.Size(0, 13);
			this.lblTime.TabIndex = 4;
			// 
			// Export
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(373, 91);
			this.Controls.Add(this.lblTime);
			this.Controls.Add(this.lblProgress);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.progressExport);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Export";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Esporta in AVI";
			this.Load += new System.EventHandler(this.ExportLoad);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExportFormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Methods 

		public static bool IsExporting
		{
			get { return isExporting; }
		}
	}
}
