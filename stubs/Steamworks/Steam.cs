// Stand-in for the Steamworks client API. The Steam client is not here: this answers with a fixed
// app id and the local user's name, keeps cloud files in memory (SteamFileSystem), and records and
// prints the achievements reported to it.

using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class Steam
    {
        static readonly object _lock = new object();
        static readonly List<string> _reportedAchievements = new List<string>();
        static readonly SteamFileSystem _fileSystem = new SteamFileSystem();

        /// <summary>
        /// No Steam app is behind the stand-in, so the id is 0.
        /// </summary>
        public static uint GetAppID()
        {
            return 0;
        }

        public static string GetPlayersName()
        {
            return Environment.UserName;
        }

        public static SteamFileSystem FileSystem
        {
            get { return _fileSystem; }
        }

        public static void SetAchievement(string apiName)
        {
            lock (_lock)
            {
                if (!_reportedAchievements.Contains(apiName))
                    _reportedAchievements.Add(apiName);
            }
            Console.WriteLine("Steam stand-in: achievement reported: {0}", apiName);
        }

        /// <summary>
        /// The api names SetAchievement has received, each once, in the order they first came.
        /// </summary>
        public static string[] ReportedAchievements
        {
            get
            {
                lock (_lock)
                    return _reportedAchievements.ToArray();
            }
        }
    }
}
