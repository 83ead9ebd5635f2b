/*
 * Keeps one about dialog at a time. Instance builds the form on first call, with a logo, a label
 * that joins the PlayerName app setting to the executing assembly's version, and an OK button.
 * Disposing the form clears the shared field, so the next Instance call builds a fresh dialog
 * rather than return a disposed one.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace ElvaTra
{
    /// <summary>
    /// The about dialog: product name, version and logo.
    /// </summary>
    public class AboutBox : Form
    {
        private static AboutBox instance;

        private AboutBox()
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            this.Text = Strings.About;
            this.Icon = Properties.Resources.Icon1;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.ClientSize = new Size(300, 160);

            PictureBox logo = new PictureBox();
            logo.Image = Properties.Resources.about_logo;
            logo.SizeMode = PictureBoxSizeMode.CenterImage;
            logo.SetBounds(10, 10, 280, 70);

            Label product = new Label();
            product.Text = AppUtils.GetSetting("PlayerName") + " " + name.Version;
            product.TextAlign = ContentAlignment.MiddleCenter;
            product.SetBounds(10, 85, 280, 30);

            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(112, 125, 75, 23);
            // Setting DialogResult alone closes the form only when it is shown modally, so this
            // handler also closes a form opened with Show.
            ok.Click += delegate { this.Close(); };

            this.Controls.AddRange(new Control[] { logo, product, ok });
            this.AcceptButton = ok;
        }

        public static AboutBox Instance()
        {
            if (instance == null)
            {
                instance = new AboutBox();
            }

            return instance;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            instance = null;
        }
    }
}
