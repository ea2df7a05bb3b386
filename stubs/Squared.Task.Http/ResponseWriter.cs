// Stand-in for the Squared.Task.Http library: writes text to an HttpListenerResponse and hands out
// futures for the writes.

using System;
using System.Net;
using System.Text;

namespace Squared.Task.Http
{
    public class ResponseWriter : IDisposable
    {
        readonly HttpListenerResponse _response;
        readonly Encoding _encoding;

        internal ResponseWriter(HttpListenerResponse response, Encoding encoding)
        {
            _response = response;
            _encoding = encoding;
            _response.ContentEncoding = encoding;
        }

        public IFuture Write(string text)
        {
            var bytes = _encoding.GetBytes(text);
            return Future.FromTask(_response.OutputStream.WriteAsync(bytes, 0, bytes.Length));
        }

        public IFuture WriteLine(string text)
        {
            return Write(text + "\r\n");
        }

        /// <summary>
        /// Leaves the response open; its owner closes it.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
