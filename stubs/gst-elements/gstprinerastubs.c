/* Stand-ins for two GStreamer elements that Debian's GStreamer lacks:
 *  - d3dvideosink: plain stand-in for Windows' Direct3D video renderer; a bin around
 *    Debian's ximagesink that draws into the X window handed to it through GstVideoOverlay.
 *  - cryptfilesrc: plain stand-in for the maker's decrypting file source (scheme unknown);
 *    a bin around filesrc that reads `location` as it is and decrypts nothing.
 * Children are made at instance init only, so registering the plugin loads no other plugin. */
#include <gst/gst.h>
#include <gst/video/videooverlay.h>

typedef struct { GstBin parent; GstElement *child; } StubBin;
typedef struct { GstBinClass parent_class; } StubBinClass;
typedef StubBin GstD3DVideoSink;
typedef StubBinClass GstD3DVideoSinkClass;
typedef StubBin GstCryptFileSrc;
typedef StubBinClass GstCryptFileSrcClass;

static GstStaticPadTemplate sink_template = GST_STATIC_PAD_TEMPLATE ("sink",
    GST_PAD_SINK, GST_PAD_ALWAYS, GST_STATIC_CAPS ("video/x-raw"));
static GstStaticPadTemplate src_template = GST_STATIC_PAD_TEMPLATE ("src",
    GST_PAD_SRC, GST_PAD_ALWAYS, GST_STATIC_CAPS_ANY);

/* Properties of the bin are the child's properties of the same name. */
static void
stub_set_property (GObject * object, guint id, const GValue * value, GParamSpec * pspec)
{
  g_object_set_property (G_OBJECT (((StubBin *) object)->child), pspec->name, value);
}

static void
stub_get_property (GObject * object, guint id, GValue * value, GParamSpec * pspec)
{
  g_object_get_property (G_OBJECT (((StubBin *) object)->child), pspec->name, value);
}

/* Puts a new `factory` element in the bin and ghosts its static pad `name`. */
static void
stub_wrap (StubBin * self, const gchar * factory, const gchar * name)
{
  GstPad *target;

  self->child = gst_element_factory_make (factory, NULL);
  gst_bin_add (GST_BIN (self), self->child);
  target = gst_element_get_static_pad (self->child, name);
  gst_element_add_pad (GST_ELEMENT (self), gst_ghost_pad_new_from_template (name,
          target, gst_element_class_get_pad_template (GST_ELEMENT_GET_CLASS (self), name)));
  gst_object_unref (target);
}

static void
stub_class_init (GObjectClass * gobject_class, GstStaticPadTemplate * templ,
    const gchar * longname, const gchar * klass, const gchar * description)
{
  gobject_class->set_property = stub_set_property;
  gobject_class->get_property = stub_get_property;
  gst_element_class_add_static_pad_template (GST_ELEMENT_CLASS (gobject_class), templ);
  gst_element_class_set_static_metadata (GST_ELEMENT_CLASS (gobject_class), longname,
      klass, description, "ElvaTra stand-in");
}

/* d3dvideosink */
static void
gst_d3d_video_sink_set_window_handle (GstVideoOverlay * overlay, guintptr handle)
{
  gst_video_overlay_set_window_handle (GST_VIDEO_OVERLAY (((StubBin *) overlay)->child), handle);
}

static void
gst_d3d_video_sink_overlay_init (GstVideoOverlayInterface * iface)
{
  iface->set_window_handle = gst_d3d_video_sink_set_window_handle;
}

G_DEFINE_TYPE_WITH_CODE (GstD3DVideoSink, gst_d3d_video_sink, GST_TYPE_BIN,
    G_IMPLEMENT_INTERFACE (GST_TYPE_VIDEO_OVERLAY, gst_d3d_video_sink_overlay_init));

static void
gst_d3d_video_sink_class_init (GstD3DVideoSinkClass * klass)
{
  GObjectClass *gobject_class = G_OBJECT_CLASS (klass);

  stub_class_init (gobject_class, &sink_template, "Direct3D video sink (stand-in)",
      "Sink/Video", "Draws video into the given X window through ximagesink");
  g_object_class_install_property (gobject_class, 1,
      g_param_spec_boolean ("force-aspect-ratio", "Force aspect ratio",
          "Keep the aspect ratio of the video", TRUE, G_PARAM_READWRITE));
  g_object_class_install_property (gobject_class, 2,
      g_param_spec_boolean ("enable-last-sample", "Enable last sample",
          "Keep the last rendered sample", TRUE, G_PARAM_READWRITE));
}

/* Upstream gets no allocation answer, so the buffers that reach the sink pad are never
 * ximagesink's shared-memory ones: a buffer kept past a stop can't free a segment of the
 * next run. */
static GstPadProbeReturn
gst_d3d_video_sink_drop_allocation (GstPad * pad, GstPadProbeInfo * info, gpointer data)
{
  return GST_QUERY_TYPE (GST_PAD_PROBE_INFO_QUERY (info)) == GST_QUERY_ALLOCATION ?
      GST_PAD_PROBE_DROP : GST_PAD_PROBE_OK;
}

static void
gst_d3d_video_sink_init (GstD3DVideoSink * self)
{
  GstPad *sink;

  stub_wrap (self, "ximagesink", "sink");
  sink = gst_element_get_static_pad (GST_ELEMENT (self), "sink");
  gst_pad_add_probe (sink, GST_PAD_PROBE_TYPE_QUERY_DOWNSTREAM,
      gst_d3d_video_sink_drop_allocation, NULL, NULL);
  gst_object_unref (sink);
}

/* cryptfilesrc */
G_DEFINE_TYPE (GstCryptFileSrc, gst_crypt_file_src, GST_TYPE_BIN);

static void
gst_crypt_file_src_class_init (GstCryptFileSrcClass * klass)
{
  GObjectClass *gobject_class = G_OBJECT_CLASS (klass);

  stub_class_init (gobject_class, &src_template, "Crypt file source (stand-in)",
      "Source/File", "Reads a file as filesrc does; decrypts nothing");
  g_object_class_install_property (gobject_class, 1,
      g_param_spec_string ("location", "File Location",
          "Location of the file to read", NULL, G_PARAM_READWRITE));
}

static void
gst_crypt_file_src_init (GstCryptFileSrc * self)
{
  stub_wrap (self, "filesrc", "src");
}

static gboolean
plugin_init (GstPlugin * plugin)
{
  return gst_element_register (plugin, "d3dvideosink", GST_RANK_NONE,
      gst_d3d_video_sink_get_type ())
      && gst_element_register (plugin, "cryptfilesrc", GST_RANK_NONE,
      gst_crypt_file_src_get_type ());
}

#define PACKAGE "elvatra-stubs"
GST_PLUGIN_DEFINE (GST_VERSION_MAJOR, GST_VERSION_MINOR, prinerastubs,
    "Stand-ins for d3dvideosink and cryptfilesrc", plugin_init, "1.0", "LGPL",
    PACKAGE, "ElvaTra")
