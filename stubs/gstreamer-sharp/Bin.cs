// Stand-in for Gst.Bin, Gst.Pipeline and Gst.ElementFactory of the gstreamer-sharp binding: the members ElvaTra calls.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Gst {

	public class Bin : Element {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_bin_add(IntPtr bin, IntPtr element);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern bool gst_bin_remove(IntPtr bin, IntPtr element);
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_bin_iterate_elements(IntPtr bin);

		public Bin(IntPtr raw) : base(raw) {}

		public void Add(params Element[] elements) {
			foreach (Element element in elements)
				gst_bin_add(Handle, element.Handle);
		}

		public bool Remove(Element element) {
			return gst_bin_remove(Handle, element.Handle);
		}

		/// <summary>
		/// The elements in the bin (gst_bin_iterate_elements).
		/// </summary>
		public List<Element> Children {
			get { return Collect<Element>(gst_bin_iterate_elements(Handle)); }
		}
	}

	public class Pipeline : Bin {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_pipeline_new(string name);

		public Pipeline(IntPtr raw) : base(raw) {}

		public Pipeline() : this((string)null) {}

		public Pipeline(string name) : base(gst_object_ref_sink(gst_pipeline_new(name))) {}
	}

	public static class ElementFactory {
		[DllImport("libgstreamer-1.0-0.dll", CallingConvention = CallingConvention.Cdecl)]
		static extern IntPtr gst_element_factory_make(string factoryname, string name);

		/// <summary>
		/// Creates an element, wrapped as its most derived known type; null when GStreamer has no such factory.
		/// </summary>
		public static Element Make(string factoryname, string name) {
			IntPtr raw = gst_element_factory_make(factoryname, name);
			return raw == IntPtr.Zero ? null : (Element)GLib.Object.GetObject(Element.gst_object_ref_sink(raw), true);
		}

		public static Element Make(string factoryname) {
			return Make(factoryname, null);
		}
	}
}
