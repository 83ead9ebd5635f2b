/*
 * Builds an XML-RPC methodCall with every argument sent as a string value, posts it as UTF-8
 * text/xml to the URL given at construction, and reads the reply into an XmlDocument. Execute
 * checks the reply for a fault before it reads the result. A fault is thrown as XmlRpcException
 * with its faultString. Otherwise the first param's value is returned. ParseValue turns value
 * elements into .NET types, calling itself for array items and struct members. Only WebException
 * is wrapped in XmlRpcException; XML or number parsing errors propagate as they are.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace ObreLio
{
    /// <summary>
    /// Calls a method on an XML-RPC server over HTTP(S).
    /// </summary>
    public class XmlRpcClient
    {
        private string url;

        /// <summary>
        /// The client posts its calls to url.
        /// </summary>
        public XmlRpcClient(string url)
        {
            this.url = url;
        }

        /// <summary>
        /// Post a methodCall with string params and return the answered value: a string, int,
        /// double, bool, object[] (array) or Dictionary&lt;string, object&gt; (struct).
        /// A fault or a transport error raises XmlRpcException.
        /// </summary>
        public object Execute(string method, params string[] args)
        {
            StringBuilder call = new StringBuilder();
            XmlDocument   response = new XmlDocument();
            XmlNode       fault;

            // SecurityElement.Escape turns the characters <, >, &, " and ' into entities, so a
            // method name or argument cannot break the markup.
            call.Append("<?xml version=\"1.0\"?><methodCall><methodName>").Append(SecurityElement.Escape(method)).Append("</methodName><params>");
            foreach (string arg in args)
            {
                // A null argument is sent as an empty string element.
                call.Append("<param><value><string>").Append(SecurityElement.Escape(arg ?? "")).Append("</string></value></param>");
            }
            call.Append("</params></methodCall>");

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                // ContentLength must be the byte count, not the character count: "é" is one char
                // but two UTF-8 bytes.
                byte[] body = Encoding.UTF8.GetBytes(call.ToString());

                request.Method = "POST";
                request.ContentType = "text/xml";
                request.ContentLength = body.Length;
                // The request stream must be written and closed before GetResponse sends the
                // request.
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
                using (WebResponse webResponse = request.GetResponse())
                using (Stream stream = webResponse.GetResponseStream())
                {
                    response.Load(stream);
                }
            }
            catch (WebException e)
            {
                throw new XmlRpcException(e.Message, e);
            }

            // The fault is checked first; a successful reply yields only the first param's value.
            fault = response.SelectSingleNode("/methodResponse/fault/value");
            if (fault != null)
            {
                Dictionary<string, object> faultStruct = (Dictionary<string, object>)ParseValue(fault);
                // The fault value is cast to a struct, and a missing faultString key throws
                // KeyNotFoundException.
                throw new XmlRpcException(Convert.ToString(faultStruct["faultString"]));
            }
            return ParseValue(response.SelectSingleNode("/methodResponse/params/param/value"));
        }

        /// <summary>
        /// Convert a value element to its managed value; a value without a type element is a string.
        /// </summary>
        private static object ParseValue(XmlNode value)
        {
            // "*" picks the first child element and skips text, so <value>abc</value> has none and
            // returns "abc".
            XmlElement typed = value.SelectSingleNode("*") as XmlElement;

            if (typed == null)
            {
                return value.InnerText;
            }
            switch (typed.Name)
            {
                case "string":
                    return typed.InnerText;
                case "int":
                case "i4":
                    // The invariant culture makes parsing independent of the machine's locale, so
                    // "3.5" reads as 3.5 and not 35.
                    return int.Parse(typed.InnerText, CultureInfo.InvariantCulture);
                case "double":
                    return double.Parse(typed.InnerText, CultureInfo.InvariantCulture);
                case "boolean":
                    // Only "1" after trimming is true; "true" or "0" give false.
                    return typed.InnerText.Trim() == "1";
                case "array":
                    List<object> items = new List<object>();
                    foreach (XmlNode item in typed.SelectNodes("data/value"))
                    {
                        items.Add(ParseValue(item));
                    }
                    return items.ToArray();
                case "struct":
                    Dictionary<string, object> members = new Dictionary<string, object>();
                    foreach (XmlNode member in typed.SelectNodes("member"))
                    {
                        // If a member name repeats, the indexer assignment keeps the last value.
                        members[member.SelectSingleNode("name").InnerText] = ParseValue(member.SelectSingleNode("value"));
                    }
                    return members;
                default:
                    // Types not handled above, such as dateTime.iso8601 or base64, end the call
                    // with this exception.
                    throw new XmlRpcException("Unsupported XML-RPC type " + typed.Name);
            }
        }
    }
}
