// Stand-in for the enums of the gstreamer-sharp binding: the members ElvaTra uses, with GStreamer 1.0's numeric values.
namespace Gst {

	/// <summary>
	/// GstState.
	/// </summary>
	public enum State {
		Null = 1,
		Ready = 2,
		Paused = 3,
		Playing = 4,
	}

	/// <summary>
	/// GstFormat.
	/// </summary>
	public enum Format {
		Bytes = 2,
		Time = 3,
	}

	/// <summary>
	/// GstSeekFlags.
	/// </summary>
	[System.Flags]
	public enum SeekFlags {
		Flush = 1 << 0,
		KeyUnit = 1 << 2,
	}

	/// <summary>
	/// GstSeekType.
	/// </summary>
	public enum SeekType {
		None = 0,
		Set = 1,
	}

	/// <summary>
	/// GstMessageType.
	/// </summary>
	[System.Flags]
	public enum MessageType : uint {
		Eos = 1 << 0,
		Error = 1 << 1,
		Tag = 1 << 4,
		Buffering = 1 << 5,
		StateChanged = 1 << 6,
		StreamStatus = 1 << 13,
	}

	/// <summary>
	/// GstPadProbeType.
	/// </summary>
	[System.Flags]
	public enum PadProbeType {
		Buffer = 1 << 4,
	}

	/// <summary>
	/// GstPadProbeReturn.
	/// </summary>
	public enum PadProbeReturn {
		Ok = 1,
	}
}
