using System;
using System.Threading;

using Gst;

namespace ElvaTra
{
    public enum DownloadStates
    {
        Downloading,
        Error,
        Finished,
        FinishedAll,
        Canceled
    }

    /// <summary>
    /// Downloads one URL into a file through a GStreamer pipeline: souphttpsrc ! queue ! filesink.
    /// </summary>
    class DownloadPipe : IDisposable
    {
        public DownloadStates DownloadState
        {
            get;
            private set;
        }

        /// <summary>
        /// The message of the pipeline's error.
        /// </summary>
        public string PipeMessage
        {
            get;
            private set;
        }

        /// <summary>
        /// The bytes written to the file so far.
        /// </summary>
        public long DownloadedSize
        {
            get
            {
                long position;
                if (fileSink.QueryPosition(Format.Bytes, out position))
                    return position;
                return 0;
            }
        }

        /// <summary>
        /// The buffers still queued between the source and the file.
        /// </summary>
        public uint nBuffers
        {
            get { return (uint)queue["current-level-buffers"]; }
        }

        Pipeline downloadPipeline;
        Element httpSrc;
        Element queue;
        Element fileSink;

        string streamType;

        GLib.MainLoop loop;
        Thread loopThread;

        //'Constructor' of an object of DownloadPipe class
        public DownloadPipe(string url, string filePath, string streamType)
        {
            Application.Init();
            this.streamType = streamType;

            downloadPipeline = new Pipeline("download");
            httpSrc = ElementFactory.Make("souphttpsrc", "httpsrc");
            queue = ElementFactory.Make("queue", "queue");
            fileSink = ElementFactory.Make("filesink", "filesink");

            httpSrc["location"] = url;
            fileSink["location"] = filePath;

            downloadPipeline.Add(httpSrc, queue, fileSink);
            httpSrc.Link(queue);
            queue.Link(fileSink);

            downloadPipeline.Bus.AddWatch(DownloadBus);
            loop = new GLib.MainLoop();
            loopThread = new Thread(loop.Run);
        }

        //Invokes when a message is raised from the bus
        //Only the first error counts: a failing source also ends the stream.
        bool DownloadBus(Bus bus, Message message)
        {
            if (DownloadState != DownloadStates.Downloading)
                return true;

            switch (message.Type)
            {
                case MessageType.Error:
                    GLib.GException err;
                    string debug;
                    message.ParseError(out err, out debug);
                    PipeMessage = err.Message;
                    DownloadState = DownloadStates.Error;
                    break;
                case MessageType.Eos:
                    DownloadState = DownloadStates.Finished;
                    break;
            }
            return true;
        }

        public void StartDownload()
        {
            DownloadState = DownloadStates.Downloading;
            downloadPipeline.SetState(State.Playing);
            loopThread.Start();
        }

        public void StopDownload()
        {
            downloadPipeline.SetState(State.Null);
            DownloadState = DownloadStates.Canceled;
        }

        public void Dispose()
        {
            downloadPipeline.SetState(State.Null);
            if (loop.IsRunning)
            {
                loop.Quit();
                loopThread.Join();
            }
        }
    }
}
