namespace ElvaTra
{
    /// <summary>
    /// A strongly-typed resource class for the program's texts (Strings.resx).
    /// </summary>
    internal class Strings
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("ElvaTra.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static string File
        {
            get { return ResourceManager.GetString("File"); }
        }

        internal static string Open
        {
            get { return ResourceManager.GetString("Open"); }
        }

        internal static string ExportAVI
        {
            get { return ResourceManager.GetString("ExportAVI"); }
        }

        internal static string DecryptFile
        {
            get { return ResourceManager.GetString("DecryptFile"); }
        }

        internal static string Close
        {
            get { return ResourceManager.GetString("Close"); }
        }

        internal static string Help
        {
            get { return ResourceManager.GetString("Help"); }
        }

        internal static string About
        {
            get { return ResourceManager.GetString("About"); }
        }

        internal static string FrameBackward
        {
            get { return ResourceManager.GetString("FrameBackward"); }
        }

        internal static string FrameForward
        {
            get { return ResourceManager.GetString("FrameForward"); }
        }

        internal static string Stop
        {
            get { return ResourceManager.GetString("Stop"); }
        }

        internal static string PlayPause
        {
            get { return ResourceManager.GetString("PlayPause"); }
        }

        internal static string Snapshot
        {
            get { return ResourceManager.GetString("Snapshot"); }
        }

        internal static string Fullscreen
        {
            get { return ResourceManager.GetString("Fullscreen"); }
        }

        internal static string PlayingSpeed
        {
            get { return ResourceManager.GetString("PlayingSpeed"); }
        }

        internal static string OpenFile
        {
            get { return ResourceManager.GetString("OpenFile"); }
        }

        internal static string FileFormats
        {
            get { return ResourceManager.GetString("FileFormats"); }
        }

        internal static string InvalidFileFormat
        {
            get { return ResourceManager.GetString("InvalidFileFormat"); }
        }

        internal static string NotPlayFile
        {
            get { return ResourceManager.GetString("NotPlayFile"); }
        }

        internal static string Cancel
        {
            get { return ResourceManager.GetString("Cancel"); }
        }

        internal static string Wait
        {
            get { return ResourceManager.GetString("Wait"); }
        }

        internal static string Progress
        {
            get { return ResourceManager.GetString("Progress"); }
        }

        internal static string Exporting
        {
            get { return ResourceManager.GetString("Exporting"); }
        }

        internal static string EstimatedTime
        {
            get { return ResourceManager.GetString("EstimatedTime"); }
        }

        internal static string Error
        {
            get { return ResourceManager.GetString("Error"); }
        }

        internal static string ErrorOccured
        {
            get { return ResourceManager.GetString("ErrorOccured"); }
        }

        internal static string NoSpaceOnDisk
        {
            get { return ResourceManager.GetString("NoSpaceOnDisk"); }
        }

        internal static string Initialization
        {
            get { return ResourceManager.GetString("Initialization"); }
        }

        internal static string Downloading
        {
            get { return ResourceManager.GetString("Downloading"); }
        }

        internal static string DownloadError
        {
            get { return ResourceManager.GetString("DownloadError"); }
        }

        internal static string DownloadedSize
        {
            get { return ResourceManager.GetString("DownloadedSize"); }
        }

        internal static string CurrentDownloading
        {
            get { return ResourceManager.GetString("CurrentDownloading"); }
        }

        internal static string Hours
        {
            get { return ResourceManager.GetString("Hours"); }
        }

        internal static string Hour
        {
            get { return ResourceManager.GetString("Hour"); }
        }

        internal static string Minutes
        {
            get { return ResourceManager.GetString("Minutes"); }
        }

        internal static string LessMinute
        {
            get { return ResourceManager.GetString("LessMinute"); }
        }
    }
}
