/*
 * Wraps GStreamer's native URI-type identifier as a GLib type.
 */
namespace Gst {
	class URITypeGType {
		[System.Runtime.InteropServices.DllImport("libgstreamer-1.0-0.dll", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
		static extern System.IntPtr gst_uri_type_get_type();

		public static GLib.GType GType {
			get {
				return new GLib.GType(gst_uri_type_get_type());
			}
		}
	}
}
