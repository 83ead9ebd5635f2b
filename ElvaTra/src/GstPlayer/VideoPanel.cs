using System.Windows.Forms;

namespace GstPlayer
{
    /// <summary>
    /// The panel that holds the video and the control bar.
    /// </summary>
    public class VideoPanel : Panel
    {
    }
}
