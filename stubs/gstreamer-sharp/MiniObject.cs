// Stand-in for Gst.MiniObject, Gst.Buffer, Gst.Caps, Gst.Structure, Gst.Fraction and Gst.Event of the gstreamer-sharp binding: the members ElvaTra calls.
using System;
using System.Runtime.InteropServices;

namespace Gst {

	/// <summary>
	/// A reference-counted GstMiniObject: a wrapper takes a reference of its own and drops it on Dispose;
	/// an owned wrapper also drops the reference it was handed.
	/// </summary>
	public abstract class MiniObject : GLib.Opaque {
		/// <summary>
		/// Wraps reference-counted GstMiniObjects (buffers, caps, events) by pairing
		/// gst_mini_object_ref and unref with GLib.Opaque's ownership, and reads a caps' structures
		/// with their names, fields and fraction values; a Structure keeps its Caps referenced
		/// rather than owning memory, so its Dispose does nothing.
		/// </summary>
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		internal static extern IntPtr gst_mini_object_ref(IntPtr mini_object);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void gst_mini_object_unref(IntPtr mini_object);

		protected MiniObject(IntPtr raw) : base(raw) {}

		protected MiniObject(IntPtr raw, bool owned) : base(raw) {
			Owned = owned;
		}

		protected override void Ref(IntPtr raw) {
			gst_mini_object_ref(raw);
		}

		protected override void Unref(IntPtr raw) {
			gst_mini_object_unref(raw);
		}

		protected override void Free(IntPtr raw) {
			gst_mini_object_unref(raw);
		}
	}

	public class Buffer : MiniObject {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern UIntPtr gst_buffer_get_size(IntPtr buffer);

		public Buffer(IntPtr raw) : base(raw) {}

		public ulong Size {
			get { return (ulong)gst_buffer_get_size(Handle); }
		}
	}

	public class Caps : MiniObject {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_caps_get_type();
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_caps_from_string(string str);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_caps_to_string(IntPtr caps);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern uint gst_caps_get_size(IntPtr caps);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_caps_get_structure(IntPtr caps, uint index);

		public Caps(IntPtr raw, bool owned) : base(raw, owned) {}

		internal static IntPtr GType {
			get { return gst_caps_get_type(); }
		}

		public static Caps FromString(string str) {
			return new Caps(gst_caps_from_string(str), true);
		}

		public override string ToString() {
			return GLib.Marshaller.PtrToStringGFree(gst_caps_to_string(Handle));
		}

		public uint Size {
			get { return gst_caps_get_size(Handle); }
		}

		/// <summary>
		/// The structure at index; it belongs to these caps.
		/// </summary>
		public Structure this[uint index] {
			get { return new Structure(gst_caps_get_structure(Handle, index), this); }
		}

		public Structure this[int index] {
			get { return this[(uint)index]; }
		}
	}

	public class Structure : GLib.Opaque {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_structure_get_name(IntPtr structure);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_structure_get_value(IntPtr structure, string fieldname);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_structure_has_field(IntPtr structure, string fieldname);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_fraction_get_type();
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern int gst_value_get_fraction_numerator(IntPtr value);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern int gst_value_get_fraction_denominator(IntPtr value);
		[DllImport("libgobject-2.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern void g_value_copy(IntPtr src_value, ref GLib.Value dest_value);

		// keeps the caps that own the structure alive
		Caps caps;

		public Structure(IntPtr raw, Caps owner) : base(raw) {
			caps = owner;
		}

		public string Name {
			get { return GLib.Marshaller.Utf8PtrToString(gst_structure_get_name(Handle)); }
		}

		public bool HasField(string field) {
			return gst_structure_has_field(Handle, field);
		}

		/// <summary>
		/// A copy of a field's value; a GstFraction comes as a GLib.Value holding a Fraction.
		/// </summary>
		public GLib.Value GetValue(string field) {
			IntPtr val = gst_structure_get_value(Handle, field);
			// GValue.g_type
			IntPtr type = Marshal.ReadIntPtr(val);
			if (type == gst_fraction_get_type())
				return new GLib.Value(new Fraction(gst_value_get_fraction_numerator(val), gst_value_get_fraction_denominator(val)));
			GLib.Value ret = new GLib.Value(new GLib.GType(type));
			g_value_copy(val, ref ret);
			return ret;
		}

		/// <summary>
		/// Nothing to release: the structure belongs to its caps, and stays readable while they live.
		/// </summary>
		public override void Dispose() {
		}
	}

	public struct Fraction {
		public int Numerator;
		public int Denominator;

		public Fraction(int numerator, int denominator) {
			Numerator = numerator;
			Denominator = denominator;
		}
	}

	public class Event : MiniObject {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_event_new_seek(double rate, Format format, SeekFlags flags, SeekType start_type, long start, SeekType stop_type, long stop);

		/// <summary>
		/// A seek event (gst_event_new_seek).
		/// </summary>
		public Event(double rate, Format format, SeekFlags flags, SeekType startType, long start, SeekType stopType, long stop)
			: base(gst_event_new_seek(rate, format, flags, startType, start, stopType, stop), true) {}
	}
}
