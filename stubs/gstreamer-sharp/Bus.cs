// Stand-in for Gst.Bus, Gst.Message and Gst.TagList of the gstreamer-sharp binding: the members ElvaTra calls.
using System;
using System.Runtime.InteropServices;

namespace Gst {

	public delegate bool BusFunc(Bus bus, Message message);

	public class Bus : GLib.Object {
		[UnmanagedFunctionPointer(CallingConvention.Cdecl)]
		delegate bool BusFuncNative(IntPtr bus, IntPtr message, IntPtr user_data);

		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern uint gst_bus_add_watch_full(IntPtr bus, int priority, BusFuncNative func, IntPtr user_data, GLib.DestroyNotify notify);

		static readonly BusFuncNative watchNative = WatchNative;
		/// <summary>
		/// Frees the GCHandle that keeps a callback alive, when GStreamer drops it.
		/// </summary>
		internal static readonly GLib.DestroyNotify freeHandle = FreeHandle;

		public Bus(IntPtr raw) : base(raw) {}

		/// <summary>
		/// Calls func for each message, from the default main context (a GLib.MainLoop must run it).
		/// </summary>
		public uint AddWatch(BusFunc func) {
			// G_PRIORITY_DEFAULT = 0
			return gst_bus_add_watch_full(Handle, 0, watchNative, (IntPtr)GCHandle.Alloc(func), freeHandle);
		}

		static bool WatchNative(IntPtr bus, IntPtr message, IntPtr user_data) {
			BusFunc func = (BusFunc)((GCHandle)user_data).Target;
			using (Message msg = new Message(message))
				return func((Bus)GLib.Object.GetObject(bus), msg);
		}

		static void FreeHandle(IntPtr data) {
			((GCHandle)data).Free();
		}
	}

	public class Message : MiniObject {
		[StructLayout(LayoutKind.Sequential)]
		struct NativeMessage {
			// GstMiniObject
			IntPtr type;
			int refcount;
			int lockstate;
			uint flags;
			IntPtr copy;
			IntPtr dispose;
			IntPtr free;
			uint priv_uint;
			IntPtr priv_pointer;
			// GstMessage
			public MessageType msgType;
		}

		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_message_parse_error(IntPtr message, out IntPtr gerror, out IntPtr debug);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_message_parse_tag(IntPtr message, out IntPtr tag_list);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_message_parse_state_changed(IntPtr message, out State oldstate, out State newstate, out State pending);

		public Message(IntPtr raw) : base(raw) {}

		/// <summary>
		/// GST_MESSAGE_TYPE.
		/// </summary>
		public MessageType Type {
			get { return ((NativeMessage)Marshal.PtrToStructure(Handle, typeof(NativeMessage))).msgType; }
		}

		public void ParseError(out GLib.GException error, out string debug) {
			IntPtr gerror, dbg;
			gst_message_parse_error(Handle, out gerror, out dbg);
			error = new GLib.GException(gerror);
			debug = GLib.Marshaller.PtrToStringGFree(dbg);
		}

		public TagList ParseTag() {
			IntPtr tags;
			gst_message_parse_tag(Handle, out tags);
			return new TagList(tags, true);
		}

		public void ParseStateChanged(out State oldstate, out State newstate, out State pending) {
			gst_message_parse_state_changed(Handle, out oldstate, out newstate, out pending);
		}
	}

	public class TagList : MiniObject {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_tag_list_copy_value(ref GLib.Value dest, IntPtr list, string tag);

		public TagList(IntPtr raw, bool owned) : base(raw, owned) {}

		/// <summary>
		/// The value of a tag (several values of a string tag are joined), or null when the list lacks it.
		/// </summary>
		public object this[string tag] {
			get {
				GLib.Value val = GLib.Value.Empty;
				if (!gst_tag_list_copy_value(ref val, Handle, tag))
					return null;
				object ret = val.Val;
				val.Dispose();
				return ret;
			}
		}
	}
}
