/*
 * Pins down the rules of the small helpers the game uses: Timer counting, direction algebra and
 * its handling of None, Rectangle edges, offsets and shared edges, the LFO sine, OrbitHelper
 * placement, and the capacity of SectorIDSet. Each test builds its own values.
 */
using System;
using Microsoft.Xna.Framework;
using TelraNix.Bastille;
using TelraNix.Bastille.Physics;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the core helpers the game rests on.
    /// </summary>
    public class CoreTests
    {
        [Fact]
        public void TimerCountsDownAndFiresOnceUnlessRestarting()
        {
            // Ticking before Start returns false. After Start(3) the third tick fires, Percent
            // after two ticks is 2/3, and further ticks stay false because the timer fires once.
            var timer = new Timer(3);
            Assert.False(timer.Tick());
            timer.Start();
            Assert.Equal(0f, timer.Percent);
            Assert.False(timer.Tick());
            Assert.False(timer.Tick());
            Assert.Equal(2f / 3, timer.Percent, 5);
            Assert.True(timer.Tick());
            Assert.True(timer.IsZero);
            Assert.False(timer.Tick());

            // With AutoRestart and a length of 2 the ticks go false, true, false, true, and T is
            // back at 2 after the fourth tick, so the timer reloads when it fires.
            var looping = new Timer(2) { AutoRestart = true };
            looping.Start();
            Assert.Equal(new[] { false, true, false, true }, new[] { looping.Tick(), looping.Tick(), looping.Tick(), looping.Tick() });
            Assert.Equal(2, looping.T);

            // Start with an argument replaces Max, and Clear brings the count to zero.
            looping.Start(5);
            Assert.Equal(5, looping.Max);
            looping.Clear();
            Assert.False(looping.IsNonZero);
        }

        [Fact]
        public void DirectionRulesAndNoneHandling()
        {
            // For the four cardinal directions, opposite and rotation round trips return the same
            // direction, and opposite directions have negated vectors.
            foreach (Directions d in new[] { Directions.Up, Directions.Right, Directions.Down, Directions.Left })
            {
                Assert.Equal(d, d.Opposite().Opposite());
                Assert.Equal(d, d.Rotate90Clockwise().Rotate90Counterclockwise());
                Assert.Equal(-d.ToVector2(), d.Opposite().ToVector2());
            }
            Assert.Equal(Directions.Right, Directions.Up.Rotate90Clockwise());
            // North is the same value as Up, and Up maps to (0, -1), so screen Y grows downward.
            Assert.Equal(Directions.Up, Directions.North);
            Assert.Equal(new Vector2(0, -1), Directions.Up.ToVector2());
            Assert.Equal(MovementAxis.X, Directions.Left.GetAxis());
            Assert.Equal(MovementAxis.Y, Directions.Down.GetAxis());
            // None is handled differently by each method: Opposite and ToVector2 pass it through
            // quietly, GetAxis throws ArgumentException, and rotation throws
            // InvalidOperationException.
            Assert.Equal(Directions.None, Directions.None.Opposite());
            Assert.Equal(Vector2.Zero, Directions.None.ToVector2());
            Assert.Throws<ArgumentException>(() => Directions.None.GetAxis());
            Assert.Throws<InvalidOperationException>(() => Directions.None.Rotate90Clockwise());
            Assert.Equal(RotationDirections.Counterclockwise, RotationDirections.Clockwise.Opposite());
            Assert.Equal(RotationDirections.Neutral, RotationDirections.Neutral.Opposite());

            // The traced cases: feet Down with Clockwise gives Right, feet Right with Clockwise
            // gives Up, feet Down with Neutral gives Left, and feet None throws.
            Assert.Equal(Directions.Right, RotationDirections.Clockwise.GetDirectionFromFeetOrientation(Directions.Down));
            Assert.Equal(Directions.Up, RotationDirections.Clockwise.GetDirectionFromFeetOrientation(Directions.Right));
            Assert.Equal(Directions.Left, RotationDirections.Neutral.GetDirectionFromFeetOrientation(Directions.Down));
            Assert.Throws<InvalidOperationException>(() => RotationDirections.Clockwise.GetDirectionFromFeetOrientation(Directions.None));
        }

        [Fact]
        public void RectangleEdgesOffsetsAndSharedEdges()
        {
            // Edges are one-pixel strips inside the rectangle: for (10,10,20,20) the bottom edge
            // sits at y = 10 + 20 - 1 = 29, and the right edge at x = 29.
            var r = new Rectangle(10, 10, 20, 20);
            Assert.Equal(new Rectangle(10, 29, 20, 1), r.GetEdge(Directions.Down));
            Assert.Equal(new Rectangle(29, 10, 1, 20), r.GetEdge(Directions.Right));
            Assert.Throws<NotImplementedException>(() => r.GetEdge(Directions.None));
            // Up by 3 takes 3 off Y; a negative amount moves the other way, so Left by -3 gives X
            // 13; None leaves the rectangle unchanged.
            Assert.Equal(new Rectangle(10, 7, 20, 20), r.Offset(Directions.Up, 3));
            Assert.Equal(new Rectangle(13, 10, 20, 20), r.Offset(Directions.Left, -3));
            Assert.Equal(r, r.Offset(Directions.None, 3));
            Assert.Equal(new Point(5, 9), new Point(5, 5).Offset(Directions.Down, 4));

            // The wall spans x 100 to 132 and y 30 to 62. Rectangles with their bottom at y 30
            // pass at X 85 and fail at 84 and at 132. For the right edge, a box ending at x 100
            // passes at y 40 to 50 and fails at y 20 to 30.
            var wall = new Rectangle(100, 30, 32, 32);
            Assert.True(new Rectangle(85, 10, 10, 20).SharesEdgeWith(wall, Directions.Down));
            Assert.False(new Rectangle(84, 10, 10, 20).SharesEdgeWith(wall, Directions.Down));
            Assert.False(new Rectangle(132, 10, 10, 20).SharesEdgeWith(wall, Directions.Down));
            Assert.True(new Rectangle(90, 40, 10, 10).SharesEdgeWith(wall, Directions.Right));
            Assert.False(new Rectangle(90, 20, 10, 10).SharesEdgeWith(wall, Directions.Right));
            Assert.Throws<InvalidOperationException>(() => r.SharesEdgeWith(wall, Directions.None));
        }

        [Fact]
        public void LfoRunsOneSineCyclePerPeriod()
        {
            // Reading Level after each Update of an 8-frame LFO gives 1 after the second update, 0
            // after the fourth, -1 after the sixth and 0 after the eighth, so the ninth update
            // repeats the first.
            var lfo = new LFO(8);
            var levels = new float[8];
            for (int i = 0; i < 8; i++)
            {
                lfo.Update();
                levels[i] = lfo.Level;
            }
            Assert.Equal(1f, levels[1], 4);
            Assert.Equal(0f, levels[3], 4);
            Assert.Equal(-1f, levels[5], 4);
            Assert.Equal(0f, levels[7], 4);
            lfo.Update();
            Assert.Equal(levels[0], lfo.Level, 4);
            // ScaledLevel is Level times 256, truncated to an int.
            Assert.Equal((int)(lfo.Level * 256), lfo.ScaledLevel);

            // A period of zero frames makes Update throw instead of dividing by it.
            lfo.Frames = 0;
            Assert.Throws<InvalidOperationException>(() => lfo.Update());
        }

        [Fact]
        public void OrbitStartsAtItsShareOfTheCircleAndWraps()
        {
            // With both speeds at zero, slot 0 of 4 sits at (0, 64) px, directly below the centre
            // at radius 64, and slot 1 starts at phase 1/4, with X about 64 and Y 0.
            var below = new OrbitHelper(0, 4) { RotSpeed = 0, ScaleSpeed = 0 };
            below.Update();
            Assert.Equal(new PointPx(0, 64), below.PositionPx);

            var quarter = new OrbitHelper(1, 4) { RotSpeed = 0, ScaleSpeed = 0 };
            quarter.Update();
            Assert.Equal(0.25f, quarter.OrbitPhase);
            Assert.InRange(quarter.X, 63, 64);
            Assert.Equal(0, quarter.Y);

            // Two updates at RotSpeed 200 add 400 where 256 makes a full cycle, so the phase wraps
            // to 144/256. With ScaleSpeed 0, Scale stays equal to RadiusPx.
            var fast = new OrbitHelper(0, 4) { RotSpeed = 200, ScaleSpeed = 0, RadiusPx = 10 };
            fast.Update();
            fast.Update();
            Assert.Equal(144f / 256, fast.OrbitPhase);
            Assert.Equal(10f, fast.Scale);
        }

        [Fact]
        public void SectorIdSetHoldsFourIds()
        {
            // Adding 3, 7, 3 and 9 fills all four slots, so the repeated 3 takes a slot of its own
            // and adding 11 throws.
            var set = new SectorIDSet();
            set.Add(3);
            set.Add(7);
            set.Add(3);
            set.Add(9);
            Assert.Throws<InvalidOperationException>(() => set.Add(11));
            Assert.True(set.Contains(7));

            // Removing 3 frees both of its slots, which is why 11 and 12 then fit. Removing an id
            // that is not in the set, such as 42, changes nothing.
            set.Remove(3);
            Assert.False(set.Contains(3));
            Assert.True(set.Contains(9));
            set.Add(11);
            set.Add(12);
            Assert.True(set.Contains(11) && set.Contains(12));
            set.Remove(42);
            Assert.True(set.Contains(7));
        }
    }
}
