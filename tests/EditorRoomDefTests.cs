/*
 * Exercises RoomDef's editing operations on rooms from BuildEnclosedRoom: trimming and expanding
 * edges, toggling merges between like tiles, revalidating merges, cycling light values, and
 * round-tripping through XML and Clone. Each test builds its own room, so no state is shared
 * between tests. At reads the thing type of a Main-layer cell and is how most assertions inspect
 * the grid. The widths and heights asserted follow from that room's starting size: one trim of the
 * top leaves 14 rows, and one right trim leaves 25 columns.
 */
using System.IO;
using System.Xml;
using Microsoft.Xna.Framework;
using TelraNix.Bastille;
using TelraNix.Bastille.LevelData;
using Xunit;

namespace Tests
{
    public class EditorRoomDefTests
    {
        /// <summary>
        /// Reads only the Main layer; the other layers are never checked here.
        /// </summary>
        static ThingTypes At(RoomDef room, int x, int y)
        {
            return room[new RoomLocation(x, y, RoomLayers.Main)].Thing.ThingType;
        }

        [Fact]
        public void TrimNorthShiftsRowsUpAndStopsAtFourRows()
        {
            var room = RoomDef.BuildEnclosedRoom();
            // Puts a wall just below the top row, so the shift is visible: once the top row goes,
            // the wall must sit in row 0.
            room[new RoomLocation(5, 1, RoomLayers.Main)] = new ThingDef(ThingTypes.Wall);

            room.TrimEdge(Directions.Up);

            Assert.Equal(14, room.Height);
            // The wall from (5,1) is now in row 0. Its neighbour (6,0) is empty because the old
            // wall row is gone and the room's inside moved up.
            Assert.Equal(ThingTypes.Wall, At(room, 5, 0));
            Assert.Equal(ThingTypes.Emptiness, At(room, 6, 0));
            Assert.Equal(ThingTypes.Emptiness, At(room, 5, 1));
            // The start point moves with the rows it sat on.
            Assert.Equal(new Point(2, 8), room.StartPosition);

            // Twenty bottom trims is more than enough: from 14 rows only ten can go before the
            // four-row floor, and the extra calls must change nothing.
            for (int i = 0; i < 20; i++)
                room.TrimEdge(Directions.Down);
            Assert.Equal(4, room.Height);
            // Y 3 is the last row of a four-row room, so the start is pulled back inside as rows
            // are cut away.
            Assert.Equal(3, room.StartPosition.Y);
        }

        [Fact]
        public void ExpandWestShiftsColumnsRightWallsTheNewEdgeAndStopsAtTheArraySize()
        {
            var room = RoomDef.BuildEnclosedRoom();
            // Two right trims leave room to grow. One left expand then reaches 25 columns, and the
            // later right expands stop at 26.
            room.TrimEdge(Directions.Right);
            room.TrimEdge(Directions.Right);
            // An interior wall that should move one column right when a column is added on the
            // left.
            room[new RoomLocation(3, 4, RoomLayers.Main)] = new ThingDef(ThingTypes.Wall);
            // Opens a gap in the left wall. After the expand, the new column 0 is walled anyway,
            // and the gap has moved to column 1.
            room[new RoomLocation(0, 7, RoomLayers.Main)] = ThingDef.Emptiness;

            room.ExpandEdge(Directions.Left);

            Assert.Equal(25, room.Width);
            Assert.Equal(ThingTypes.Wall, At(room, 4, 4));
            Assert.Equal(ThingTypes.Wall, At(room, 0, 7));
            Assert.Equal(ThingTypes.Emptiness, At(room, 1, 7));
            // The start point shifts right with the columns.
            Assert.Equal(3, room.StartPosition.X);

            // Only the first of these can grow the room; the second is refused at the array's
            // width, so the width stays at 26.
            room.ExpandEdge(Directions.Right);
            room.ExpandEdge(Directions.Right);
            Assert.Equal(26, room.Width);
        }

        [Fact]
        public void TrySetMergeTogglesTheUpperOrLeftTileOfALikePair()
        {
            var room = RoomDef.BuildEnclosedRoom();
            var corner = new RoomLocation(1, 0, RoomLayers.Main);

            // (1,0) and (2,0) are both wall in the top row, so they can merge, and the flag is
            // stored on the left tile.
            Assert.True(room.TrySetMerge(corner, Directions.Right));
            Assert.True(room[corner].Thing.MergeRight);
            // Asking from the right tile toward the left reaches the same pair and toggles the
            // flag stored on (1,0) back off.
            Assert.True(room.TrySetMerge(new RoomLocation(2, 0, RoomLayers.Main), Directions.Left));
            Assert.False(room[corner].Thing.MergeRight);
            // Off the edge, and wall against emptiness, nothing merges.
            Assert.False(room.TrySetMerge(corner, Directions.Up));
            Assert.False(room.TrySetMerge(corner, Directions.Down));
        }

        [Fact]
        public void ValidateMergesClearsAMergeIntoATileThatNoLongerMatches()
        {
            var room = RoomDef.BuildEnclosedRoom();
            var left = new RoomLocation(0, 5, RoomLayers.Main);
            var right = new RoomLocation(1, 5, RoomLayers.Main);
            room[right] = new ThingDef(ThingTypes.Wall);
            room.TrySetMerge(left, Directions.Right);

            // ValidateMerges is given the changed cell, yet it clears the flag stored on its left
            // neighbour, whose merge no longer joins two like tiles.
            room[right] = ThingDef.Emptiness;
            room.ValidateMerges(right);

            Assert.False(room[left].Thing.MergeRight);
        }

        [Fact]
        public void LightLevelsAndOutdoorColorsWrap()
        {
            var room = new RoomDef();
            room.Lighting.ForegroundLevel = LightLevels.Midnight;
            // One step past Midnight wraps round to HighNoon.
            room.NextLightLevel(LightingLayers.Foreground);
            Assert.Equal(LightLevels.HighNoon, room.Lighting.ForegroundLevel);

            room.Lighting.OutdoorColorIndex = RoomDef.OutdoorLightColors.Length - 1;
            // The last index of OutdoorColorIndex wraps to 0.
            room.NextOutdoorLightIndex();
            Assert.Equal(0, room.Lighting.OutdoorColorIndex);
        }

        [Fact]
        public void XmlRoundTripAndCloneKeepSizeThingsAltTilesetAndStart()
        {
            var room = RoomDef.BuildEnclosedRoom();
            // Handlers are attached as the editor would have them while it edits the room.
            room.LayerChanged += (r, loc) => { };
            room.AltTilesetChanged += (s, e) => { };
            room.TrimEdge(Directions.Right);
            room.SetAltTileset(new RoomLocation(3, 4, RoomLayers.Main), true);
            // One step of the room's alt tileset from its initial value gives Cave, which both the
            // copy and the clone must keep.
            room.NextAltTileset();

            var text = new StringWriter();
            using (var writer = XmlWriter.Create(text))
                room.WriteXml(writer);
            var copy = new RoomDef();
            using (var reader = XmlReader.Create(new StringReader(text.ToString())))
            {
                // An XmlReader starts before the first node; MoveToContent puts it on the root
                // element that ReadXml expects.
                reader.MoveToContent();
                copy.ReadXml(reader);
            }

            Assert.Equal(25, copy.Width);
            Assert.Equal(room.StartPosition, copy.StartPosition);
            // (0,3) is in the left wall and (5,5) is inside the room, so the copy kept the room's
            // contents as well as its size.
            Assert.Equal(ThingTypes.Wall, At(copy, 0, 3));
            Assert.Equal(ThingTypes.Emptiness, At(copy, 5, 5));
            Assert.Equal(TileSets.Cave, copy.AltTileset);
            Assert.True(copy.GetAltTileset(new RoomLocation(3, 4, RoomLayers.Main)));

            // Cloned from the original rather than from the XML copy, so both paths are checked on
            // their own.
            var clone = room.Clone();
            Assert.Equal(TileSets.Cave, clone.AltTileset);
            Assert.True(clone.GetAltTileset(new RoomLocation(3, 4, RoomLayers.Main)));
        }
    }
}
