/*
 * Saves a world with its rooms as a zip of XML entries and loads it back. Save builds each entry
 * in memory, then writes them all in a single zip update: world.xml holds the title, author
 * attributes and room count, and each room gets one numbered entry. Load reads world.xml for the
 * attributes and room count, then reads that many room entries in order. LoadSummary opens only
 * world.xml, for listing worlds without reading their rooms.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using ICSharpCode.SharpZipLib.Zip;
using Steamworks;

namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// A world and its rooms. On disk a world is a .maaap2 zip: world.xml with the world's own
    /// data, then for room N (from 001) rooms/NNN/room.xml written by RoomDef.WriteXml, and for
    /// room 1 the thumbnail rooms/001/thumbnail.jpg.
    /// </summary>
    public class WorldDef
    {
        /// <summary>
        /// Entry paths inside the zip; the thumbnail always goes under room 1's folder.
        /// </summary>
        const string WorldEntryName = "world.xml";
        const string ThumbnailEntryName = "rooms/001/thumbnail.jpg";

        public static string CustomWorldsDirectory
        {
            get { return Path.Combine(Settings.DataDirectory, "CustomWorlds"); }
        }

        public string Title { get; private set; }
        public string AuthorByLine { get; private set; }
        public string AuthorUrl { get; private set; }
        /// <summary>
        /// The file the world was last loaded from or saved to; null for a new world.
        /// </summary>
        public string Filename { get; private set; }
        public List<RoomDef> Rooms { get; private set; }

        /// <summary>
        /// Private, so worlds come only from CreateCustomWorld or Load; Rooms is never null.
        /// </summary>
        WorldDef()
        {
            Rooms = new List<RoomDef>();
        }

        /// <summary>
        /// A new world by the player holding one enclosed room with ID 1.
        /// </summary>
        public static WorldDef CreateCustomWorld()
        {
            var world = new WorldDef();
            // The by-line comes from the player's Steam name; Title stays null until the first
            // Save.
            world.AuthorByLine = Steam.GetPlayersName();

            var room = RoomDef.BuildEnclosedRoom();
            room.ID = 1;
            world.Rooms.Add(room);

            return world;
        }

        static string RoomEntryName(int roomNumber)
        {
            // The "000" format pads to three digits: room 7 is rooms/007/room.xml, while room 1234
            // keeps all four digits.
            return string.Format("rooms/{0:000}/room.xml", roomNumber);
        }

        /// <summary>
        /// Writes the world, replacing any file of that name, and makes the file's name without
        /// its extension the world's title. A null thumbnail is left out.
        /// </summary>
        public void Save(string filename, byte[] thumbnailJpeg)
        {
            // Title is set before writing so that world.xml carries the new name.
            Title = Path.GetFileNameWithoutExtension(filename);

            var directory = Path.GetDirectoryName(Path.GetFullPath(filename));
            Directory.CreateDirectory(directory);

            // Data sources are collected and disposed only after the zip is closed, since the zip
            // reads their data when the update is committed, not when Add is called.
            var sources = new List<MemoryDataSource>();
            try
            {
                // ZipFile.Create starts a new archive at filename, replacing any existing file;
                // Add calls are valid only between BeginUpdate and CommitUpdate.
                using (var zipFile = ZipFile.Create(filename))
                {
                    zipFile.BeginUpdate();

                    var worldData = WriteXml(writer =>
                    {
                        writer.WriteStartElement("World");
                        writer.WriteAttributeString("Title", Title);
                        if (AuthorByLine != null)
                            writer.WriteAttributeString("AuthorByLine", AuthorByLine);
                        if (AuthorUrl != null)
                            writer.WriteAttributeString("AuthorUrl", AuthorUrl);
                        // Load reads exactly this many room entries, so this count must match the
                        // entries written below.
                        writer.WriteAttributeString("RoomCount", Rooms.Count.ToString());
                        writer.WriteEndElement();
                    });
                    sources.Add(worldData);
                    zipFile.Add(worldData, WorldEntryName);

                    for (int i = 0; i < Rooms.Count; i++)
                    {
                        var room = Rooms[i];
                        var roomData = WriteXml(room.WriteXml);
                        sources.Add(roomData);
                        // Entry numbers follow list position, so Rooms[i] is stored as entry i + 1
                        // whatever its ID.
                        zipFile.Add(roomData, RoomEntryName(i + 1));
                    }

                    if (thumbnailJpeg != null)
                    {
                        var thumbnail = new MemoryDataSource(thumbnailJpeg);
                        sources.Add(thumbnail);
                        zipFile.Add(thumbnail, ThumbnailEntryName);
                    }

                    zipFile.CommitUpdate();
                }
            }
            finally
            {
                foreach (var source in sources)
                    source.Dispose();
            }

            // Reached only when writing succeeded; a failure leaves the previous Filename.
            Filename = filename;
        }

        static MemoryDataSource WriteXml(Action<XmlWriter> write)
        {
            var result = new MemoryDataSource();
            // Writes UTF-8 without a byte order mark and without indentation.
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = false };
            // Disposing the writer flushes it into result.Data. The stream stays open because
            // CloseOutput defaults to false, so it can still be added to the zip.
            using (var writer = XmlWriter.Create(result.Data, settings))
                write(writer);
            return result;
        }

        static XmlReader OpenXml(ZipFile zipFile, string entryName)
        {
            var data = zipFile.ReadAllBytes(entryName, ignoreCase: false);
            // A null result is treated as a missing entry and reported as invalid data.
            if (data == null)
                throw new InvalidDataException("Missing " + entryName);

            var reader = XmlReader.Create(new MemoryStream(data), new XmlReaderSettings { IgnoreWhitespace = true });
            // Moves past any declaration to the root element so its attributes can be read
            // straight away.
            reader.MoveToContent();
            return reader;
        }

        public static WorldDef Load(string filename)
        {
            var world = new WorldDef();
            // Filename is set before reading; a failed load throws and the world is not returned.
            world.Filename = filename;

            using (var zipFile = new ZipFile(filename))
            {
                int roomCount;
                using (var reader = OpenXml(zipFile, WorldEntryName))
                {
                    world.ReadWorldAttributes(reader);
                    // A missing RoomCount makes int.Parse throw.
                    roomCount = int.Parse(reader["RoomCount"]);
                }

                // Rooms are read in entry order 1 to roomCount; a missing entry throws
                // InvalidDataException from OpenXml.
                for (int i = 1; i <= roomCount; i++)
                {
                    var room = new RoomDef();
                    using (var reader = OpenXml(zipFile, RoomEntryName(i)))
                        room.ReadXml(reader);
                    world.Rooms.Add(room);
                }
            }

            return world;
        }

        void ReadWorldAttributes(XmlReader reader)
        {
            // The root element must be World; any attribute not present reads as null.
            if (reader.LocalName != "World")
                throw new InvalidDataException("Not a world");

            Title = reader["Title"];
            AuthorByLine = reader["AuthorByLine"];
            AuthorUrl = reader["AuthorUrl"];
        }

        /// <summary>
        /// Reads only the world's own data. Gives false, and a null summary, for a file that is
        /// not a world: not a zip, or a zip without a world entry.
        /// </summary>
        public static bool LoadSummary(string filename, out Summary summary)
        {
            summary = null;
            try
            {
                using (var zipFile = new ZipFile(filename))
                using (var reader = OpenXml(zipFile, WorldEntryName))
                {
                    var world = new WorldDef();
                    world.ReadWorldAttributes(reader);
                    summary = new Summary(world.Title, filename, world.AuthorByLine, world.AuthorUrl);
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public class Summary
        {
            public string Title { get; private set; }
            public string Filename { get; private set; }
            public string AuthorByLine { get; private set; }
            public string AuthorUrl { get; private set; }

            internal Summary(string title, string filename, string authorByLine, string authorUrl)
            {
                Title = title;
                Filename = filename;
                AuthorByLine = authorByLine;
                AuthorUrl = authorUrl;
            }
        }
    }
}
