// Stand-in for the Steamworks remote-storage (cloud) calls: files are kept in memory for the
// running program and every call is printed.

using System;
using System.Collections.Generic;

namespace Steamworks
{
    public class SteamFileSystem
    {
        readonly object _lock = new object();
        readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        internal SteamFileSystem()
        {
        }

        public bool IsCloudEnabled()
        {
            return true;
        }

        /// <summary>
        /// Stores the first length bytes of data under filename, replacing an earlier file.
        /// </summary>
        public bool WriteFile(string filename, byte[] data, int length)
        {
            var copy = new byte[length];
            Array.Copy(data, copy, length);
            lock (_lock)
                _files[filename] = copy;
            Console.WriteLine("Steam stand-in: cloud file written: {0} ({1} bytes)", filename, length);
            return true;
        }

        public void ShareFile(string filename)
        {
            lock (_lock)
            {
                if (!_files.ContainsKey(filename))
                    throw new InvalidOperationException("No cloud file named " + filename);
            }
            Console.WriteLine("Steam stand-in: cloud file shared: {0}", filename);
        }
    }
}
