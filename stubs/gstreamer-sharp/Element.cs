// Stand-in for Gst.Element of the gstreamer-sharp binding: the members ElvaTra calls, over libgstreamer-1.0 by P/Invoke.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Gst {

	/// <summary>
	/// Wraps a GstElement over libgstreamer-1.0 by P/Invoke, handing its properties, bus, pads,
	/// links, states, queries, seeks and events to the C functions; property values go through a
	/// GValue of the property's own type, and iterators are read into lists by Collect, which Bin
	/// also uses.
	/// </summary>
	public delegate void PadAddedHandler(object o, PadAddedArgs args);

	/// <summary>
	/// Arguments of the "pad-added" signal.
	/// </summary>
	public class PadAddedArgs : GLib.SignalArgs {
		public Pad NewPad {
			get { return (Pad)Args[0]; }
		}
	}

	/// <summary>
	/// A GstElement; its wrapper holds a plain (sunk) reference, so wrappers are built from sunk or transferred references.
	/// </summary>
	public class Element : GLib.Object {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr gst_object_ref_sink(IntPtr obj);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_object_get_name(IntPtr obj);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_link(IntPtr src, IntPtr dest);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_element_unlink(IntPtr src, IntPtr dest);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_link_pads(IntPtr src, string srcpadname, IntPtr dest, string destpadname);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_link_pads_filtered(IntPtr src, string srcpadname, IntPtr dest, string destpadname, IntPtr filter);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_element_get_static_pad(IntPtr element, string name);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_element_iterate_pads(IntPtr element);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_element_get_bus(IntPtr element);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern int gst_element_set_state(IntPtr element, State state);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern int gst_element_get_state(IntPtr element, out State state, out State pending, ulong timeout);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_query_duration(IntPtr element, Format format, out long duration);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_query_position(IntPtr element, Format format, out long cur);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_seek(IntPtr element, double rate, Format format, SeekFlags flags, SeekType start_type, long start, SeekType stop_type, long stop);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_seek_simple(IntPtr element, Format format, SeekFlags seek_flags, long seek_pos);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_element_send_event(IntPtr element, IntPtr evnt);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern int gst_iterator_next(IntPtr it, ref GLib.Value elem);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_iterator_resync(IntPtr it);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_iterator_free(IntPtr it);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr g_object_class_find_property(IntPtr oclass, string property_name);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void g_object_get_property(IntPtr obj, string property_name, ref GLib.Value value);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void g_object_set_property(IntPtr obj, string property_name, ref GLib.Value value);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr g_type_fundamental(IntPtr type_id);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern int g_value_get_enum(ref GLib.Value value);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void g_value_set_enum(ref GLib.Value value, int v_enum);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr g_value_dup_boxed(ref GLib.Value value);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void g_value_set_boxed(ref GLib.Value value, IntPtr v_boxed);

		public Element(IntPtr raw) : base(raw) {}

		/// <summary>
		/// Gets or sets a property, converted from or to the property's own type (enums as int, caps as Caps).
		/// </summary>
		public object this[string property] {
			get {
				IntPtr type = PropertyType(property);
				GLib.Value val = new GLib.Value(new GLib.GType(type));
				g_object_get_property(Handle, property, ref val);
				object ret;
				if (g_type_fundamental(type) == GLib.GType.Enum.Val)
					ret = g_value_get_enum(ref val);
				else if (type == Caps.GType) {
					IntPtr caps = g_value_dup_boxed(ref val);
					ret = caps == IntPtr.Zero ? null : new Caps(caps, true);
				} else
					ret = val.Val;
				val.Dispose();
				return ret;
			}
			set {
				IntPtr type = PropertyType(property);
				GLib.Value val = new GLib.Value(new GLib.GType(type));
				if (g_type_fundamental(type) == GLib.GType.Enum.Val)
					g_value_set_enum(ref val, Convert.ToInt32(value));
				else if (value is Caps)
					g_value_set_boxed(ref val, ((Caps)value).Handle);
				else
					val.Val = Convert.ChangeType(value, (Type)new GLib.GType(g_type_fundamental(type)));
				g_object_set_property(Handle, property, ref val);
				val.Dispose();
			}
		}

		IntPtr PropertyType(string property) {
			// G_OBJECT_GET_CLASS, then GParamSpec.value_type (after g_type_instance, name and the pointer-sized flags)
			IntPtr pspec = g_object_class_find_property(Marshal.ReadIntPtr(Handle), property);
			if (pspec == IntPtr.Zero)
				throw new ArgumentException("No property " + property);
			return Marshal.ReadIntPtr(pspec, 3 * IntPtr.Size);
		}

		public string Name {
			get { return GLib.Marshaller.PtrToStringGFree(gst_object_get_name(Handle)); }
		}

		public Bus Bus {
			get { return (Bus)GLib.Object.GetObject(gst_element_get_bus(Handle), true); }
		}

		/// <summary>
		/// The element's pads (gst_element_iterate_pads).
		/// </summary>
		public List<Pad> Pads {
			get { return Collect<Pad>(gst_element_iterate_pads(Handle)); }
		}

		/// <summary>
		/// Reads a GstIterator of objects into a list of their wrappers and frees it.
		/// </summary>
		internal static List<T> Collect<T>(IntPtr it) where T : GLib.Object {
			List<T> items = new List<T>();
			GLib.Value item = GLib.Value.Empty;
			int res;
			// GST_ITERATOR_OK = 1, GST_ITERATOR_RESYNC = 2
			while ((res = gst_iterator_next(it, ref item)) == 1 || res == 2) {
				if (res == 2) {
					items.Clear();
					gst_iterator_resync(it);
				} else
					items.Add((T)item.Val);
			}
			item.Dispose();
			gst_iterator_free(it);
			return items;
		}

		public event PadAddedHandler PadAdded {
			add { AddSignalHandler("pad-added", value, typeof(PadAddedArgs)); }
			remove { RemoveSignalHandler("pad-added", value); }
		}

		public bool Link(Element dest) {
			return gst_element_link(Handle, dest.Handle);
		}

		public void Unlink(Element dest) {
			gst_element_unlink(Handle, dest.Handle);
		}

		public bool LinkPads(string srcpadname, Element dest, string destpadname) {
			return gst_element_link_pads(Handle, srcpadname, dest.Handle, destpadname);
		}

		/// <summary>
		/// A null filter throws NullReferenceException here, because filter.Handle is read without
		/// a check, whereas gstreamer-sharp passes a null Caps on as NULL, which
		/// gst_element_link_pads_filtered accepts.
		/// </summary>
		public bool LinkPadsFiltered(string srcpadname, Element dest, string destpadname, Caps filter) {
			return gst_element_link_pads_filtered(Handle, srcpadname, dest.Handle, destpadname, filter.Handle);
		}

		public Pad GetStaticPad(string name) {
			return (Pad)GLib.Object.GetObject(gst_element_get_static_pad(Handle, name), true);
		}

		/// <summary>
		/// Emits an action signal (appsrc "push-buffer", "end-of-stream").
		/// </summary>
		public void Emit(string signal, params object[] parameters) {
			GLib.Signal.Emit(this, signal, parameters);
		}

		/// <summary>
		/// Returns nothing and discards the GstStateChangeReturn, unlike gstreamer-sharp, whose
		/// SetState returns a StateChangeReturn, so a failed or asynchronous change cannot be told
		/// from success here.
		/// </summary>
		public void SetState(State state) {
			gst_element_set_state(Handle, state);
		}

		/// <summary>
		/// Gets the state, waiting at most timeout nanoseconds for a change in progress.
		/// </summary>
		public void GetState(out State state, out State pending, ulong timeout) {
			// The GstStateChangeReturn is discarded here, while gstreamer-sharp's GetState returns
			// it.
			gst_element_get_state(Handle, out state, out pending, timeout);
		}

		public bool QueryDuration(Format format, out long duration) {
			return gst_element_query_duration(Handle, format, out duration);
		}

		public bool QueryPosition(Format format, out long cur) {
			return gst_element_query_position(Handle, format, out cur);
		}

		public bool Seek(double rate, Format format, SeekFlags flags, SeekType startType, long start, SeekType stopType, long stop) {
			return gst_element_seek(Handle, rate, format, flags, startType, start, stopType, stop);
		}

		public bool SeekSimple(Format format, SeekFlags seekFlags, long seekPos) {
			return gst_element_seek_simple(Handle, format, seekFlags, seekPos);
		}

		/// <summary>
		/// Sends the event; GStreamer takes a reference of its own, the caller keeps the Event.
		/// </summary>
		public bool SendEvent(Event evnt) {
			return gst_element_send_event(Handle, MiniObject.gst_mini_object_ref(evnt.Handle));
		}
	}
}
