using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Text;
using System.Web;

namespace ObreLio
{
    /// <summary>
    /// Holds the information required to connect to the XML-RPC server.
    /// </summary>
    public class PrineraXmlRpcInfo
    {
        public double DownloadSize;
        public int CameraId;
        public string StreamType;
        public string[] Urls;
        public string[] Names;
        private string userName;
        private string hash;
        private string exportId;
        private string aylookId;
        private string connectUrl;
        private string host;
        private string protocol;

        private int port;

        /// <summary>
        /// Parse the prinera:// link and ask the export server for the export's files.
        /// An expired export leaves Names null; a fault or an unreachable server leaves every
        /// field unset.
        /// </summary>
        public PrineraXmlRpcInfo(string url)
        {
            Dictionary<string, object> info  = null;
            object                     names = null;

            ParseUrl(url);

            try
            {
                info = (Dictionary<string, object>)new XmlRpcClient(connectUrl).Execute("export.getInfo", userName, hash, exportId, aylookId);
            }
            catch (XmlRpcException)
            {
                return;
            }

            if (!info.TryGetValue("names", out names))
            {
                return;
            }
            Names        = Array.ConvertAll((object[])names, Convert.ToString);
            Urls         = Array.ConvertAll((object[])info["urls"], Convert.ToString);
            DownloadSize = Convert.ToDouble(info["download_size"]);
            StreamType   = Convert.ToString(info["stream_type"]);
            CameraId     = Convert.ToInt32(info["camera_id"]);
        }

        /// <summary>
        /// Parse the URL and get the required fields.
        /// </summary>
        private void ParseUrl(string url)
        {
            NameValueCollection nameValueCollection  = null;
            Uri                 uri                  = null;
            string              https                = null;
            StringBuilder       connectUrlStringBuilder = null;


            uri             = new Uri(url);
            connectUrlStringBuilder = new StringBuilder("");

            nameValueCollection =  HttpUtility.ParseQueryString(uri.Query);

            // Get returns null for missing keys, so these fields may be null.
            userName = nameValueCollection.Get("user");
            hash = nameValueCollection.Get("hash");
            exportId = nameValueCollection.Get("id");
            aylookId = nameValueCollection.Get("aylook_id");

            //get the protocol
            protocol = "http";

            https = nameValueCollection.Get("https");
            if (!String.IsNullOrEmpty(https))
            {
                // Only the exact lowercase "true" switches to https; "True" or "1" stays http.
                if (https == "true")
                {
                    protocol = "https";
                }
            }
            host     = uri.Host;
            port     = uri.Port;

            // Uri.Port is -1 only for schemes without a default port.
            if (port == -1)
            {
                port = 80;
            }
            
            connectUrl = connectUrlStringBuilder.AppendFormat("{0}://{1}/perl/xml-rpc_server.php", protocol, uri.Authority).ToString();
        }

        /// <summary>
        /// Convert a String to a char* (using "C" Type Strings),
        /// </summary>
        private unsafe SByte* StringToCharP(String str)
        {
            SByte* ptr;
            // The string is copied to unmanaged memory as ANSI and is not freed here, so the
            // caller owns the block and must release it with Marshal.FreeHGlobal.
            IntPtr int_ptr = Marshal.StringToHGlobalAnsi(str);

            ptr = (SByte*) int_ptr.ToPointer();
            return ptr;
        }
    }
}
