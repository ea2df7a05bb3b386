/*
 * Reads a whole zip entry into a byte array, returning null when no entry matches the name.
 */
using ICSharpCode.SharpZipLib.Zip;
using System.IO;

namespace TelraNix.Bastille.LevelData
{
    public static class ZipExtensions
    {
        public static byte[] ReadAllBytes(this ZipFile zipFile, string filename, bool ignoreCase)
        {
            int entryIndex = zipFile.FindEntry(filename, ignoreCase);
            if (entryIndex < 0)
            {
                return null;
            }

            using (var zipStream = zipFile.GetInputStream(entryIndex))
            {
                // The buffer is sized from the entry's uncompressed Size. If a single Read returns
                // fewer bytes than that, InvalidDataException is thrown instead of returning
                // partial data.
                byte[] data = new byte[zipFile[entryIndex].Size];
                int bytesRead = zipStream.Read(data, 0, data.Length);
                if (bytesRead != data.Length)
                {
                    throw new InvalidDataException();
                }

                return data;
            }
        }
    }
}
