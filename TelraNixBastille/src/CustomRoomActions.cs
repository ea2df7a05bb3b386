/*
 * Static entry points to create, play, edit, copy, delete and list custom room files. Creating or
 * editing hands a WorldDef to the world editor and then hard-swaps to the Editor scene, so
 * SetWorld runs before EnterScene. Playing starts the action scene in single-room custom mode.
 * Room files are opened as zip archives, from which the first room's thumbnail is read directly.
 * Listing reads only each file's summary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille;
using TelraNix.Bastille.Scenes;
using Steamworks;

namespace TelraNix.Bastille
{
    public static class CustomRoomActions
    {
        public static void CreateNewRoom()
        {
            var world = WorldDef.CreateCustomWorld();
            SceneManager.WorldEditorInstance.SetWorld(world);
            SceneManager.EnterScene(GameScenes.Editor, hardSwap: true);
        }

        public static void PlayExistingRoom(string filename)
        {
            var world = WorldDef.Load(filename);
            SceneManager.ActionSceneInstance.StartGame(world, null, ActionSceneModes.SingleRoomFromCustomRooms);
        }

        public static void EditExistingRoom(string filename)
        {
            var world = WorldDef.Load(filename);
            SceneManager.WorldEditorInstance.SetWorld(world);
            SceneManager.EnterScene(GameScenes.Editor, hardSwap: true);
        }

        public static void CopyExistingRoom(string filename)
        {
            // For a source named Forest.maaap2 this yields "Copy of Forest.maaap2" inside
            // CustomWorldsDirectory, whatever folder the source came from.
            string newName = Path.Combine(WorldDef.CustomWorldsDirectory, string.Format("Copy of {0}.maaap2",
                Path.GetFileNameWithoutExtension(filename)));
            // With overwrite false, File.Copy throws IOException if that copy name already exists,
            // for example when the same room is copied twice.
            File.Copy(filename, newName, overwrite: false);
        }

        public static void DeleteExistingRoom(string filename)
        {
            // Does nothing for missing files or for any extension other than
            // Constants.WorldFilenameSuffix, so only world files are deleted here.
            if (File.Exists(filename) && Path.GetExtension(filename) == Constants.WorldFilenameSuffix)
            {
                File.Delete(filename);
            }
        }

        /// <summary>
        /// Checks run in order before anything is written: a loadable summary, Steam Cloud enabled,
        /// and a thumbnail present. Each failure throws InvalidOperationException.
        /// </summary>
        public static void PublishToWorkshop(string filename)
        {
            WorldDef.Summary summaryInfo;
            if (!WorldDef.LoadSummary(filename, out summaryInfo))
            {
                throw new InvalidOperationException("Failed to load summary");
            }

            if (!Steamworks.Steam.FileSystem.IsCloudEnabled())
            {
                throw new InvalidOperationException("Steam Cloud is not enabled");
            }

            // Cloud names come from the room title: a title of Caves gives Caves.maaap2 and
            // Caves_thumbnail.jpg.
            string cloudFilename = string.Format("{0}.maaap2", summaryInfo.Title);
            string cloudThumbnail = string.Format("{0}_thumbnail.jpg", summaryInfo.Title);
            byte[] levelData = File.ReadAllBytes(filename);
            byte[] thumbnailData = GetThumbnailBytes(filename);
            if (thumbnailData == null)
            {
                throw new InvalidOperationException("The room has no thumbnail");
            }
            if (!Steamworks.Steam.FileSystem.WriteFile(cloudFilename, levelData, levelData.Length))
            {
                throw new InvalidOperationException("Steam write failed");
            }
            Steamworks.Steam.FileSystem.ShareFile(cloudFilename);

            if (!Steamworks.Steam.FileSystem.WriteFile(cloudThumbnail, thumbnailData, thumbnailData.Length))
            {
                throw new InvalidOperationException("Steam write failed");
            }
            Steamworks.Steam.FileSystem.ShareFile(cloudThumbnail);

            throw new NotImplementedException("Workshop publishing is not finished");
        }

        /// <summary>
        /// Returns the bytes of rooms/001/thumbnail.jpg, matched case-insensitively, or null when
        /// the archive has no such entry (see ZipExtensions.ReadAllBytes).
        /// </summary>
        public static byte[] GetThumbnailBytes(string filename)
        {
            using (var zipFile = new ICSharpCode.SharpZipLib.Zip.ZipFile(filename))
            {
                return zipFile.ReadAllBytes("rooms/001/thumbnail.jpg", ignoreCase: true);
            }
        }

        /// <summary>
        /// Collects summaries only from *.maaap2 files directly inside the directory whose summary
        /// loads. Other files are skipped, and a missing directory yields an empty array.
        /// </summary>
        public static WorldDef.Summary[] EnumerateRooms(string directory)
        {
            var result = new List<WorldDef.Summary>();
            if (Directory.Exists(directory))
            {
                var filenames = Directory.GetFiles(directory, "*.maaap2", SearchOption.TopDirectoryOnly);
                foreach (var filename in filenames)
                {
                    WorldDef.Summary summaryInfo;
                    if (WorldDef.LoadSummary(filename, out summaryInfo))
                    {
                        result.Add(summaryInfo);
                    }
                }
            }

            // Null titles compare as empty strings and so sort first. String.CompareTo uses the
            // current culture's ordering.
            result.Sort((lhs, rhs) => (lhs.Title ?? "").CompareTo(rhs.Title ?? ""));
            return result.ToArray();
        }
    }

    public static class SteamOverlayHax
    {
        public static IEnumerator<object> CloseOverlay()
        {
            yield break;
        } 
    }
}
