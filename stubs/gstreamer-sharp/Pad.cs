// Stand-in for Gst.Pad and Gst.PadProbeInfo of the gstreamer-sharp binding: the members ElvaTra calls.
using System;
using System.Runtime.InteropServices;

namespace Gst {

	public delegate PadProbeReturn PadProbeCallback(Pad pad, PadProbeInfo info);

	public class Pad : GLib.Object {
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate PadProbeReturn PadProbeCallbackNative(IntPtr pad, IntPtr info, IntPtr user_data);

		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_pad_get_current_caps(IntPtr pad);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern ulong gst_pad_add_probe(IntPtr pad, PadProbeType mask, PadProbeCallbackNative callback, IntPtr user_data, GLib.DestroyNotify destroy_data);

		static readonly PadProbeCallbackNative probeNative = ProbeNative;

		public Pad(IntPtr raw) : base(raw) {}

		/// <summary>
		/// The caps currently negotiated on the pad, or null.
		/// </summary>
		public Caps Caps {
			get {
				IntPtr caps = gst_pad_get_current_caps(Handle);
				return caps == IntPtr.Zero ? null : new Caps(caps, true);
			}
		}

		/// <summary>
		/// Adds a probe; the callback is kept alive until GStreamer drops the probe.
		/// </summary>
		public ulong AddProbe(PadProbeType mask, PadProbeCallback callback) {
			return gst_pad_add_probe(Handle, mask, probeNative, (IntPtr)GCHandle.Alloc(callback), Bus.freeHandle);
		}

		static PadProbeReturn ProbeNative(IntPtr pad, IntPtr info, IntPtr user_data) {
			PadProbeCallback callback = (PadProbeCallback)((GCHandle)user_data).Target;
			return callback((Pad)GLib.Object.GetObject(pad), new PadProbeInfo(info));
		}
	}

	public class PadProbeInfo {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_pad_probe_info_get_buffer(IntPtr info);

		IntPtr handle;

		public PadProbeInfo(IntPtr raw) {
			handle = raw;
		}

		/// <summary>
		/// The probed buffer with a reference of its own, valid until it is disposed.
		/// </summary>
		public Buffer Buffer {
			get {
				IntPtr buffer = gst_pad_probe_info_get_buffer(handle);
				return buffer == IntPtr.Zero ? null : new Buffer(buffer);
			}
		}
	}
}
