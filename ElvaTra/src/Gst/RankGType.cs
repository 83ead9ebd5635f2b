/*
 * Wraps GStreamer's native rank type identifier as a GLib type.
 */
namespace Gst {
	class RankGType {
		[System.Runtime.InteropServices.DllImport("libgstreamer-1.0-0.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern System.IntPtr gst_rank_get_type();

		public static GLib.GType GType {
			get {
				// Each read calls into native code; nothing is cached.
				return new GLib.GType(gst_rank_get_type());
			}
		}
	}
}
