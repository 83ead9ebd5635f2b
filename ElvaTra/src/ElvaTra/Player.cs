/*
 * Plays video files into a native window through a GStreamer pipeline (filesrc or cryptfilesrc,
 * decodebin, an optional avdeinterlace, textoverlay, videoconvert, d3dvideosink) and overlays a
 * date and time computed from a per-file base timestamp. The constructor builds the pipeline once.
 * OpenFile swaps in the right source element, reads the base timestamp from a .prinera footer or
 * from tag messages, prerolls, collects duration and frame size, and starts the GLib main loop
 * thread that serves the bus watch BusCb. A buffer probe on the sink keeps the latest frame so
 * GetSnapshot can encode it to JPEG through a second, short-lived pipeline. The remaining methods
 * wrap state changes, seeks and position queries, and Dispose stops the loop thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.IO;

using Gst;
using Gst.Video;

namespace ElvaTra
{
    class Player : IDisposable
    {
        /// <summary>
        /// Raised from BusCb when the pipeline reports end of stream.
        /// </summary>
        public delegate void OnEndOfStream(object sender);
        public event OnEndOfStream OnEOS;

        /// <summary>
        /// True when the current file ends in .prinera, all lower or all upper case; selects
        /// cryptfilesrc and the footer timestamp instead of tag messages.
        /// </summary>
        public bool IsPrinera
        {
            get;
            private set;
        }

        public string FileName
        {
            get { return System.IO.Path.GetFileName(filePath); }
        }
        public long ClipDuration
        {
            get { return clipDuration; }
        }
        /// <summary>
        /// Returns -1 until OpenFile has read both dimensions from the sink caps.
        /// </summary>
        public int FrameWidth
        {
            get
            {
                if (frameWidth > 0 && frameHeight > 0)
                    return frameWidth;
                return -1;
            }
        }
        public int FrameHeight
        {
            get
            {
                if (frameWidth > 0 && frameHeight > 0)
                    return frameHeight;
                return -1;
            }
        }
        /// <summary>
        /// Base offset in nanoseconds since the Unix epoch, added to the position for the overlay;
        /// 0 means none is known and UpdateTimeStamp writes nothing.
        /// </summary>
        public long FromTimeStamp
        {
            get { return fromTimestamp; }
        }

        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }
        public double PlayRate
        {
            get { return playRate; }
            set { playRate = value; }
        }

        /// <summary>
        /// Nanoseconds per second; GStreamer time values in this class and in the converter are
        /// nanoseconds.
        /// </summary>
        public const long OneSecond = 1000000000L;

        /// <summary>
        /// Size of the trailing block of a .prinera file that holds the footer; OpenFile rejects
        /// files shorter than this.
        /// </summary>
        const int FooterLength = 1024;

        double playRate = 1.0;
        
        double mRate = 1.0;
        long lastFwdPos = -1L;

        /// <summary>
        /// Playback pipeline, built once in the constructor and reused for every file.
        /// </summary>
        Bin appBin;

        Element fileSrc;
        Element decoder;
        Element textOverlay;
        /// <summary>
        /// Null unless the open file is marked interlaced; when present it sits between decoder and
        /// textOverlay.
        /// </summary>
        Element ffdeinterlace;
        Element colorspace;
        Element videoSink;
        
        Thread loopThread;
        /// <summary>
        /// Runs on loopThread so bus messages reach BusCb; started in OpenFile and stopped in
        /// Dispose.
        /// </summary>
        GLib.MainLoop loop;

        Element filesink;
        Element imgEncoder;
        Element imgPipeline;
        Element imgColorspace;
        VideoOverlayAdapter overlayAdapter;
        Element bufferSrc;
        Bin imgbin;

        string filePath;

        bool disposed;
        long fromTimestamp = 0;
        long clipDuration = 0;
        long frameDuration = 0;
        
        /// <summary>
        /// Most recent buffer seen at the video sink; the probe writes it on the streaming thread
        /// and GetSnapshot reads it, both under lock(this).
        /// </summary>
        Gst.Buffer lastBuffer;

        int frameWidth = 0;
        int frameHeight = 0;

        /// <summary>
        /// Static, so every Player uses the handle from the most recent constructor call.
        /// </summary>
        static IntPtr windowHandle;
        /// <summary>
        /// Counts tag messages since the last one that carried a comment; see BusCb.
        /// </summary>
        int iteration = 0;
        long lastPosition = 0;

        //'Constructor' of an object of Player class
        public Player(IntPtr handle)
        {
            PrineraLog.AddLog("Entered in player initializer");
            Gst.Application.Init();
            PrineraLog.AddLog("Gstreamer initialized");
            appBin = new Pipeline();
            decoder = ElementFactory.Make("decodebin");
            
            fileSrc = ElementFactory.Make("filesrc");
            
            textOverlay = ElementFactory.Make("textoverlay");
            colorspace = ElementFactory.Make("videoconvert");
            videoSink = ElementFactory.Make("d3dvideosink");
            textOverlay["text"] = "";

            textOverlay["font-desc"] = "Arial 14";
            textOverlay["shaded-background"] = true;
            textOverlay["halignment"] = 2;
            textOverlay["valignment"] = 2;

            decoder.PadAdded += new PadAddedHandler(DecoderPadAdded);

            videoSink["force-aspect-ratio"] = true;

            videoSink["enable-last-sample"] = true;

            appBin.Add(fileSrc, decoder, textOverlay, colorspace, videoSink);
            // The decoder's onward link waits for DecoderPadAdded, since decodebin has no output
            // pads until it has seen the stream.
            fileSrc.Link(decoder);
            textOverlay.Link(colorspace);
            colorspace.Link(videoSink);
            //sets a probe on the sink pad of the videosink element
            videoSink.GetStaticPad("sink").AddProbe(Gst.PadProbeType.Buffer, SinkBufferProbeCallback);
            // The thread is created here but started only in OpenFile, after the first clip has
            // prerolled.
            loop = new GLib.MainLoop();
            loopThread = new Thread(loop.Run);
            // Adapter over the sink's video overlay; its WindowHandle is set again before each
            // preroll and play so the video draws into the host window.
            overlayAdapter = new VideoOverlayAdapter(videoSink.Handle);
            windowHandle = handle;

            appBin.Bus.AddWatch(BusCb);
            

            filePath = String.Empty;
            disposed = false;
        }
        //Invoked when the decoder adds a pad
        void DecoderPadAdded(object o, PadAddedArgs args)
        {
            // Links through the deinterlacer when OpenFile has inserted one, otherwise straight to
            // the overlay.
            decoder.Link(ffdeinterlace != null ? ffdeinterlace : textOverlay);
        }

        //Invokes when a message is raised from the bus
        bool BusCb(Bus bus, Gst.Message message)
        {
            switch (message.Type)
            {
                case MessageType.Error:
                    GLib.GException err;
                    string debug;
                    message.ParseError(out err, out debug);
                    break;
                case MessageType.Tag:
                    // Only non-.prinera files take their base timestamp from a comment tag;
                    // .prinera files get it from the footer.
                    if (IsPrinera == false)
                    {
                        TagList tags = message.ParseTag();
                        iteration++;
                        if (tags["comment"] != null)
                        {
                            // A comment that does not parse as a whole number sets fromTimestamp
                            // to 0 through TryParse.
                            long.TryParse(tags["comment"].ToString(), out fromTimestamp);
                            iteration = 0;
                        }
                        // Two tag messages in a row without a comment clear the base timestamp:
                        // the first leaves iteration at 1, the second makes it 2 and resets both
                        // to 0.
                        if (iteration >= 2)
                        {
                            iteration = 0;
                            fromTimestamp = 0;
                        }
                    }
                    break;
                case MessageType.Eos:
                    OnEOS(this);
                    break;
                case MessageType.StateChanged:
                    State oldState, newState, pendingState;
                    message.ParseStateChanged(out oldState, out newState, out pendingState);
                    break;

            }
            return true;
        }
        //Calculates the local time from nanoseconds since 1970-01-01T00:00:00Z UTC
        DateTime CalcTimeStamp(long currentTime)
        {
            // Both values are nanoseconds; a sum of 86,400,000,000,000 gives 1970-01-02 00:00:00
            // UTC, which is then converted to local time.
            currentTime = currentTime + fromTimestamp;
            DateTime clipTime = new DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc).AddSeconds(currentTime / (double)OneSecond);
            return clipTime.ToLocalTime();
        }

        #region Open and set the clip

        /* Open a file wiht a timestamp if the user wants.
         */
        public bool OpenFile(string file)
        {
            // An empty path returns false without touching the pipeline.
            if (file != String.Empty)
            {
                State stateReturn;
                State pendingState;
                // The timeout is a GstClockTime in nanoseconds, so 1000 allows one microsecond.
                appBin.GetState(out stateReturn, out pendingState, 1000);

                /* to avoid the exception warning when null bin state */
                if (stateReturn != State.Null)
                {
                    StopClip();
                    PrineraLog.AddLog("Stop current playing clip");
                }

                // Each new file starts at normal speed with an empty overlay, so the previous
                // clip's time is not shown.
                playRate = 1;
                textOverlay["text"] = string.Empty;

                string extension = Path.GetExtension(file);
                IsPrinera = (extension == ".prinera" || extension == ".PRINERA");

                // The source element is replaced rather than reconfigured because .prinera files
                // need cryptfilesrc; the old one is unlinked and removed before it is disposed.
                fileSrc.Unlink(decoder);
                appBin.Remove(fileSrc);
                fileSrc.Dispose();
                if (IsPrinera)
                {
                    fileSrc = ElementFactory.Make("cryptfilesrc");
                }
                else
                {
                    fileSrc = ElementFactory.Make("filesrc");
                    EncryptDecrypt();
                }
                
                
                // Set before IsEncrypted and EncryptDecrypt below, which read filePath.
                filePath = file;

                try
                {
                    // A failure while adding or linking is shown in a message box, and the open
                    // continues.
                    appBin.Add(fileSrc);
                    fileSrc.Link(decoder);
                }
                catch (Exception e)
                { System.Windows.Forms.MessageBox.Show(e.Message); }
                
                overlayAdapter.WindowHandle = windowHandle;
                //if we are playing a ayx clip we need to decrypt it for now
                if (IsEncrypted())  EncryptDecrypt();

                if (IsPrinera)
                {
                    FileStream fs = File.Open(file, FileMode.OpenOrCreate, FileAccess.Read, FileShare.ReadWrite);
                    byte[] footerId = new byte[8];

                    // The file is too small to hold the 1024-byte footer block, so it is refused.
                    if (fs.Length < FooterLength)
                    {
                        fs.Close();
                        return false;
                    }

                    // Footer layout from the start of the last 1024 bytes: 8 bytes "PRINERA ", 10
                    // ASCII digits of seconds since the epoch, one separator byte, then 14 bytes
                    // compared with "ayinterlaced=1".
                    fs.Position = fs.Length - FooterLength;
                    fs.Read(footerId, 0, 8);
                  
                    // Without the marker, the timestamp and the deinterlacer keep whatever the
                    // previous file left.
                    if (Encoding.ASCII.GetString(footerId) == "PRINERA ")
                    {
                        byte[] timestampData = new byte[10];
                        fs.Read(timestampData, 0, 10);
                        try
                        {
                            fromTimestamp = long.Parse(Encoding.ASCII.GetString(timestampData));
                            // Seconds become nanoseconds: digits 0000000100 give 100 s, which is
                            // 100,000,000,000 ns.
                            fromTimestamp = fromTimestamp * OneSecond;
                        }
                        catch (Exception)
                        {
                            // Non-numeric digits fall back to no timestamp.
                            fromTimestamp = 0;
                        }
                        // skip the space 
                        fs.ReadByte();
                        byte[] interlace_data = new byte[14];
                        fs.Read(interlace_data, 0, 14);
                        // Any other 14 bytes mean not interlaced, and a deinterlacer left from a
                        // previous file is removed.
                        if (Encoding.ASCII.GetString(interlace_data) == "ayinterlaced=1")
                        {
                            LinkFFdeinterlace();
                        }
                        else
                        {
                            UnlinkFFdeinterlace();
                        }
                    }
                    fs.Close();
                    PrineraLog.AddLog("Timestamp: " + fromTimestamp.ToString());
                }

                fileSrc["location"] = file;

                // Pausing prerolls the pipeline so duration and negotiated caps become available;
                // the fixed sleeps give it 1.5 s before the first query.
                appBin.SetState(Gst.State.Paused);
                PrineraLog.AddLog("Prerroling pipeline");                
                Thread.Sleep(500);

                // Frame size and rate come from the caps negotiated on the video sink's input.
                Pad sinkPad = videoSink.GetStaticPad("sink");
                clipDuration = 0;
                Thread.Sleep(1000);
                bool getInformation = false;
                int tryGet = 0;
                while (!getInformation)
                {
                    try{
                        tryGet++;
                        appBin.QueryDuration(Format.Time, out clipDuration);
                        
                        // Compares the digits of the duration with those of the base timestamp in
                        // seconds; a duration whose text starts with them, such as 1500000000123
                        // against 1500000000, is logged as suspect. With no timestamp the text is
                        // "0", which matches only a zero duration.
                        string auxDuration = clipDuration.ToString();
                        string auxTimestamp = (fromTimestamp / OneSecond).ToString();
                        int result = auxDuration.IndexOf(auxTimestamp);
                        
                        if (result == 0)
                        {
                            PrineraLog.AddLog("problem reading clip duration, consider re-downloading");
                        }

                        // Throws while caps are not yet negotiated, and the catch turns that into
                        // another try.
                        Structure caps = sinkPad.Caps[0U];//0u get the 0 index structure with bracket sintaxes

                        GLib.Value width = caps.GetValue("width");
                        GLib.Value height = caps.GetValue("height");
                        Fraction framerate = (Fraction)caps.GetValue("framerate").Val;

                        frameWidth = Convert.ToInt32(width.Val.ToString());

                        frameHeight = Convert.ToInt32(height.Val.ToString());

                        if (framerate.Numerator != 0)
                        {
                            // Frame duration in ns: 25/1 gives 40,000,000; 30000/1001 gives
                            // 1,000,000,000 * 1001 / 30000 = 33,366,666 after integer division.
                            frameDuration = OneSecond * framerate.Denominator / framerate.Numerator;
                        }

                        PrineraLog.AddLog("========================");
                        PrineraLog.AddLog(caps.Name);//from the pad 'sink' of the videosink element a caps with name video/x-raw is obtained 
                        caps.Dispose();
                        PrineraLog.AddLog("Frame duration = " + frameDuration.ToString());
                        PrineraLog.AddLog("Clip Duration = " + clipDuration.ToString());
                        PrineraLog.AddLog("Frame Width = " + frameWidth.ToString());
                        PrineraLog.AddLog("Frame Height = " + frameHeight.ToString());
                        PrineraLog.AddLog("========================");

                        getInformation = true;
                    } catch (Exception ex) {
                        getInformation = false;
                        Thread.Sleep(100);
                        PrineraLog.AddLog("Wrong video information: " + ex.Message);
                        // A clip that gives no video information after two seconds of tries can't be played.
                        if (tryGet >= 20) return false;
                    }
                }
                // A Thread cannot be restarted, so a loop thread that is not running is replaced
                // by a fresh one; a running one keeps serving the bus.
                if (!loopThread.IsAlive)
                {
                    loopThread = new Thread(loop.Run);
                    loopThread.Start();
                }
                return true;
            }
            return false;
        }
        //Links the deinterlace element for interlaced clips
        private void LinkFFdeinterlace()
        {
            // The deinterlacer is inserted only once; later interlaced files reuse the existing
            // element.
            if (ffdeinterlace == null)
            {
                decoder.Unlink(textOverlay);
                ffdeinterlace = ElementFactory.Make("avdeinterlace");
                appBin.Add(ffdeinterlace);
                decoder.Link(ffdeinterlace);
                ffdeinterlace.Link(textOverlay);
            }
        }
        //ulinks the deinterlace element for not interlaced clips
        private void UnlinkFFdeinterlace()
        {
            if (ffdeinterlace != null)
            {
                // Restores the direct decoder-to-overlay link and releases the element, so
                // LinkFFdeinterlace can create a fresh one later.
                decoder.Unlink(ffdeinterlace);
                appBin.Remove(ffdeinterlace);
                decoder.Link(textOverlay);
                ffdeinterlace.Dispose();
                ffdeinterlace = null;
            }
        }

        /* Updates Player's IHM.
        * Makes the IHM Responsible to extra load from the gstreamers api.
         */
        public void UpdateTimeStamp()
        {
            // Nothing is written while no base timestamp is known, so the overlay keeps the empty
            // text OpenFile set.
            if (fromTimestamp != 0)
            {
                string timestamp = "";
                if (GetTimeStamp(out timestamp))
                {
                    // The property is set only when the text changes, so calls within the same
                    // second leave the overlay alone.
                    if (timestamp != (string)textOverlay["text"])
                    {
                        textOverlay["text"] = timestamp;
                    }
                }
            }
        }
        #endregion
        
        #region Clip commands
        /* Plays the current set clip.
         */
        public void PlayClip()
        {
                    lastFwdPos = -1;
            if (filePath != null)
            {
                // The window handle is bound again before each play so the sink renders into the
                // host window.
                videoSink["force-aspect-ratio"] = true;
                overlayAdapter.WindowHandle = windowHandle; 
                appBin.SetState(Gst.State.Playing);
            }
        }
        /* Pauses the current set clip.
         */
        public void PauseClip()
        {
            appBin.SetState(Gst.State.Paused);
        }
        
        /* Stops the current clip.
         * Go to state NULL of the appBin pipeline.
         */
        public void StopClip()
        {
            // OpenFile calls this before swapping the source element; it also resets the
            // remembered position.
            appBin.SetState(Gst.State.Null);
            videoSink["force-aspect-ratio"] = true;
            lastPosition = 0;
            overlayAdapter.WindowHandle = windowHandle;
            lastFwdPos = -1;
        }
      
        /*Returns the current state result of state query. If state is Playing or Paused return true,
         * otherwise false.
         */
        public bool IsPlayingOrPaused()
        {
            State stateReturned;
            State pendingState;
            // A state change still in progress is reported as the state reached so far.
            appBin.GetState(out stateReturned, out pendingState, 1000);
            if (stateReturned == State.Playing || stateReturned == State.Paused)
                return true;
            return false;
        }

        /* Returns the current state result of state query. If state is Play true,
         * otherwise false.
         * */
        public bool IsPlaying()
        {
            State stateReturned;
            State pendingState;
            appBin.GetState(out stateReturned, out pendingState, 1000);
            return stateReturned == State.Playing;
        }
        #endregion

        #region Seek the clip
        /* Changes de playing rate of the clip.
         */
        public void PlayingSpeed(double rate, long pos)
        {
            /* Check if the pipeline is playing or on pause.
             */
            
            if (IsPlayingOrPaused())
            {
                /* Set the new playing speed.
                 */
                appBin.Seek(rate, Format.Time, SeekFlags.Flush | SeekFlags.KeyUnit, SeekType.Set, pos,
                    SeekType.None, -1 /*GST_CLOCK_TIME_NONE*/);
                // playRate and mRate change only when a seek was actually issued.
                playRate = rate;
                mRate = rate;
            }
        }
        /* Frame skeeping with parameter as the advance in nanos.
         */
        void FrameSeek(long advance)
        {
            // Stepping always leaves the clip paused, and the seek below sets the rate back to 1
            // whatever PlayingSpeed chose.
            appBin.SetState(Gst.State.Paused);
            long currPosition;
            if (appBin.QueryPosition(Format.Time, out currPosition))
            {                
                    
                    // Flush seek to the current position plus advance, where a negative advance
                    // steps back; stop type None leaves the clip end unchanged.
                    Event stepEvent = new Event(1.0/*rate 1.0 to playingspeed above*/, Format.Time, SeekFlags.Flush, SeekType.Set,
                        currPosition + advance, SeekType.None, 0);

                    appBin.SendEvent(stepEvent);
            }
        }
        /* Skip backward 0.2 seconds.
         */
        public void FrameBack()
        {
            // OneSecond / 5 is 200,000,000 ns, a fifth of a second.
            if (IsPlayingOrPaused())
                FrameSeek(-OneSecond / 5);
        }

        Gst.PadProbeReturn SinkBufferProbeCallback(Pad pad, PadProbeInfo info)
        {
            // Runs on the streaming thread for each buffer reaching the sink; the lock keeps the
            // swap atomic with GetSnapshot's copy.
            lock (this)
            {
                // The previous wrapper is released before the new one is held, so only the newest
                // frame is kept.
                if (lastBuffer != null)
                    lastBuffer.Dispose();
                lastBuffer = info.Buffer;
            }

            // Ok lets the buffer continue to the sink unchanged.
            return Gst.PadProbeReturn.Ok;
        }
        /* Skip forward 0.2 seconds.
         */
        public void FrameForward()
        {
            if (IsPlayingOrPaused())
                FrameSeek(OneSecond / 5);
        }
        /* Set a snapshot of the current clip.
         */
        public bool GetSnapshot(string snapPath, string snapName)
        {
            // Needs a playing or paused pipeline and at least one frame seen by the probe;
            // otherwise it returns false and writes nothing.
            if (IsPlayingOrPaused() && lastBuffer != null)
            {
                Gst.Buffer buf;
                //the snapshot keeps a reference of its own, as the streaming thread replaces lastBuffer
                lock (this)
                    buf = new Gst.Buffer(lastBuffer.Handle);

                // A separate pipeline (appsrc, videoconvert, jpegenc, filesink) encodes the single
                // frame to a JPEG file at snapPath/snapName.
                imgPipeline = new Pipeline();

                bufferSrc = ElementFactory.Make("appsrc", "readfrombuffer");
                imgColorspace = ElementFactory.Make("videoconvert", "colorspace");
                imgEncoder = ElementFactory.Make("jpegenc", "image-encoder");

                filesink = ElementFactory.Make("filesink", "output-file");

                filesink["location"] = Path.Combine(snapPath, snapName);

                imgbin = (Gst.Bin)imgPipeline;

                imgbin.Add(bufferSrc, imgColorspace, imgEncoder, filesink);
                bufferSrc.Link(imgColorspace);
                imgColorspace.Link(imgEncoder);
                imgEncoder.Link(filesink);

                // The appsrc gets the display sink's caps, so the raw frame is read with the same
                // format and size.
                bufferSrc["caps"] = ((Pad)videoSink.Pads[0]).Caps;
                bufferSrc["is-live"] = true;
                bufferSrc["size"] = (long)buf.Size;

                imgPipeline.SetState(State.Playing);

                // One buffer followed by end of stream makes the encoder write a single image.
                bufferSrc.Emit("push-buffer", buf);
                bufferSrc.Emit("end-of-stream");
                buf.Dispose();

                // The fixed 500 ms wait gives the encoder time before the pipeline is set to Null
                // and freed.
                Thread.Sleep(500);

                imgPipeline.SetState(State.Null);
                imgPipeline.Dispose();

                return true;
            }
            return false;
        }
        #endregion

        /* Returns the current timestamp as a string for the currently clip.       
         */
        public bool GetTimeStamp(out string timestamp)
        {
            long current;
            // If the position query fails, the method returns false with an empty string.
            if (appBin.QueryPosition(Format.Time, out current))
            {
                DateTime currTimestamp = CalcTimeStamp(current);
                timestamp = currTimestamp.ToString("dd/MM/yyyy HH:mm:ss");
                return true;
            }
            timestamp = "";
            return false;
        }

        public bool GetCurrentPosition(out long position)
        {
            /* Get the current position time.
            */
            if (IsPlayingOrPaused())
            {
                if (appBin.QueryPosition(Format.Time, out position))
                {
                    // lastPosition keeps the last position that was read successfully.
                    lastPosition = position;
                    return true;
                }
            }
            position = 0;
            return false;
        }      

        public string GetCurrentState()
        {
            State stateReturned;
            State pendingState;
            /* Query pipeline state.
             */
            appBin.GetState(out stateReturned, out pendingState, 1000);
            /* Show the current state of the state query.
             */
            if (stateReturned == State.Playing)
            {
                return "Playing";
            }
            else if (stateReturned == State.Paused)
            {
                return "Paused";
            }
            else if (stateReturned == State.Null)
            {
                return "Stopped";
            }
            else if (stateReturned == State.Ready)
            {
                return "Ready";
            }
            return "Can't identify the State";
        }

        /* Set current clip position.
         */
        public void SetPosition(long pos)
        {
            lastFwdPos = -1;
            if (IsPlayingOrPaused())
            {
                // A flush seek drops queued data, so the new position shows at once.
                lastPosition = pos;
                appBin.SeekSimple(Gst.Format.Time, Gst.SeekFlags.Flush, pos);
            }
        }
        /* Get current position as a string.
         */
        public bool GetClipTime(out string time)
        {
            /* Get the current position time.
            */
            long position;
            if (IsPlayingOrPaused() && appBin.QueryPosition(Format.Time, out position))
            {
                // Keeps whole seconds only; fractions are dropped before formatting.
                position /= OneSecond;
                // Hours wrap at 24: 90,000 s (25 h) shows 01:00:00.
                DateTime dayTime = new DateTime(1900, 1, 1, 0, 0, 0).AddSeconds(position);
                time = dayTime.ToString("HH:mm:ss");
                return true;
            }
            time = "";
            return false;
        }
        /* Get current clip duration position as a string.
         */
        public string GetClipLength()
        {
            long position;
            /* Get the current position time.
            */
            position = clipDuration;
            // Uses the duration stored by OpenFile, so it shows 00:00:00 before a clip is opened.
            position /= OneSecond;
            DateTime dayTime = new DateTime(1900, 1, 1, 0, 0, 0).AddSeconds(position);

            return dayTime.ToString("HH:mm:ss");
        }

        public bool IsEncrypted()
        {
            // Only .ayx or .AYX files are checked; any other file counts as not encrypted.
            string extension = Path.GetExtension(filePath);
            bool isAyx = (extension == ".ayx" || extension == ".AYX");
            if (filePath != String.Empty)
            {
                if (isAyx)
                {
                    byte[] bt = new byte[8];
                    // reading decrypted ...
                    byte [] decrypt = new byte[]{ 0x6d , 0x61 , 0x74 , 0x72 , 0x6f , 0x73 , 0x6b , 0x61 };
                    // Reads the 8 bytes at offset 15 and compares them with the fixed table; any
                    // differing byte returns true.
                    FileStream fs = File.Open(filePath, FileMode.OpenOrCreate,FileAccess.Read,FileShare.ReadWrite);
                    fs.Position = 15;
                    fs.Read(bt, 0, 8);
                    fs.Close();
                        for (int i = 0; i < 8; i++)
                        {
                            if (bt[i] != decrypt[i])
                            {
                                return true;
                            }
                        }
                        return false;
                }
            }
            return false;
        }

        public void EncryptDecrypt()
        {
            string extension = Path.GetExtension(filePath);
            bool isAyx = (extension == ".ayx" || extension == ".AYX");
            if (filePath != String.Empty)
            {
                if (isAyx)
                {
                    // Setting Normal clears the read-only flag, together with any other
                    // attributes, so the file can be opened for writing.
                    if ((File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(filePath, FileAttributes.Normal);
                    }
                    
                    FileStream fileStream;
                    try
                    {
                        // A file that cannot be opened for writing is left untouched.
                        fileStream = File.Open(filePath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    }
                    catch (Exception) { return; }
                    
                    int keyIndex = 0;
                    byte[] buffer = new byte[1000];
                    // Only the first 1000 bytes, or fewer for a shorter file, are transformed.
                    int length = fileStream.Read(buffer, 0, 1000);

                    for (int i = 0; i < length; ++i)
                    {
                        // Byte i is XORed with key character i mod 8; XOR with the same key undoes
                        // itself, so a second call restores the original bytes.
                        buffer[i] ^= (byte)("ayxvideo"[keyIndex]);
                        keyIndex = ((keyIndex + 1) % "ayxvideo".Length);
                    }

                    fileStream.Position = 0;
                    // Writes the transformed bytes back over the same range, in place.
                    fileStream.Write(buffer, 0, length);
                    fileStream.Close();
                }
            }
        }
        #region Releasing

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposed flag makes repeat calls do nothing; with disposing false only the flag is
        /// set.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Quitting and then joining ensures the loop thread has exited before the
                    // Player is dropped.
                    if (loop.IsRunning)
                    {
                        loop.Quit();
                        // Wait until it's finished so it can shut down cleanly.
                        loopThread.Join();
                    }
                }
                disposed = true;
            }
        }

        #endregion
    }
    
}
