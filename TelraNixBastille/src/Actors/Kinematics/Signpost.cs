/*
 * A story tablet drawn as a signpost and mirrored when its SwitchMode is On. Its text names where
 * the route to the exit leads.
 */
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;
using TelraNix.Bastille.WorldMap;

namespace TelraNix.Bastille.Actors.Kinematics
{
    class Signpost : StoryTabletBase
    {
        private static readonly Anim SignpostAnim = AnimFactory.CreateSingle(TileSets.Gadgets, 1, 2);
        public Signpost(ThingDef thingDef, TileSets tileSet) : base(thingDef, tileSet, "SIGNPOST TEXT")
        {
            Sprite.Animation = SignpostAnim;
            Sprite.MirrorHorizontally = thingDef.SwitchMode == SwitchModes.On;
        }

        internal override void OnAfterAddToRoom()
        {
            // Text is only chosen when the room has a position tracker. A course of None reads
            // "Way Out", and otherwise the sign shows the zone name of the adjacent room in that
            // direction. A null zone leaves the base text unchanged.
            if (MyRoom.PositionTracker != null)
            {
                Directions courseToExit = MyRoom.PositionTracker.GetCourseFor(MyRoom.PositionTracker.CurrentPosition, DoorTypes.Exit);
                if (courseToExit == Directions.None)
                {
                    MyTextProvider.Text = "Way Out";
                }
                else
                {
                    SequenceID nextSequence = MyRoom.PositionTracker.SeqMap.GetSequenceID(MyRoom.PositionTracker.CurrentPosition.GetAdjacentRoom(courseToExit));
                    ZoneInstance zone = nextSequence.MyZone;
                    if (zone != null)
                    {
                        MyTextProvider.Text = zone.Name;
                    }
                }
            }
            base.OnAfterAddToRoom();
        }
    }
}
