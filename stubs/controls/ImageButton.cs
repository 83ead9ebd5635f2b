// Stand-in for the third-party control System.Windows.Forms.ImageButton, which no package
// registry serves: a picture-box button that shows NormalImage, HoverImage while the mouse is
// over it and DownImage while the left button is pressed.
using System.Drawing;

namespace System.Windows.Forms
{
    /// <summary>
    /// A picture-box button that shows one image per mouse state.
    /// </summary>
    public class ImageButton : PictureBox
    {
        private Image normalImage;
        private Image hoverImage;
        private Image downImage;
        private bool isHover;
        private bool isDown;

        /// <summary>
        /// The image shown when the mouse is neither over the button nor pressing it.
        /// </summary>
        public Image NormalImage
        {
            get { return normalImage; }
            set { normalImage = value; ShowImage(); }
        }

        /// <summary>
        /// The image shown while the mouse is over the button.
        /// </summary>
        public Image HoverImage
        {
            get { return hoverImage; }
            set { hoverImage = value; ShowImage(); }
        }

        /// <summary>
        /// The image shown while the left mouse button is pressed on the button.
        /// </summary>
        public Image DownImage
        {
            get { return downImage; }
            set { downImage = value; ShowImage(); }
        }

        /// <summary>
        /// The dialog result of the button.
        /// </summary>
        public DialogResult DialogResult { get; set; }

        protected override void OnMouseEnter(EventArgs e)
        {
            isHover = true;
            ShowImage();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            isHover = false;
            ShowImage();
            base.OnMouseLeave(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDown = true;
                ShowImage();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDown = false;
                ShowImage();
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Shows the image of the current mouse state, falling back to NormalImage.
        /// </summary>
        private void ShowImage()
        {
            Image image = isDown ? downImage : (isHover ? hoverImage : null);
            this.Image = image ?? normalImage;
        }
    }
}
