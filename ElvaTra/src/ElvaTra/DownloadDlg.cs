/*
 * Downloads a list of clip URLs one at a time into .prinera files in DestinationFolder, and shows
 * the downloaded size, percent and remaining time. The constructor reads the names, URLs and total
 * size from PrineraXmlRpcInfo. BeginDownload calls GetLink, which skips files already complete on
 * disk and starts a DownloadPipe for the next URL. From then on, dwnTimer polls the pipe every 500
 * ms to refresh the labels and move to the next link, and leftTimeTimer recomputes the estimate
 * every second. currentSize carries the bytes of skipped or finished files, so progress spans the
 * whole set.
 */
using ObreLio;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace ElvaTra
{
	public	class DownloadDlg : Form
	{
		/// <summary>
		/// A complete .prinera file has the ASCII tag "PRINERA " exactly 1024 bytes before its end.
		/// </summary>
		private const int FooterLength = 1024;
		/// <summary>
		/// 1,048,576 bytes. DownloadSize from the RPC info is counted in these units, and the
		/// labels divide by it to show MB.
		/// </summary>
		private const int OneMb = 0x100000;
		private	IContainer components;
		private	Button btnCancel;
		private	ProgressBar progressBar;
		private	Label lblDownloadedSize;
		private	Label lblEta;
		private	Label lblState;
		private	Timer dwnTimer;
		private	Timer leftTimeTimer;

		/// <summary>
		/// Byte count at the previous estimate. Together with lastTime it gives the rate over the
		/// last interval.
		/// </summary>
		private	long lastSize;
		private	DateTime lastTime;
		/// <summary>
		/// Recent remaining-time samples in seconds, which are smoothed and averaged into leftTime.
		/// </summary>
		private	List<long> leftTimes;
		private	long leftTime;
		private	long totalSize;
		/// <summary>
		/// Index into Urls and Names of the file being handled.
		/// </summary>
		private	int currentLink;
		/// <summary>
		/// Bytes of files already complete (skipped or finished), added to the current pipe's own
		/// count.
		/// </summary>
		private	long currentSize;
		private	string currentUrl;
		private	string currentFilePath;
		private	readonly PrineraXmlRpcInfo prineraInfo;

		private	DownloadPipe downloadPipe;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.btnCancel = new System.Windows.Forms.Button();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.lblDownloadedSize = new System.Windows.Forms.Label();
			this.lblEta = new System.Windows.Forms.Label();
			this.lblState = new System.Windows.Forms.Label();
			this.dwnTimer = new System.Windows.Forms.Timer(this.components);
			this.leftTimeTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// btnCancel
			// 
			this.btnCancel.Location = new System.Drawing.Point(339, 106);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 0;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
			// 
			// progressBar
			// 
			this.progressBar.Location = new System.Drawing.Point(12, 83);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(402, 17);
			this.progressBar.TabIndex = 1;
			// 
			// lblDownloadedSize
			// 
			this.lblDownloadedSize.AutoSize = true;
			this.lblDownloadedSize.Location = new System.Drawing.Point(13, 16);
			this.lblDownloadedSize.Name = "lblDownloadedSize";
			this.lblDownloadedSize.Size = new System.Drawing.Size(94, 13);
			this.lblDownloadedSize.TabIndex = 3;
			this.lblDownloadedSize.Text = "Downlaoded size: ";
			// 
			// lblEta
			// 
			this.lblEta.AutoSize = true;
			this.lblEta.Location = new System.Drawing.Point(13, 38);
			this.lblEta.Name = "lblEta";
			this.lblEta.Size = new System.Drawing.Size(85, 13);
			this.lblEta.TabIndex = 4;
			this.lblEta.Text = "Estimated Time: ";
			// 
			// lblState
			// 
			this.lblState.AutoSize = true;
			this.lblState.Location = new System.Drawing.Point(13, 61);
			this.lblState.Name = "lblState";
			this.lblState.Size = new System.Drawing.Size(141, 13);
			this.lblState.TabIndex = 5;
			this.lblState.Text = "Current dowloading x from n.";
			// 
			// dwnTimer
			// 
			this.dwnTimer.Interval = 500;
			this.dwnTimer.Tick += new System.EventHandler(this.DwnTimerTick);
			// 
			// leftTimeTimer
			// 
			this.leftTimeTimer.Interval = 1000;
			this.leftTimeTimer.Tick += new System.EventHandler(this.LeftTimeTimerTick);
			// 
			// DownloadDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(444, 142);
			this.Controls.Add(this.lblState);
			this.Controls.Add(this.lblEta);
			this.Controls.Add(this.lblDownloadedSize);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DownloadDlg";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "DownloadDlg";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DownloadDlgFormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		public string DestinationFolder
		{
			get;
			set;
		}

		public string FileToOpen
		{
			get;
			private set;
		}

		/// <summary>
		/// Errors while reading the RPC info are shown in a message box and the form is closed; the
		/// constructor does not rethrow them.
		/// </summary>
		public DownloadDlg(string url)
		{
			PrineraLog.AddLog("DownloadDlg 1: " + url);
			InitializeComponent();

			PrineraLog.AddLog("DownloadDlg 2");
			this.Text = Strings.Downloading;
			PrineraLog.AddLog("DownloadDlg 3");
			leftTime = 0;
			lastTime = DateTime.Now;
			leftTimes = new List<long>();
			progressBar.Maximum = 100;
			currentLink = 0;

			FileToOpen = string.Empty;

			try
			{
				PrineraLog.AddLog("DownloadDlg 4");
				prineraInfo = new PrineraXmlRpcInfo(url);
				PrineraLog.AddLog("DownloadDlg 5");
				if (prineraInfo.Names == null)
				{
					throw new Exception("Nothing to download, export link expired!");
				}

				List<string> names = new List<string>();

				foreach (string name in prineraInfo.Names)
				{
					// Characters not allowed in Windows file names become '_'. For example, a:b/c
					// becomes a_b_c.
					Regex reg = new Regex("[<>:\"/\\\\|?*]");
					names.Add(reg.Replace(name, "_"));
				}

				prineraInfo.Names = names.ToArray();

				if (prineraInfo.DownloadSize == 0)
				{
					throw new Exception("Nothing to download, clip durraton is zero!");
				}

				PrineraLog.AddPrineraRpcStruct(prineraInfo);

				// The cast to long comes before the multiply. Example: DownloadSize 3 gives
				// 3,145,728 bytes.
				totalSize = (long)prineraInfo.DownloadSize * OneMb;
			}
			catch (Exception e)
			{
				MessageBox.Show(e.Message);
				Close();
			}
		}

		/// <summary>
		/// The timers start only when GetLink started a download. False means there are no URLs or
		/// every file is already complete.
		/// </summary>
		public bool BeginDownload()
		{
			bool success = GetLink();

			if (success)
			{
				dwnTimer.Start();
				leftTimeTimer.Start();
			}

			return success;
		}

		void BtnCancelClick(object sender, EventArgs e)
		{
			dwnTimer.Stop();
			downloadPipe.StopDownload();
			downloadPipe.Dispose();
			if (currentLink == 0)
			{
				FileToOpen = string.Empty;
			}
			Close();
		}

		/// <summary>
		/// Remaining seconds = remaining bytes × elapsed seconds ÷ bytes gained since the last
		/// call. Example: 50 MB left and 2 MB gained in 1 s gives 25 s.
		/// </summary>
		private void UpdateLeftTime()
		{
			// Once more than 15 samples build up, the 5 oldest are dropped so the average follows
			// recent speed.
			if (leftTimes.Count > 15)
			{
				leftTimes.RemoveAt(0);
				leftTimes.RemoveAt(0);
				leftTimes.RemoveAt(0);
				leftTimes.RemoveAt(0);
				leftTimes.RemoveAt(0);
			}

			long downloadedSize = downloadPipe.DownloadedSize + currentSize;

			long sizediff = downloadedSize - lastSize;

			long currentTotSize = totalSize;

			long timeToEnd = 0;

			TimeSpan timeLapse = DateTime.Now - this.lastTime;

			// When the downloaded count reaches or passes the total, the whole total is used as
			// the remaining size.
			if (downloadedSize < totalSize)
			{
				currentTotSize -= downloadedSize;
			}

			if (sizediff > 0)
			{
				timeToEnd = (long)(currentTotSize * timeLapse.TotalSeconds / sizediff);
			}

			lastSize = downloadedSize;
			lastTime = DateTime.Now;

			// Zero results, such as stalls with no bytes gained, are not stored.
			if (timeToEnd > 0)
			{
				leftTimes.Add(timeToEnd);
			}

			if (leftTimes.Count > 0)
			{
				CutTimesPeaks();
				leftTime = Convert.ToInt64(leftTimes.Average());
			}
			else
			{
				leftTime = 0;
			}
		}

		/// <summary>
		/// Clamps each inner sample to the sum of its two neighbours, working in place from left to
		/// right. For example, 10, 90, 12 becomes 10, 22, 12.
		/// </summary>
		private void CutTimesPeaks()
		{
			for (int i = 1; i < leftTimes.Count - 1; i++)
			{
				if (leftTimes[i] > leftTimes[i - 1] + leftTimes[i + 1])
				{
					leftTimes[i] = leftTimes[i - 1] + leftTimes[i + 1];
				}
			}
		}

		/// <summary>
		/// leftTime is in seconds. Examples: 7300 gives 7300/3600 = 2 hours, 4000 gives 1 hour, 600
		/// gives 10 minutes, and 100 gives less than a minute.
		/// </summary>
		private string GetLeftTimeString()
		{
			if (leftTime <= 0){
				return "estimating...";
			}

			if (leftTime > 6120){
				return string.Format(Strings.Hours, leftTime / 3600);
			}else if (leftTime < 6120 && leftTime > 3000){
				return string.Format(Strings.Hour, 1);
			}else if (leftTime < 3001 && leftTime > 120){
				return string.Format(Strings.Minutes, leftTime / 60);
			}else if (leftTime < 121){
				return Strings.LessMinute;
			}
			else{
				return "estimating...";
			}
		}

		private void DwnTimerTick(object sender, EventArgs e)
		{
			switch (downloadPipe.DownloadState)
			{
				// Percent covers all files: the finished bytes in currentSize plus the pipe's
				// count, over totalSize. The value is checked against Maximum before it is
				// assigned to the bar.
				case DownloadStates.Downloading:
					int percent = 0;

					if (totalSize > 0)
					{
						percent = Convert.ToInt32((double)(downloadPipe.DownloadedSize + currentSize) / totalSize * 100);
					}
					lblDownloadedSize.Text = string.Format(Strings.DownloadedSize, (currentSize + downloadPipe.DownloadedSize) / OneMb, totalSize / OneMb, percent);
					lblEta.Text = Strings.EstimatedTime + GetLeftTimeString();
					lblState.Text = string.Format(Strings.CurrentDownloading, currentLink + 1, prineraInfo.Urls.Length);
					if (percent <= progressBar.Maximum)
					{
						progressBar.Value = percent;
					}
					break;
				case DownloadStates.Error:
					dwnTimer.Stop();

					PrineraLog.AddLog(downloadPipe.PipeMessage);

					this.downloadPipe.StopDownload();
					downloadPipe.Dispose();

					MessageBox.Show(downloadPipe.PipeMessage == "No space left on the resource." ? Strings.NoSpaceOnDisk : Strings.DownloadError, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

					// The file being written is incomplete, so it stops being the file to open if
					// it had been chosen.
					if(FileToOpen == currentFilePath)
					{
						FileToOpen = string.Empty;
					}

					dwnTimer.Stop();
					downloadPipe.Dispose();
					Close();
					break;
				case DownloadStates.Finished:

					// The finished file is counted, and the link advances, only when the pipe has
					// no buffers left.
					if (downloadPipe.nBuffers == 0)
					{
						currentSize += downloadPipe.DownloadedSize;
						currentLink++;
					}

					// If links remain, the old pipe is disposed and GetLink starts the next file,
					// skipping any that are already complete.
					if (currentLink < prineraInfo.Urls.Length)
					{
						downloadPipe.Dispose();
						GetLink();
					}
					else
					{
						dwnTimer.Stop();
						this.downloadPipe.Dispose();
						Close();
					}
					break;
				case DownloadStates.FinishedAll:
					break;
				case DownloadStates.Canceled:
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Runs on every close path, whether Cancel, error or completion, and releases the pipe and
		/// both timers.
		/// </summary>
		private void DownloadDlgFormClosed(object sender, FormClosedEventArgs e)
		{
			downloadPipe.Dispose();
			dwnTimer.Stop();
			leftTimeTimer.Stop();

			PrineraLog.AddLog("Closing Download dialog");
		}

		private void LeftTimeTimerTick(object sender, EventArgs e)
		{
			UpdateLeftTime();
		}

		private bool GetLink()
		{
			// Skips files already complete on disk. IsFileExistAndOk adds their sizes to
			// currentSize, and the first one skipped becomes FileToOpen.
			while (IsFileExistAndOk(GetSinkFileName(currentLink)) && currentLink < prineraInfo.Urls.Length)
			{
				if (FileToOpen == string.Empty)
				{
					FileToOpen = GetSinkFileName(currentLink);
				}
				currentLink++;

			}

			if (prineraInfo.Urls != null && currentLink < prineraInfo.Urls.Length)
			{
				currentUrl = prineraInfo.Urls[currentLink];
				currentFilePath = GetSinkFileName(currentLink);

				if(FileToOpen == string.Empty)
				{
					FileToOpen = currentFilePath;
				}

				DownloadCurrentUrl();
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Indexes beyond Names get "Untitled&lt;n&gt;.prinera". For example, folder C:\Clips with name
		/// Cam1 gives C:\Clips\Cam1.prinera.
		/// </summary>
		private string GetSinkFileName(int fileNumber)
		{
			string currentFilePath;
			if (prineraInfo.Names != null && fileNumber < prineraInfo.Names.Length)
			{
				currentFilePath = Path.Combine(DestinationFolder, prineraInfo.Names[fileNumber] + @".prinera");

			}
			else
			{
				currentFilePath = Path.Combine(DestinationFolder, @"Untitled" + fileNumber + @".prinera");
			}
			return currentFilePath;
		}

		/// <summary>
		/// A file counts as complete when it is longer than FooterLength and the 8 bytes at Length
		/// − 1024 read as ASCII "PRINERA ". Only then is its length added to currentSize. A file
		/// that exists but cannot be opened also counts as complete, without adding its size.
		/// </summary>
		private bool IsFileExistAndOk(string path)
		{
			if (System.IO.File.Exists(path))
			{
				FileStream fs;

				try
				{
					fs = System.IO.File.Open(path, FileMode.Open, FileAccess.Read);
				}
				catch (Exception)
				{
					//access denied
					return true;
				}

				long completeSize = fs.Length;
				byte[] footer;

				if (fs.Length > FooterLength)
				{
					footer = new byte[8];

					fs.Position = fs.Length - FooterLength;
					fs.Read(footer, 0, 8);
					fs.Close();

					if (Encoding.ASCII.GetString(footer) != "PRINERA ")
					{
						return false;
					}
				}
				else
				{
					fs.Close();
					return false;
				}

				currentSize += completeSize;
				return true;
			}

			return false;
		}

		/// <summary>
		/// Replaces downloadPipe with a new pipe writing currentUrl to currentFilePath. A caller
		/// that already holds a pipe disposes it first.
		/// </summary>
		private void DownloadCurrentUrl()
		{
			PrineraLog.AddLog("DownloadCurrentUrl begin, " + currentFilePath + ", StreamType=" + prineraInfo.StreamType);

			downloadPipe = new DownloadPipe(currentUrl, currentFilePath, prineraInfo.StreamType);
			PrineraLog.AddLog("DownloadCurrentUrl pipe created, " + currentFilePath);
			downloadPipe.StartDownload();

			PrineraLog.AddLog("DownloadCurrentUrl download started, " + currentFilePath);
		}
	}
}
