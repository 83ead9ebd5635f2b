/*
 * Exposes the GLib type of GStreamer's task state enumeration through gst_task_state_get_type in
 * the native library.
 */
using GLib;
using System;
using System.Runtime.InteropServices;

namespace Gst
{
	internal class TaskStateGType {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_task_state_get_type();
		
		public static GLib.GType GType {
			get {
				return new GLib.GType(gst_task_state_get_type());
			}
		}
	}
}
