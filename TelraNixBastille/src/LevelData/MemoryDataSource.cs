#if !XAMARIN_IOS
using System;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace TelraNix.Bastille.LevelData
{
    public class MemoryDataSource : IStaticDataSource, IDisposable
    {
        public readonly MemoryStream Data;

        readonly bool NeedsClone;
        public MemoryDataSource()
        {
            Data = new MemoryStream();
            NeedsClone = true;
        }

        public MemoryDataSource(byte[] data)
        {
            Data = new MemoryStream(data, writable: false);
            NeedsClone = false;
        }

        public Stream GetSource()
        {
            if (NeedsClone)
            {
                return new MemoryStream(Data.GetBuffer(), 0, (int)Data.Length, writable: false);
            }
            else
            {
                return Data;
            }
        }

        public void Dispose()
        {
            Data.Dispose();
        }
    }
}
#endif
