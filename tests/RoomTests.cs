/*
 * Checks how a room definition becomes actors. An enclosed room gets things and a mechanism placed
 * in it, and building a Room gives one actor per placed cell. Wall cells give none, and a dynamic
 * actor added to a running room falls until a kinematic floor holds it. Each test builds a fresh
 * RoomDef with BuildEnclosedRoom, fills cells through Put or the indexer, and then inspects
 * Room.Actors, before and after calls to Update.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using TelraNix.Bastille;
using TelraNix.Bastille.Actors;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;
using Xunit;

namespace Tests
{
    /// <summary>
    /// xUnit runs every class in a collection of the same name one after another, never in parallel
    /// with each other.
    /// </summary>
    [Collection("Game content")]
    public class RoomTests
    {
        /// <summary>
        /// Places a bare ThingDef of the given type in one cell of one layer, through the RoomDef
        /// indexer.
        /// </summary>
        private static void Put(RoomDef def, int x, int y, RoomLayers layer, ThingTypes type)
        {
            def[new RoomLocation(x, y, layer)] = new ThingDef(type);
        }

        [Fact]
        public void EachThingAndMechanismBecomesItsActor()
        {
            RoomDef def = RoomDef.BuildEnclosedRoom();
            Put(def, 3, 3, RoomLayers.Backdrop, ThingTypes.BackgroundShapes);
            Put(def, 4, 3, RoomLayers.Backdrop, ThingTypes.BackgroundOrnament2);
            Put(def, 5, 3, RoomLayers.Main, ThingTypes.ForegroundDecoration);
            Put(def, 6, 3, RoomLayers.Main, ThingTypes.Signpost);
            Put(def, 7, 3, RoomLayers.Main, ThingTypes.StoryTabletMouse);
            Put(def, 8, 3, RoomLayers.Main, ThingTypes.SheepTabletAlwaysShown);
            Put(def, 9, 3, RoomLayers.Main, ThingTypes.LightCollector);
            Put(def, 10, 3, RoomLayers.Main, ThingTypes.StoneBlock);
            // Mechanisms go on their own layer and take a MechanismDef instead of a ThingDef.
            def[new RoomLocation(11, 3, RoomLayers.Mechanism)] = new MechanismDef(MechanismTypes.ChainDriver);

            var room = new Room(def, TileSets.Prison, false);

            // The start cell (2,9) gets the entrance decoration and the background fill; the stone
            // block has no actor class in the project.
            var names = room.Actors.Select(a => a.GetType().Name).OrderBy(n => n);
            // Nine cells are placed. The stone block gives no actor, which leaves eight, and the
            // start cell adds two more, for ten. BackgroundOrnament2 appears twice: once from cell
            // (4,3) and once as the start cell's fill.
            Assert.Equal(new[] { "BackgroundOrnament2", "BackgroundOrnament2", "BackgroundShapes", "ChainDriver",
                "EntranceDoorBackgroundDecoration", "ForegroundDecoration", "LightCollector", "SheepTabletAlwaysShown",
                "Signpost", "StoryTabletMouse" }, names);
            // An actor stands in the middle of its cell: cell 6 spans palms 96 to 112.
            var signpost = room.Actors.Single(a => a.GetType().Name == "Signpost");
            // Each cell is 16 palms wide, so the midpoint of 96 and 112 is 104.
            Assert.Equal(104, signpost.WorldPosition.X);
            // The same rule gives the Y value: row 3 spans 48 to 64, whose midpoint is 56.
            Assert.Equal(56, signpost.WorldPosition.Y);
            // SourceDef leads back to the ThingDef that made the actor.
            Assert.Equal(ThingTypes.Signpost, signpost.SourceDef.Thing.ThingType);
            room.Update();
            // The first Update neither removes nor adds an actor.
            Assert.Equal(10, room.Actors.Count);
        }

        [Fact]
        public void WallsYieldNoActors()
        {
            RoomDef def = RoomDef.BuildEnclosedRoom();
            // Every cell of the top row, asked on its own, yields an empty sequence.
            for (int x = 0; x < def.Width; x++)
                Assert.Empty(Actor.CreateActors(def, TileSets.Prison, x, 0));

            var room = new Room(def, TileSets.Prison, false);

            // With nothing placed, only the two actors of the start cell exist, so none of the
            // other cells gives an actor.
            Assert.Equal(new[] { "BackgroundOrnament2", "EntranceDoorBackgroundDecoration" },
                room.Actors.Select(a => a.GetType().Name).OrderBy(n => n));
        }

        [Fact]
        public void DynamicActorAddedToRunningRoomFallsAndRestsOnFloor()
        {
            var room = new Room(RoomDef.BuildEnclosedRoom(), TileSets.Prison, false);
            var floor = new KinematicActor(KinematicMovingTypes.Stationary, true, ClippingModes.ClipsAllBodyTypes, TileSets.Prison);
            floor.Spawn(new RoomLocation(5, 10, RoomLayers.Main));
            room.AddActor(floor);
            // The floor gets one frame alone before the faller arrives, so the faller joins a room
            // that is already updating.
            room.Update();

            var faller = new DynamicActor(false, false);
            faller.DynamicBody.AffectedByGravity = true;
            faller.Body.SetDimensions(new Palms(4, 4));
            // It starts at row 6, four cells above the floor in row 10. The 120 frames allow time
            // to fall and settle.
            faller.Spawn(new RoomLocation(5, 6, RoomLayers.Main));
            room.AddActor(faller);
            for (int i = 0; i < 120; i++)
                room.Update();

            Assert.True(faller.DynamicBody.IsSupported);
            Assert.Same(floor.KinematicBody, faller.DynamicBody.SupportingBody);
            // Bottom meeting top exactly means the body rests with neither overlap nor gap.
            Assert.Equal(floor.Body.Hitbox.Rect.Top, faller.Body.Hitbox.Rect.Bottom);
        }
    }
}
