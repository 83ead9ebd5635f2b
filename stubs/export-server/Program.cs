// Stand-in for the device's export server: /perl/xml-rpc_server.php, which answers the
// "export.getInfo" XML-RPC call of ObreLio's PrineraXmlRpcInfo, plus the files it lists.
// Usage: mono ExportServer.exe <exports-folder> <port> [user] [hash] [stream-type] [camera-id]
// (defaults: u h prinera 1). One sub-folder of <exports-folder> per export id; its files are
// served by GET at http://127.0.0.1:<port>/files/<id>/<file>.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Xml;

namespace ExportServer
{
    /// <summary>
    /// The export server's stand-in: an HttpListener on 127.0.0.1.
    /// </summary>
    internal static class Program
    {
        private static string exportsFolder;
        private static string prefix;
        private static string[] settings;

        /// <summary>
        /// Serve until killed; each request runs on the thread pool.
        /// </summary>
        private static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();

            exportsFolder = args[0];
            prefix = "http://127.0.0.1:" + args[1] + "/";
            settings = new[] { "u", "h", "prinera", "1" };
            Array.Copy(args, 2, settings, 0, Math.Min(args.Length - 2, settings.Length));

            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("ExportServer listening on " + prefix + ", exports in " + exportsFolder);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        /// <summary>
        /// GET /files/&lt;id&gt;/&lt;file&gt; sends the file; POST answers the XML-RPC call.
        /// </summary>
        private static void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);

            try
            {
                if (context.Request.HttpMethod == "GET" && path.StartsWith("/files/"))
                {
                    string file = Path.Combine(exportsFolder, path.Substring("/files/".Length));

                    if (!File.Exists(file))
                    {
                        response.StatusCode = 404;
                        return;
                    }
                    using (FileStream stream = File.OpenRead(file))
                    {
                        response.ContentLength64 = stream.Length;
                        stream.CopyTo(response.OutputStream);
                    }
                }
                else
                {
                    XmlDocument call = new XmlDocument();
                    byte[] body;

                    call.Load(context.Request.InputStream);
                    body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><methodResponse>" + GetInfo(call) + "</methodResponse>");
                    response.ContentType = "text/xml";
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
            finally
            {
                response.Close();
            }
        }

        /// <summary>
        /// export.getInfo(user, hash, export id, aylook id): a fault for a wrong method, user or
        /// hash; a struct without names for an unknown export; else the export's files.
        /// </summary>
        private static string GetInfo(XmlDocument call)
        {
            string[] args = call.SelectNodes("/methodCall/params/param/value").Cast<XmlNode>().Select(v => v.InnerText).ToArray();
            string folder;
            FileInfo[] files;
            StringBuilder names = new StringBuilder();
            StringBuilder urls = new StringBuilder();

            if (call.SelectSingleNode("/methodCall/methodName").InnerText != "export.getInfo" || args.Length < 3
                || args[0] != settings[0] || args[1] != settings[1])
            {
                return "<fault><value><struct><member><name>faultCode</name><value><int>1</int></value></member>"
                    + "<member><name>faultString</name><value><string>Wrong method, user or hash</string></value></member></struct></value></fault>";
            }
            folder = Path.Combine(exportsFolder, args[2]);
            if (args[2].Length == 0 || !Directory.Exists(folder))
            {
                return "<params><param><value><struct></struct></value></param></params>";
            }
            files = new DirectoryInfo(folder).GetFiles().OrderBy(f => f.Name, StringComparer.Ordinal).ToArray();
            foreach (FileInfo file in files)
            {
                names.Append("<value><string>").Append(SecurityElement.Escape(Path.GetFileNameWithoutExtension(file.Name))).Append("</string></value>");
                urls.Append("<value><string>").Append(SecurityElement.Escape(prefix + "files/" + Uri.EscapeDataString(args[2]) + "/" + Uri.EscapeDataString(file.Name))).Append("</string></value>");
            }
            return "<params><param><value><struct>"
                + "<member><name>names</name><value><array><data>" + names + "</data></array></value></member>"
                + "<member><name>urls</name><value><array><data>" + urls + "</data></array></value></member>"
                + "<member><name>download_size</name><value><double>"
                + (files.Length == 0 ? 0 : Math.Max(1, Math.Ceiling(files.Sum(f => f.Length) / 1048576.0))).ToString(System.Globalization.CultureInfo.InvariantCulture) + "</double></value></member>"
                + "<member><name>stream_type</name><value><string>" + SecurityElement.Escape(settings[2]) + "</string></value></member>"
                + "<member><name>camera_id</name><value><int>" + int.Parse(settings[3]) + "</int></value></member>"
                + "</struct></value></param></params>";
        }
    }
}
