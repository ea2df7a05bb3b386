// Stand-in for the Squared.Task.IO library: a stream whose writes hand out futures.

using System;
using System.IO;

namespace Squared.Task.IO
{
    public class StreamDataAdapter : IDisposable
    {
        internal readonly Stream BaseStream;
        readonly bool _ownsStream;

        /// <summary>
        /// When ownsStream is true, disposing the adapter disposes the stream.
        /// </summary>
        public StreamDataAdapter(Stream stream, bool ownsStream)
        {
            BaseStream = stream;
            _ownsStream = ownsStream;
        }

        public IFuture Write(byte[] buffer, int offset, int count)
        {
            return Future.FromTask(BaseStream.WriteAsync(buffer, offset, count));
        }

        public void Dispose()
        {
            if (_ownsStream)
                BaseStream.Dispose();
        }
    }
}
