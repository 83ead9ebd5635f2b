// Stand-in for the third-party control EConTech.Windows.MACUI.MACTrackBar, which no package
// registry serves: a horizontal track bar that paints its track line, ticks and tracker and is
// moved with the mouse (click and drag) and the arrow keys.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EConTech.Windows.MACUI
{
    /// <summary>
    /// A horizontal track bar with a coloured track line, ticks and tracker.
    /// </summary>
    public class MACTrackBar : Control
    {
        private long minimum;
        private long maximum = 10;
        private long value;
        private Color borderColor = SystemColors.ActiveBorder;
        private int indentHeight = 6;
        private Color tickColor = Color.Gray;
        private int tickHeight = 4;
        private TickStyle tickStyle = TickStyle.None;
        private Color trackerColor = Color.SteelBlue;
        private Size trackerSize = new Size(10, 14);
        private Color trackLineColor = Color.DimGray;
        private int trackLineHeight = 3;
        private bool isDragging;

        /// <summary>
        /// Raised when the user moves the tracker, not when Value is set from code.
        /// </summary>
        public event EventHandler Scroll;

        /// <summary>
        /// Initializes the MACTrackBar class.
        /// </summary>
        public MACTrackBar()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        public long Minimum
        {
            get { return minimum; }
            set { minimum = value; Value = this.value; }
        }

        public long Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = this.value; }
        }

        /// <summary>
        /// The tracker position, kept within [Minimum, Maximum]; setting it only repaints.
        /// </summary>
        public long Value
        {
            get { return value; }
            set
            {
                this.value = Math.Max(minimum, Math.Min(maximum, value));
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; Invalidate(); }
        }

        /// <summary>
        /// The gap between the track line and the ticks.
        /// </summary>
        public int IndentHeight
        {
            get { return indentHeight; }
            set { indentHeight = value; Invalidate(); }
        }

        /// <summary>
        /// Where tick value texts would go; the player sets None and no text is drawn.
        /// </summary>
        public TickStyle TextTickStyle { get; set; }

        public Color TickColor
        {
            get { return tickColor; }
            set { tickColor = value; Invalidate(); }
        }

        public int TickHeight
        {
            get { return tickHeight; }
            set { tickHeight = value; Invalidate(); }
        }

        public TickStyle TickStyle
        {
            get { return tickStyle; }
            set { tickStyle = value; Invalidate(); }
        }

        public Color TrackerColor
        {
            get { return trackerColor; }
            set { trackerColor = value; Invalidate(); }
        }

        public Size TrackerSize
        {
            get { return trackerSize; }
            set { trackerSize = value; Invalidate(); }
        }

        public Color TrackLineColor
        {
            get { return trackLineColor; }
            set { trackLineColor = value; Invalidate(); }
        }

        public int TrackLineHeight
        {
            get { return trackLineHeight; }
            set { trackLineHeight = value; Invalidate(); }
        }

        /// <summary>
        /// The x of the track's left end, where Minimum sits.
        /// </summary>
        private int TrackLeft
        {
            get { return trackerSize.Width / 2; }
        }

        /// <summary>
        /// The track length in pixels, from Minimum to Maximum.
        /// </summary>
        private int TrackWidth
        {
            get { return Math.Max(1, Width - trackerSize.Width); }
        }

        private int ValueToX(long v)
        {
            if (maximum <= minimum)
            {
                return TrackLeft;
            }
            return TrackLeft + (int)((v - minimum) * TrackWidth / (maximum - minimum));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            int middle = Height / 2;
            int lineTop = middle - trackLineHeight / 2;

            using (SolidBrush brush = new SolidBrush(trackLineColor))
            {
                g.FillRectangle(brush, TrackLeft, lineTop, TrackWidth, trackLineHeight);
            }

            // One tick per step while the steps are at least 4 pixels apart (e.g. the 0..4 speed bar).
            long steps = maximum - minimum;
            if (tickStyle != TickStyle.None && steps > 0 && steps <= TrackWidth / 4)
            {
                using (Pen pen = new Pen(tickColor))
                {
                    for (long v = minimum; v <= maximum; v++)
                    {
                        int x = ValueToX(v);
                        if (tickStyle == TickStyle.TopLeft || tickStyle == TickStyle.Both)
                        {
                            int y = lineTop - indentHeight;
                            g.DrawLine(pen, x, y - tickHeight, x, y);
                        }
                        if (tickStyle == TickStyle.BottomRight || tickStyle == TickStyle.Both)
                        {
                            int y = lineTop + trackLineHeight + indentHeight;
                            g.DrawLine(pen, x, y, x, y + tickHeight);
                        }
                    }
                }
            }

            Rectangle tracker = new Rectangle(ValueToX(value) - trackerSize.Width / 2, middle - trackerSize.Height / 2,
                trackerSize.Width - 1, trackerSize.Height - 1);
            using (SolidBrush brush = new SolidBrush(trackerColor))
            {
                g.FillRectangle(brush, tracker);
            }
            using (Pen pen = new Pen(borderColor))
            {
                g.DrawRectangle(pen, tracker);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                isDragging = true;
                MoveTracker(e.X);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (isDragging)
            {
                MoveTracker(e.X);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            isDragging = false;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Left || keyData == Keys.Right || keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Down)
            {
                UserSetValue(value - 1);
            }
            else if (e.KeyCode == Keys.Right || e.KeyCode == Keys.Up)
            {
                UserSetValue(value + 1);
            }
        }

        /// <summary>
        /// Moves the tracker to the step nearest to the mouse x.
        /// </summary>
        private void MoveTracker(int x)
        {
            if (maximum > minimum)
            {
                double position = (double)(x - TrackLeft) / TrackWidth;
                UserSetValue(minimum + (long)Math.Round(position * (maximum - minimum)));
            }
        }

        /// <summary>
        /// Sets Value for a user move and raises Scroll when it changed.
        /// </summary>
        private void UserSetValue(long v)
        {
            long old = value;
            Value = v;
            if (value != old && Scroll != null)
            {
                Scroll(this, EventArgs.Empty);
            }
        }
    }
}
