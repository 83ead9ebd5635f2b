using System;
using System.IO;
using ObreLio;

namespace ElvaTra
{
    /// <summary>
    /// Appends timestamped trace lines to the program's log file, beside the executable.
    /// </summary>
    static class PrineraLog
    {
        public static readonly string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ElvaTra.log");

        private static readonly object logLock = new object();

        public static void AddLog(string text)
        {
            lock (logLock)
            {
                File.AppendAllText(LogPath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
            }
        }

        /// <summary>
        /// Logs the fields of the export read from the XML-RPC server.
        /// </summary>
        public static void AddPrineraRpcStruct(PrineraXmlRpcInfo info)
        {
            AddLog("CameraId = " + info.CameraId + ", StreamType = " + info.StreamType + ", DownloadSize = " + info.DownloadSize + " MB");
            for (int i = 0; i < info.Urls.Length; i++)
            {
                AddLog("Url " + i + " = " + info.Urls[i] + (i < info.Names.Length ? ", Name = " + info.Names[i] : ""));
            }
        }
    }
}
