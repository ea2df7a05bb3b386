/*
 * Checks custom world files. A saved world is loaded again and compared field by field.
 * LoadSummary gives a world's title, path and author, and refuses a text file and a zip that holds
 * no world. EnumerateRooms lists only the worlds of one folder, sorted by title. The constructor
 * points Settings.DataDirectory at a new temporary folder, and Dispose restores it and deletes
 * that folder. Every file these tests write goes under WorldDef.CustomWorldsDirectory.
 */
using System;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Xna.Framework;
using TelraNix.Bastille;
using TelraNix.Bastille.LevelData;
using Xunit;

namespace Tests
{
    public class WorldTests : IDisposable
    {
        readonly string _savedDataDirectory = Settings.DataDirectory;
        /// <summary>
        /// The Guid gives each test instance a folder of its own.
        /// </summary>
        readonly string _dataDirectory = Path.Combine(Path.GetTempPath(), "tnb-world-" + Guid.NewGuid().ToString("N"));

        public WorldTests()
        {
            Settings.DataDirectory = _dataDirectory;
        }

        public void Dispose()
        {
            Settings.DataDirectory = _savedDataDirectory;
            if (Directory.Exists(_dataDirectory))
                Directory.Delete(_dataDirectory, true);
        }

        static RoomLocation At(int x, int y, RoomLayers layer)
        {
            return new RoomLocation(x, y, layer);
        }

        /// <summary>
        /// Saves a new custom world as the name plus ".maaap2". The name may contain a subfolder,
        /// and a null thumbnail leaves the file with none.
        /// </summary>
        internal static string SaveWorld(string name, byte[] thumbnail)
        {
            var filename = Path.Combine(WorldDef.CustomWorldsDirectory, name + ".maaap2");
            WorldDef.CreateCustomWorld().Save(filename, thumbnail);
            return filename;
        }

        [Fact]
        public void SaveThenLoadKeepsTheRoom()
        {
            var world = WorldDef.CreateCustomWorld();
            var room = world.Rooms.Single();
            room.LayerChanged += delegate { };
            room.AttributesChanged += delegate { };
            // The width of 25 checked after loading must reflect this trimmed edge.
            room.TrimEdge(Directions.Right);
            // MergeDown stays at its default, so the load can be checked for a false value too.
            room[At(5, 6, RoomLayers.Main)] = new ThingDef(ThingTypes.Signpost) { StyleIndex = 2, InstanceID = 7, SwitchMode = SwitchModes.On, MergeRight = true };
            room[At(5, 6, RoomLayers.Backdrop)] = new ThingDef(ThingTypes.BackgroundOrnament2) { StyleIndex = 4 };
            room[At(3, 3, RoomLayers.Mechanism)] = new MechanismDef(MechanismTypes.ChainDriver)
            {
                ChainDriver = new ChainDriverDef { GroupID = GroupIDs.Group2, MoveSpeed = MoveSpeeds.Fast, Direction = Directions.Left, ReverseWhenUnpowered = true }
            };
            room.Lighting.ForegroundLevel = LightLevels.Dusk;
            room.Lighting.BackgroundLevelBottom = LightLevels.Midnight;
            room.Lighting.OutdoorColorIndex = 3;
            room.SetAltTileset(At(4, 4, RoomLayers.Main), true);
            room.StartPosition = new Point(7, 8);
            var filename = Path.Combine(WorldDef.CustomWorldsDirectory, "Castle.maaap2");
            // These bytes are stored as given and must come back unchanged.
            var thumbnail = new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 };

            world.Save(filename, thumbnail);
            var loaded = WorldDef.Load(filename);

            // The title comes from the file name without its extension, and Filename keeps the
            // full path.
            Assert.Equal("Castle", loaded.Title);
            Assert.Equal(filename, loaded.Filename);
            var copy = loaded.Rooms.Single();
            Assert.Equal(25, copy.Width);
            Assert.Equal(15, copy.Height);
            Assert.Equal(new Point(7, 8), copy.StartPosition);
            // The corner of the enclosed room is still a wall after loading.
            Assert.Equal(ThingTypes.Wall, copy[At(0, 0, RoomLayers.Main)].Thing.ThingType);
            var thing = copy[At(5, 6, RoomLayers.Main)].Thing;
            Assert.Equal(new[] { 2, 7 }, new[] { thing.StyleIndex, thing.InstanceID });
            Assert.Equal(SwitchModes.On, thing.SwitchMode);
            Assert.True(thing.MergeRight);
            Assert.False(thing.MergeDown);
            Assert.Equal(4, copy[At(5, 6, RoomLayers.Backdrop)].Thing.StyleIndex);
            var driver = copy[At(3, 3, RoomLayers.Mechanism)].Mechanism;
            Assert.Equal(MechanismTypes.ChainDriver, driver.MechanismType);
            Assert.Equal(GroupIDs.Group2, driver.ChainDriver.GroupID);
            Assert.Equal(MoveSpeeds.Fast, driver.ChainDriver.MoveSpeed);
            Assert.Equal(Directions.Left, driver.ChainDriver.Direction);
            Assert.True(driver.ChainDriver.ReverseWhenUnpowered);
            Assert.Equal(LightLevels.Dusk, copy.Lighting.ForegroundLevel);
            Assert.Equal(LightLevels.Midnight, copy.Lighting.BackgroundLevelBottom);
            Assert.Equal(3, copy.Lighting.OutdoorColorIndex);
            Assert.True(copy.GetAltTileset(At(4, 4, RoomLayers.Main)));
            // Only the one cell set to the alternate tileset reads true; its neighbour stays
            // false.
            Assert.False(copy.GetAltTileset(At(4, 5, RoomLayers.Main)));
            Assert.Equal(thumbnail, CustomRoomActions.GetThumbnailBytes(filename));
        }

        [Fact]
        public void LoadSummaryReadsTheWorldDataAndRefusesOtherFiles()
        {
            var filename = SaveWorld("Tower", null);
            WorldDef.Summary summary;

            // LoadSummary reports success through its return value and hands the summary back
            // through the out parameter.
            Assert.True(WorldDef.LoadSummary(filename, out summary));
            Assert.Equal("Tower", summary.Title);
            Assert.Equal(filename, summary.Filename);
            Assert.Equal(Steamworks.Steam.GetPlayersName(), summary.AuthorByLine);
            // A world saved with a null thumbnail gives null here.
            Assert.Null(CustomRoomActions.GetThumbnailBytes(filename));

            var textFile = Path.Combine(WorldDef.CustomWorldsDirectory, "notes.maaap2");
            File.WriteAllText(textFile, "not a world");
            Assert.False(WorldDef.LoadSummary(textFile, out summary));
            // On failure the out parameter is null.
            Assert.Null(summary);

            var otherZip = Path.Combine(WorldDef.CustomWorldsDirectory, "other.maaap2");
            using (var zip = ZipFile.Create(otherZip))
            {
                zip.BeginUpdate();
                zip.Add(new MemoryDataSource(new byte[] { 1, 2, 3 }), "readme.txt");
                zip.CommitUpdate();
            }
            // A real zip is still refused when it holds only other entries.
            Assert.False(WorldDef.LoadSummary(otherZip, out summary));
        }

        [Fact]
        public void EnumerateRoomsListsWorldsOfTheFolderOnlyOrderedByTitle()
        {
            var directory = WorldDef.CustomWorldsDirectory;
            // The folder starts with no worlds in it.
            Assert.Empty(CustomRoomActions.EnumerateRooms(directory));

            SaveWorld("cherry", null);
            SaveWorld("Banana", null);
            SaveWorld("apple", null);
            // A world in a subfolder is not listed.
            SaveWorld(Path.Combine("Steamworks", "date"), null);
            // A copy with the .zip extension is skipped, which shows that the extension decides.
            File.Copy(Path.Combine(directory, "apple.maaap2"), Path.Combine(directory, "apple.zip"));
            // An unreadable .maaap2 file is left out of the list rather than causing a failure.
            File.WriteAllText(Path.Combine(directory, "broken.maaap2"), "not a world");

            var titles = CustomRoomActions.EnumerateRooms(directory).Select(summary => summary.Title);

            // The sort ignores case: an ordinal sort would put "Banana" before "apple".
            Assert.Equal(new[] { "apple", "Banana", "cherry" }, titles);
        }
    }
}
