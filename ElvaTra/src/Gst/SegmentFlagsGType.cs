/*
 * Wraps GStreamer's native segment-flags type identifier as a GLib type.
 */
namespace Gst {
	class SegmentFlagsGType {
		[System.Runtime.InteropServices.DllImport("libgstreamer-1.0-0.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern System.IntPtr gst_segment_flags_get_type();

		public static GLib.GType GType {
			get {
				// The pointer returned by native code is wrapped in a new GLib.GType on every
				// access.
				return new GLib.GType(gst_segment_flags_get_type());
			}
		}
	}
}
