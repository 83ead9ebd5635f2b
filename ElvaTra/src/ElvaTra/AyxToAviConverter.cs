/*
 * Converts a video file into an AVI file with MS-MPEG4 video and burns a running date and time
 * into each frame. The constructor builds a GStreamer pipeline (file source, decodebin, videorate,
 * textoverlay, videoconvert, avenc_msmpeg4, avimux, filesink) and leaves it paused. decodebin's
 * pads appear only later, so DecoderPadAdded completes the chain and sets the state to Ready once
 * a duration is known. Converting then plays the pipeline and polls its position, updating the
 * overlay text and Progress, until ConverterBus or StopConverting changes CurrentConvState. That
 * state field is the only signal shared between these paths.
 */
using System;
using System.Linq;
using System.Threading;
using System.IO;

using Gst;
using Gst.Video;

namespace ElvaTra
{
    class AyxToAviConverter
    {
        /// <summary>
        /// Holds the error text from the last bus error message; only ConverterBus sets it.
        /// </summary>
        public string PipeMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// Duration in nanoseconds from the last query, or 0 or less if GetClipLength gave up.
        /// </summary>
        public long ClipLength
        {
            get { return clipLength; }
        }
        /// <summary>
        /// Position in nanoseconds from the most recent GetClipPosition call.
        /// </summary>
        public long CurrentPosition
        {
            get { return currentPosition; }
        }

        /// <summary>
        /// Base offset in nanoseconds since the Unix epoch that CalcTimeStamp adds to the clip
        /// position; callers can replace the built-in default before converting.
        /// </summary>
        public long TagTimeStamp
        {
            get { return tagTimeStamp; }
            set { tagTimeStamp = value; }
        }

        const long OneFrameLength = 40000000L;

        /// <summary>
        /// Conversion pipeline; its bus watch delivers messages to ConverterBus.
        /// </summary>
        Gst.Bin convPipeline;

        Element fileSrc;
        Element decoder;
        Element videoRate;
        Element textOverlay;
        Element encoder;
        Element muxer;
        Element fileSink;
        Element colorspace;
        /// <summary>
        /// Shared across threads: Converting loops while this reads Converting, and the bus handler
        /// or StopConverting ends that loop by writing another value.
        /// </summary>
        ConverterState currentConvState;

        string sourcePath = String.Empty;
        string destinationPath = String.Empty;

        public float Progress
        {
            get { return progress; }
        }
        public ConverterState CurrentConvState
        {
            get { return currentConvState; }
            set { currentConvState = value; }
        }
        public string SourcePath
        {
            get { return sourcePath; }
            set { sourcePath = value; }
        }
        public string DestinationPath
        {
            get { return destinationPath; }
            set { destinationPath = value; }
        }

        long clipLength = 0;
        long currentPosition = 0;
        long tagTimeStamp = 1292410438000000000;
        /// <summary>
        /// Last position that refreshed the overlay, so the text is rewritten only when playback
        /// moves forward.
        /// </summary>
        long lastPosition = 0;
        float progress = 0;

        GLib.MainLoop loop = new GLib.MainLoop();

        //'Constructor' of an object of AyxToAviConverter class
        public AyxToAviConverter(string source, string destination, long bitrate, int frameHeight)
        {
            // The state stays Initializing until DecoderPadAdded sets Ready or Error; any element
            // creation or link below that fails sets Error and throws.
            CurrentConvState = ConverterState.Initializing;

            SourcePath = source;
            DestinationPath = destination;

            // GStreamer must be initialised before any element is made.
            Application.Init();

            convPipeline = new Pipeline("pipeline");
            // Bus messages go to ConverterBus, which handles errors and end of stream.
            convPipeline.Bus.AddWatch(ConverterBus);

            string extension = Path.GetExtension(source);
            // Only these two exact spellings count; a source named .Prinera is read with the plain
            // filesrc.
            bool isPrinera = (extension == ".prinera" || extension == ".PRINERA");

            // .prinera files are read through cryptfilesrc and all others through filesrc; both
            // get the element name filesrc.
            fileSrc = ElementFactory.Make(isPrinera ? "cryptfilesrc" : "filesrc", "filesrc");
            if (fileSrc == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a filesrc element.");
            }
            decoder = ElementFactory.Make("decodebin", "decodebin");
            if (decoder == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a decodebin element.");
            }
            // decodebin creates its output pads only after it has inspected the stream, so the
            // link onward is made in DecoderPadAdded.
            decoder.PadAdded +=new PadAddedHandler(DecoderPadAdded);

            videoRate = ElementFactory.Make("videorate", "videoratio");
            if (videoRate == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a videorate element.");
            }

            textOverlay = ElementFactory.Make("textoverlay", "textoverlay");
            if (textOverlay == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a textoverlay element.");
            }

            colorspace = ElementFactory.Make("videoconvert", "colorspace");
            if (colorspace == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a videoconvert element.");
            }

            encoder = ElementFactory.Make("avenc_msmpeg4", "encoder");
            if (encoder == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a avenc_msmpeg4 element.");
            }

            // The caller's bitrate is passed straight to the encoder.
            encoder["bitrate"] = bitrate;

            muxer = ElementFactory.Make("avimux", "muxer");
            if (muxer == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a avimux element.");
            }

            fileSink = ElementFactory.Make("filesink", "filedestination");
            if (fileSink == null)
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't create a filesink element.");
            }

            fileSrc["location"] = SourcePath;
            fileSink["location"] = DestinationPath;

            // Every element must be in the bin before any link between them can succeed.
            convPipeline.Add(fileSrc, decoder, videoRate, textOverlay, colorspace, encoder, muxer, fileSink);

            // Only the static links are made here; decoder to videorate and videorate to
            // textoverlay wait for the decoder's pads.
            if (!fileSrc.Link(decoder))
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't link filesrc element to decodebin2 element.");
            }

            // Font size is a twentieth of the frame height, clamped to 16..20: 288 gives 14,
            // raised to 16; 360 gives 18; 576 gives 28, cut to 20.
            int fontSize = frameHeight / 20;
            if (fontSize > 20)
                fontSize = 20;
            if (fontSize < 16)
                fontSize = 16;

            PrineraLog.AddLog(String.Format("Start export with frame height = {0} and font size = {1}", frameHeight, fontSize));

            textOverlay["font-desc"] = String.Format("Arial {0}", fontSize);
            textOverlay["shaded-background"] = true;
            textOverlay["halignment"] = 2;
            textOverlay["valignment"] = 2;

            if (!textOverlay.Link(colorspace))
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't link textoverlay element to ffmpegcolorspace element.");
            }
            if (!colorspace.Link(encoder))
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't link ffmpegcolorspace element to ffenc_msmpeg4 element.");
            }
            if (!encoder.Link(muxer))
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't link ffenc_msmpeg4 element to avimux element.");
            }
            if (!muxer.Link(fileSink))
            {
                CurrentConvState = ConverterState.Error;
                throw new ArgumentException("Couldn't link avimux element to filesink element.");
            }

            // Pausing starts preroll, which makes decodebin add its pads and so runs
            // DecoderPadAdded; CurrentConvState reaches Ready only after that.
            convPipeline.SetState(Gst.State.Paused);
        }
        //Invoked when the decodebin element adds a pad
        //Links the pads of the decodebin element to videoRatio element
        void DecoderPadAdded(object o, PadAddedArgs args)
        {
            // Frame duration in nanoseconds from the first framerate found; it stays 0 if no caps
            // carry one.
            long frameRate = 0;
            Bin convBin = (Bin)o;
            bool isJpeg = false;
  
            // Searches decodebin's children for a multiqueue and reads the caps on its pads.
            for (int i = 0; i < convBin.Children.Count; i++)
            {
                Element aux = (Element)convBin.Children[i];
                if (aux.Name.StartsWith("multiqueue"))
                {
                    foreach (Pad pad in aux.Pads)
                    {
                        if (pad.Caps != null && pad.Caps.Size > 0)
                        {
                            Structure first = pad.Caps[0];
                            // A missing framerate is treated as 0/1, which leaves frameRate
                            // unchanged; 25/1 gives 1,000,000,000 * 1 / 25 = 40,000,000 ns.
                            Fraction frac = first.HasField("framerate") ? (Fraction)first.GetValue("framerate").Val : new Fraction(0, 1);
                            first.Dispose();
                            if (frac.Numerator != 0)
                                frameRate = Player.OneSecond * frac.Denominator / frac.Numerator;
                        }
                        // JPEG caps end both loops at once, since the rate choice below is already
                        // settled.
                        if (pad.Caps != null && pad.Caps.ToString().IndexOf("image/jpeg") >= 0)
                        {
                            isJpeg = true;
                            break;
                        }
                    }
                }
                if (isJpeg)
                    break;
            }

            System.Console.WriteLine("isJpeg={0}", isJpeg);

            // JPEG streams and streams with no framerate get a fixed 25/1 caps filter after
            // videorate; the others pass on their own rate.
            if (isJpeg || frameRate == 0)
                videoRate.LinkPadsFiltered("src", textOverlay, "video_sink", Caps.FromString("video/x-raw,framerate=25/1"));
            else
                videoRate.LinkPads("src", textOverlay, "video_sink");

            // A duration is queried only after the link succeeds; a clip that yields no duration
            // within about two seconds marks the conversion as failed.
            if (decoder.Link(videoRate))
            {
                GetClipLength();
                CurrentConvState = clipLength > 0 ? ConverterState.Ready : ConverterState.Error;
            }
        }
        //Main method for converting
        //during conversion updates the timestamp overlay and the progress
        public void Converting()
        {
            // The state is set before the pipeline plays so the loop below starts; this thread
            // only polls while the pipeline runs.
            CurrentConvState = ConverterState.Converting;
            convPipeline.SetState(Gst.State.Playing);
            // Polls the position with no pause between queries until another path changes the
            // state: ConverterBus on error or end of stream, or StopConverting.
            while (CurrentConvState == ConverterState.Converting)
            {
                GetClipPosition();
                // Only forward movement refreshes the overlay and progress, so repeated or earlier
                // positions do nothing.
                if (CurrentPosition > lastPosition)
                {
                    lastPosition = currentPosition;
                    textOverlay["text"] = GetTimeStamp();
                    // Percentage of the duration reached: 30 s of a 120 s clip gives 30,000,000 /
                    // 120,000,000 * 100 = 25.
                    progress = ((currentPosition / 1000f) / (ClipLength / 1000f) * 100);
                }
            }
            progress = 100;
            Thread.Sleep(1000);
            convPipeline.SetState(Gst.State.Null);

            // An Error set by the bus is kept; any other exit, including StopConverting's Stoped,
            // becomes Finished.
            if (CurrentConvState != ConverterState.Error)
                CurrentConvState = ConverterState.Finished;
        }

        //Invokes when a message is raised from the bus
        bool ConverterBus(Bus bus, Message message)
        {
            // Returning true keeps the watch installed for later messages; buffering and
            // stream-status messages are ignored.
            switch (message.Type)
            {
                case MessageType.Error:
                    GLib.GException err;
                    string debug;
                    message.ParseError(out err, out debug);

                    // On error the pipeline is stopped and the text is kept in PipeMessage;
                    // setting Error then ends the Converting loop.
                    convPipeline.SetState(Gst.State.Null);
                    PipeMessage = err.Message;
                    CurrentConvState = ConverterState.Error;
                    loop.Quit();
                    break;
                case MessageType.Eos:
                    loop.Quit();
                    convPipeline.SetState(Gst.State.Null);
                    // End of stream marks the conversion finished, which also ends the Converting
                    // loop.
                    CurrentConvState = ConverterState.Finished;
                    break;
                case MessageType.Buffering:
                    break;
                case MessageType.StreamStatus:
                    break;
            }
            return true;
        }

        #region Gets the values
        //Gets the duration of the video clip; after two seconds of tries without one, the length stays at 0 or below
        private void GetClipLength()
        {
            // Makes up to 20 queries 100 ms apart, about two seconds in all, and stops early at
            // the first positive value.
            clipLength = 0;
            int tryGet = 0;
            while (clipLength <= 0 && tryGet++ < 20)
            {
                convPipeline.QueryDuration(Format.Time, out clipLength);
                if (clipLength <= 0)
                    Thread.Sleep(100);
            }
        }
        //Gets the time in nanoseconds since the begining of the video clip
        private void GetClipPosition()
        {
            convPipeline.QueryPosition(Format.Time, out currentPosition);
        }

        DateTime CalcTimeStamp(long currentTime)
        {
            // Position and base offset are both nanoseconds; their sum is turned into seconds as a
            // double, added to 1970-01-01 UTC, then shown in local time. A sum of
            // 3,600,000,000,000 gives 01:00:00 UTC on that date.
            currentTime = currentTime + tagTimeStamp;
            DateTime clipTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(currentTime / (double)Player.OneSecond);
            return clipTime.ToLocalTime();
        }

        string GetTimeStamp()
        {
            // Day/month/year with a 24-hour clock.
            return CalcTimeStamp(currentPosition).ToString("dd/MM/yyyy HH:mm:ss");
        }
        #endregion

        public void StopConverting()
        {
            // Setting Stoped ends the Converting loop, which then turns it into Finished.
            CurrentConvState = ConverterState.Stoped;
            convPipeline.SetState(Gst.State.Null);
        }
    }
}
