/*
 * Destroys a wood or TNT block in an enclosed prison room and follows the debris it leaves until
 * all of it is gone. The Game content collection has already loaded the sprites and sounds that
 * actors need.
 */
using System.Linq;
using TelraNix.Bastille;
using TelraNix.Bastille.Actors;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;
using Xunit;

namespace Tests
{
    [Collection("Game content")]
    public class ActorTests
    {
        [Theory]
        [InlineData("Wood")]
        [InlineData("TNT")]
        public void DestroyedWoodOrTntBreaksIntoFourDebrisThatFallAndExpire(string materialName)
        {
            var room = new Room(RoomDef.BuildEnclosedRoom(), TileSets.Prison, false);
            var block = new KinematicActor(KinematicMovingTypes.Stationary, true, ClippingModes.ClipsAllBodyTypes, TileSets.Prison);
            block.Material = materialName == "Wood" ? Material.Wood : Material.TNT;
            block.Spawn(new RoomLocation(10, 5, RoomLayers.Main));
            room.AddActor(block);
            // The room is updated once after the block is added and once after BeginDestroy, and
            // the asserts read the actor list after that second update.
            room.Update();

            block.BeginDestroy();
            room.Update();

            Assert.DoesNotContain(block, room.Actors);
            var debris = room.Actors.OfType<Debris>().ToList();
            Assert.Equal(4, debris.Count);
            // Y grows downward, so startY is the lowest debris point at the moment of the break.
            // The debris must then sink more than 16 below it and leave the room within 400
            // updates; the loop ends early once no debris is left.
            int startY = debris.Max(d => d.WorldPosition.Y);
            int lowestY = startY;
            for (int i = 0; i < 400 && room.Actors.OfType<Debris>().Any(); i++)
            {
                room.Update();
                foreach (var d in room.Actors.OfType<Debris>())
                    lowestY = System.Math.Max(lowestY, d.WorldPosition.Y);
            }
            Assert.True(lowestY > startY + 16);
            Assert.Empty(room.Actors.OfType<Debris>());
        }
    }
}
