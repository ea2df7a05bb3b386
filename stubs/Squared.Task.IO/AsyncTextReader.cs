// Stand-in for the Squared.Task.IO library: reads text from a StreamDataAdapter, handing out
// futures.

using System;
using System.IO;
using System.Text;

namespace Squared.Task.IO
{
    public class AsyncTextReader : IDisposable
    {
        readonly StreamDataAdapter _adapter;
        readonly StreamReader _reader;

        /// <summary>
        /// Reads UTF-8 unless the stream starts with another byte order mark; disposing the
        /// reader disposes the adapter.
        /// </summary>
        public AsyncTextReader(StreamDataAdapter adapter)
        {
            _adapter = adapter;
            _reader = new StreamReader(adapter.BaseStream, Encoding.UTF8, true, 1024, leaveOpen: true);
        }

        public Future<string> ReadToEnd()
        {
            return Future.FromTask(_reader.ReadToEndAsync());
        }

        public void Dispose()
        {
            _reader.Dispose();
            _adapter.Dispose();
        }
    }
}
