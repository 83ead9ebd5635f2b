// Stand-in for Gst.Video.VideoOverlayAdapter of the gstreamer-sharp binding: GstVideoOverlay's window handle, over libgstvideo-1.0.
using System;
using System.Runtime.InteropServices;

namespace Gst.Video {

	public class VideoOverlayAdapter {
		[DllImport("libgstvideo-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_video_overlay_set_window_handle(IntPtr overlay, UIntPtr handle);

		IntPtr handle;

		/// <summary>
		/// Wraps an element that implements GstVideoOverlay.
		/// </summary>
		public VideoOverlayAdapter(IntPtr handle) {
			this.handle = handle;
		}

		/// <summary>
		/// The window the element draws into (gst_video_overlay_set_window_handle).
		/// </summary>
		public IntPtr WindowHandle {
			set { gst_video_overlay_set_window_handle(handle, (UIntPtr)(ulong)value); }
		}
	}
}
