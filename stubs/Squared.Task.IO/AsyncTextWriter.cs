// Stand-in for the Squared.Task.IO library: writes text to a StreamDataAdapter, handing out
// futures.

using System;
using System.Text;

namespace Squared.Task.IO
{
    public class AsyncTextWriter : IDisposable
    {
        readonly StreamDataAdapter _adapter;
        readonly Encoding _encoding;
        readonly int _bufferSize;

        /// <summary>
        /// Text is encoded without a byte order mark and written in pieces of at most bufferSize
        /// bytes; disposing the writer disposes the adapter.
        /// </summary>
        public AsyncTextWriter(StreamDataAdapter adapter, Encoding encoding, int bufferSize)
        {
            _adapter = adapter;
            _encoding = encoding;
            _bufferSize = bufferSize;
        }

        public IFuture Write(string text)
        {
            var bytes = _encoding.GetBytes(text);
            return Future.FromTask(WriteInPieces(bytes));
        }

        async System.Threading.Tasks.Task WriteInPieces(byte[] bytes)
        {
            for (int offset = 0; offset < bytes.Length; offset += _bufferSize)
                await _adapter.BaseStream.WriteAsync(bytes, offset, Math.Min(_bufferSize, bytes.Length - offset));
        }

        public void Dispose()
        {
            _adapter.Dispose();
        }
    }
}
