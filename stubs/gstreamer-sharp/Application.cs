// Stand-in for Gst.Application of the gstreamer-sharp binding: gst_init, and the GTypes whose wrappers GLib.Object.GetObject builds.
using System;
using System.Runtime.InteropServices;

namespace Gst {

	public static class Application {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_init(IntPtr argc, IntPtr argv);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_element_get_type();
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_bin_get_type();
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_pipeline_get_type();
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_pad_get_type();
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_bus_get_type();

		/// <summary>
		/// Initializes GStreamer (gst_init) and maps its object types to their wrappers; can be called again.
		/// </summary>
		public static void Init() {
			gst_init(IntPtr.Zero, IntPtr.Zero);
			GLib.GType.Register(new GLib.GType(gst_element_get_type()), typeof(Element));
			GLib.GType.Register(new GLib.GType(gst_bin_get_type()), typeof(Bin));
			GLib.GType.Register(new GLib.GType(gst_pipeline_get_type()), typeof(Pipeline));
			GLib.GType.Register(new GLib.GType(gst_pad_get_type()), typeof(Pad));
			GLib.GType.Register(new GLib.GType(gst_bus_get_type()), typeof(Bus));
		}
	}
}
