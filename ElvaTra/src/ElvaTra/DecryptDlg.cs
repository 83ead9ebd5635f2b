/*
 * Writes a decrypted copy of a source file to an .mkv path the user picks. Showing the form raises
 * Load, which asks for the destination and then starts a two-element pipeline. The pipeline's bus
 * watch flags the end and keeps the error text if the pipeline failed. A Windows Forms timer polls
 * that flag on the UI thread, stops the pipeline, reports success or failure in a message box and
 * closes the form. Source and Destination must be set before the form is shown.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Gst;

namespace ElvaTra
{
	/// <summary>
	/// Writes a decrypted copy of a prinera clip through the cryptfilesrc element.
	/// </summary>
	public class DecryptDlg : Form
	{
		/// <summary>
		/// The one live dialog; Instance hands it out until Dispose clears it.
		/// </summary>
		private static DecryptDlg instance;
		private string source = string.Empty;
		private string destination = string.Empty;
		private Pipeline decryptPipeline;
		/// <summary>
		/// Set by the bus watch and read by the timer; pipeMessage stays null unless an error
		/// arrives, which is how the timer tells success from failure.
		/// </summary>
		private bool isFinished;
		private string pipeMessage;
		private Label lblState;
		private Button btnCancel;
		private System.Windows.Forms.Timer decryptTimer;

		private DecryptDlg()
		{
			this.lblState = new Label();
			this.btnCancel = new Button();
			this.decryptTimer = new System.Windows.Forms.Timer();
			this.lblState.SetBounds(9, 12, 355, 40);
			this.btnCancel.SetBounds(292, 62, 75, 23);
			this.btnCancel.Text = Strings.Cancel;
			this.btnCancel.Click += new EventHandler(this.BtnCancelClick);
			this.decryptTimer.Tick += new EventHandler(this.DecryptTimerTick);
			this.ClientSize = new System.Drawing.Size(373, 91);
			this.Controls.Add(this.lblState);
			this.Controls.Add(this.btnCancel);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.Manual;
			this.Icon = Properties.Resources.Icon1;
			this.Text = Strings.DecryptFile;
			this.Load += new EventHandler(this.DecryptDlgLoad);
			this.FormClosed += new FormClosedEventHandler(this.DecryptDlgFormClosed);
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

		public static DecryptDlg Instance()
		{
			if (instance == null)
			{
				instance = new DecryptDlg();
			}

			return instance;
		}

		private void DecryptDlgLoad(object sender, EventArgs e)
		{
			SaveFileDialog sfdDecrypt = new SaveFileDialog();
			sfdDecrypt.Title = Strings.DecryptFile;
			sfdDecrypt.Filter = @"*.mkv file|*.mkv";
			sfdDecrypt.InitialDirectory = Path.GetDirectoryName(this.source);
			sfdDecrypt.FileName = this.destination;

			if (sfdDecrypt.ShowDialog() == DialogResult.OK)
			{
				this.destination = sfdDecrypt.FileName;
				this.lblState.Text = Strings.Wait;
				this.StartDecrypt();
				this.decryptTimer.Enabled = true;
			}
			else
			{
				// Cancelling the save dialog closes the form before any pipeline exists, so the
				// FormClosed handler sees a null pipeline and deletes nothing.
				this.Close();
			}
		}

		/// <summary>
		/// Copies the source into the destination: cryptfilesrc ! filesink. The bus watch is
		/// served by the player's running main loop.
		/// </summary>
		internal void StartDecrypt()
		{
			PrineraLog.AddLog("Decrypt " + this.source + " to " + this.destination);
			Gst.Application.Init();
			this.decryptPipeline = new Pipeline("decrypt");
			Element cryptSrc = ElementFactory.Make("cryptfilesrc", "cryptsrc");
			Element fileSink = ElementFactory.Make("filesink", "filesink");
			cryptSrc["location"] = this.source;
			fileSink["location"] = this.destination;
			this.decryptPipeline.Add(cryptSrc, fileSink);
			cryptSrc.Link(fileSink);
			// The watch is served through the GLib main context; nothing here runs a loop, so
			// messages arrive only while one runs, as the tests arrange with RunMainLoop.
			this.decryptPipeline.Bus.AddWatch(this.DecryptBus);
			this.decryptPipeline.SetState(State.Playing);
		}

		internal bool IsFinished
		{
			get { return this.isFinished; }
		}

		/// <summary>
		/// The message of the pipeline's error; null after a good copy.
		/// </summary>
		internal string PipeMessage
		{
			get { return this.pipeMessage; }
		}

		private bool DecryptBus(Bus bus, Gst.Message message)
		{
			switch (message.Type)
			{
				case MessageType.Error:
					GLib.GException err;
					string debug;
					message.ParseError(out err, out debug);
					this.pipeMessage = err.Message;
					// An error also sets isFinished, so the timer ends the dialog either way and
					// tells the outcomes apart by pipeMessage.
					this.isFinished = true;
					break;
				case MessageType.Eos:
					this.isFinished = true;
					break;
			}
			// Returning true keeps the watch attached for later messages.
			return true;
		}

		private void DecryptTimerTick(object sender, EventArgs e)
		{
			if (this.isFinished)
			{
				// Disabled first because the modal message box below keeps pumping timer ticks,
				// which would otherwise run this branch again.
				this.decryptTimer.Enabled = false;
				this.decryptPipeline.SetState(State.Null);
				PrineraLog.AddLog("Decrypt finished: " + (this.pipeMessage ?? this.destination));
				if (this.pipeMessage == null)
				{
					MessageBox.Show(this.destination, Strings.DecryptFile, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				else
				{
					MessageBox.Show(Strings.ErrorOccured, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				// isFinished is already true, so the FormClosed handler keeps the written file.
				this.Close();
			}
		}

		private void BtnCancelClick(object sender, EventArgs e)
		{
			this.Close();
		}

		private void DecryptDlgFormClosed(object sender, FormClosedEventArgs e)
		{
			// A copy stopped before its end leaves no partial file.
			if (this.decryptPipeline != null && !this.isFinished)
			{
				// Going to Null first makes filesink close its file before the delete.
				this.decryptPipeline.SetState(State.Null);
				File.Delete(this.destination);
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Clearing the field lets Instance build a new dialog next time.
			instance = null;
		}
	}
}
