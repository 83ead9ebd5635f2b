using System;

namespace ObreLio
{
    /// <summary>
    /// Raised by XmlRpcClient for a fault answered by the server or a transport error.
    /// </summary>
    public class XmlRpcException : Exception
    {
        /// <summary>
        /// A fault: the message is the server's faultString.
        /// </summary>
        public XmlRpcException(string message) : base(message)
        {
        }

        /// <summary>
        /// A transport error: the inner exception is the one System.Net raised.
        /// </summary>
        public XmlRpcException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
