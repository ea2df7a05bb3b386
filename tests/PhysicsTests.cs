/*
 * Tests a CollisionService built over Palms(416, 240) after CollisionService.Init(256, 64),
 * stepping it frame by frame with Run. Walls are kinematic bodies sized and placed in K-grids, and
 * Dynamic spawns a dynamic body at a room cell. The tests cover gravity and support, clipping,
 * bouncing, push chains, blasts, sector crossing, leaving the room, clipping-mode rules, surface
 * friction and destruction. Events such as Bumped, ReachedTarget, Intersected and LeavingRoom are
 * collected into lists so a test can check both what happened and how often. xUnit makes a new
 * instance for each test, so each test re-runs Init and gets its own service.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TelraNix.Bastille;
using TelraNix.Bastille.Physics;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Bodies in a room-sized CollisionService, updated frame by frame as a room does.
    /// K is one K-grid (2048 sub-pixels), half a room cell.
    /// </summary>
    public class PhysicsTests
    {
        const int K = 2048;
        readonly CollisionService _cs;

        public PhysicsTests()
        {
            CollisionService.Init(256, 64);
            _cs = new CollisionService(new Palms(416, 240));
        }

        KinematicBody Wall(int kx, int ky, int kw, int kh, KinematicMovingTypes type = KinematicMovingTypes.Stationary,
                           ClippingModes mode = ClippingModes.ClipsAllBodyTypes)
        {
            // Every wall is tangible, passing true with the given moving type and clipping mode.
            // It is added to the service only after it has been sized and placed.
            var wall = new KinematicBody(type, true, mode);
            wall.SetAreaDimensions(kw, kh);
            wall.WarpTo(new KLocation(kx, ky));
            _cs.AddBody(wall);
            return wall;
        }

        DynamicBody Dynamic(int cellX, int cellY)
        {
            var body = new DynamicBody(false, false);
            // Spawns at a room cell with KLocation(1, 1) and a zero sub-pixel offset.
            body.Spawn(new RoomLocation(cellX, cellY, RoomLayers.Main), new KLocation(1, 1), new PointSubPx(0, 0));
            _cs.AddBody(body);
            return body;
        }

        void Run(int frames)
        {
            for (int i = 0; i < frames; i++) _cs.Update();
        }

        [Fact]
        public void BodyUnderGravityFallsAndRestsOnStationaryFloor()
        {
            // The floor spans K-grids 6 to 14 across at rows 20 to 22, under the body spawned at
            // cell 5, row 2. 120 frames give it time to fall and settle.
            var floor = Wall(6, 20, 8, 2);
            var body = Dynamic(5, 2);
            body.AffectedByGravity = true;
            var bumps = new List<Directions>();
            floor.Bumped += (b, d, m, speed) => bumps.Add(d);

            Run(120);

            Assert.True(body.IsSupported);
            Assert.Same(floor, body.SupportingBody);
            Assert.Equal(floor.Hitbox.Rect.Top, body.Hitbox.Rect.Bottom);
            Assert.Equal(0, body.VelocityY);
            // Exactly one bump, downward, even though the body rests on the floor for many frames
            // after landing.
            Assert.Equal(new[] { Directions.Down }, bumps);
            Assert.Equal(FeetSupportedStatuses.BothFeet, _cs.GetFeetSupportedStatus(body, out _));
        }

        [Fact]
        public void BodyMovingIntoWallIsClippedOnItsAxisAndBumpsIt()
        {
            var wall = Wall(8, 4, 2, 2);
            var body = Dynamic(2, 2);
            // 600 sub-pixels a frame for 12 frames is enough to reach the wall, after which the
            // velocity is zeroed.
            body.SetVelocityVector(600, 0);
            int y = body.PositionSubPx.Y;
            var bumps = new List<(Body, Directions, MovementTypes, int)>();
            wall.Bumped += (b, d, m, speed) => bumps.Add((b, d, m, speed));

            Run(12);

            Assert.Equal(wall.Hitbox.Rect.Left, body.Hitbox.Rect.Right);
            Assert.Equal(y, body.PositionSubPx.Y);
            Assert.Equal(0, body.VelocityX);
            Assert.False(body.IsSupported);
            // The bump reports the body, its direction of travel, DynamicClip and the speed at
            // impact, and it happens once.
            Assert.Equal(((Body)body, Directions.Right, MovementTypes.DynamicClip, 600), Assert.Single(bumps));
        }

        [Fact]
        public void BouncingBodyFallingOntoFloorReversesAtHalfSpeed()
        {
            Wall(6, 20, 8, 2);
            var body = Dynamic(5, 2);
            body.AffectedByGravity = true;
            body.Bounces = true;
            int? before = null, after = null;
            body.BeforeClip += (b, w, e) => before ??= b.VelocityY;
            body.AfterClip += (b, w, e) => after ??= b.VelocityY;

            Run(60);

            Assert.True(before > 0);
            // The rebound is minus half the downward speed at contact, with integer division, e.g.
            // 301 gives -150. The body is in the air again after 60 frames.
            Assert.Equal(-before / 2, after);
            Assert.False(body.IsSupported);
        }

        [Theory]
        [InlineData(200, -184)]
        [InlineData(50, 0)]
        public void BouncingBodyHittingWallSideways(int speed, int expected)
        {
            var wall = Wall(6, 4, 2, 2);
            var body = Dynamic(2, 2);
            body.Bounces = true;
            // Places the body just short of the wall, so one frame reaches it at either speed.
            body.WarpTo(new PointSubPx(wall.Hitbox.Rect.Left - K - 10, 5 * K));
            body.SetVelocityVector(speed, 0);

            Run(1);

            // At 200 the body comes back at -184, while at 50 it stops dead; either way it ends
            // flush with the wall.
            Assert.Equal(expected, body.VelocityX);
            Assert.Equal(wall.Hitbox.Rect.Left, body.Hitbox.Rect.Right);
        }

        [Fact]
        public void NegativeMinSpeedBoundsTheOppositeDirection()
        {
            var body = Dynamic(2, 2);
            // A negative minimum for Left gives a speed of 300 to the right.
            body.SetMinSpeed(Directions.Left, -300);
            Assert.Equal(300, body.VelocityX);
        }

        [Fact]
        public void PushCascadesIntoMovableBodyAndIsBlockedByStationaryOne()
        {
            // Pusher at K 4 to 6, movable at 6 to 8 and stopper at 9 to 11, with a one K-grid gap
            // after the movable.
            var pusher = Wall(4, 4, 2, 2, KinematicMovingTypes.MovingPinned);
            pusher.ForceCompass.SetAllForces(Forces.LightPush);
            var movable = Wall(6, 4, 2, 2, KinematicMovingTypes.MovingFree);
            var stopper = Wall(9, 4, 2, 2);
            var arrivals = new List<KinematicMovedEventArgs>();
            movable.ReachedTarget += (s, ea) => arrivals.Add(ea);
            var stopperBumps = new List<MovementTypes>();
            stopper.Bumped += (b, d, m, speed) => stopperBumps.Add(m);
            Run(1);

            Assert.True(pusher.TryPush(Directions.Right, 512, 0, MovementTypes.Push));
            Run(4);

            // PositionSubPx is the centre: 4 + 1 = 5 K for the pusher. 512 a frame for 4 frames
            // moves 2048, one K, so the pusher ends at 6 K and the movable at 8 K.
            Assert.Equal(5 * K + K, pusher.PositionSubPx.X);
            Assert.Equal(7 * K + K, movable.PositionSubPx.X);
            var arrival = Assert.Single(arrivals);
            Assert.Equal(Directions.Right, arrival.Direction);
            // Only the pushed body reports arriving, with the push's direction and speed.
            Assert.Equal(512, arrival.Speed);

            // The movable body now touches the stationary one, which blocks the whole chain.
            Assert.False(pusher.TryPush(Directions.Right, 512, 0, MovementTypes.Push));
            Run(4);
            Assert.Equal(7 * K + K, movable.PositionSubPx.X);
            // The blocking rect is the movable's own rect, at K 7 to 9, where it meets the
            // stopper.
            Assert.Equal(new Rectangle(7, 4, 2, 2), movable.KinematicObstructionRect);
            // A push refused up front bumps nothing.
            Assert.Empty(stopperBumps);
        }

        [Fact]
        public void PushRulesForceTestAndAcceleration()
        {
            var pusher = Wall(4, 4, 2, 2, KinematicMovingTypes.MovingPinned);
            pusher.ForceCompass.SetAllForces(Forces.LightPush);
            var heavy = Wall(6, 4, 2, 2, KinematicMovingTypes.MovingFree);
            // Only heavy's left face is strong, and that is the face a rightward push meets.
            heavy.ForceCompass[Directions.Left] = Forces.StrongPush;
            var bumps = new List<Directions>();
            heavy.Bumped += (b, d, m, speed) => bumps.Add(d);
            Run(1);

            // A side at least as strong as the push blocks it, and the blocker is bumped.
            Assert.False(pusher.TryPush(Directions.Right, 512, 0, MovementTypes.Push));
            // A refused push bumps the blocker in the push's direction.
            Assert.Equal(new[] { Directions.Right }, bumps);

            // A test push only asks.
            Assert.True(pusher.TryPush(Directions.Left, 512, 0, MovementTypes.PushTest));
            Run(2);
            // The test push returned true but moved nothing; the pusher is still at its centre of
            // 5 K.
            Assert.Equal(5 * K, pusher.PositionSubPx.X);

            // Acceleration ramps the speed up frame by frame, and the move stops on its target.
            pusher.TryPush(Directions.Left, 1000, 300, MovementTypes.Push);
            var steps = new List<int>();
            for (int i = 0; i < 5; i++)
            {
                int x = pusher.PositionSubPx.X;
                Run(1);
                steps.Add(x - pusher.PositionSubPx.X);
            }
            // Speed grows by 300 each frame (300, 600, 900) toward the 1000 limit, but only 248 of
            // the 2048 to the target remains, so the fourth step is cut short and the fifth is 0.
            Assert.Equal(new[] { 300, 600, 900, 248, 0 }, steps);
        }

        [Fact]
        public void BlastPushesMovableWallsBesideExploderAndBumpsStationaryOnes()
        {
            // Movable to the right, stationary to the left, and another movable four K-grids
            // below, out of the blast's reach.
            var exploder = Wall(10, 4, 2, 2);
            var right = Wall(12, 4, 2, 2, KinematicMovingTypes.MovingFree);
            var left = Wall(8, 4, 2, 2);
            var far = Wall(10, 8, 2, 2, KinematicMovingTypes.MovingFree);
            var leftBumps = new List<(Directions, MovementTypes)>();
            left.Bumped += (b, d, m, speed) => leftBumps.Add((d, m));
            Run(1);

            _cs.Blast(exploder);
            Run(6);

            // The right wall is thrown one K away from the exploder, from 13 K to 14 K; the
            // stationary left wall stays at 9 K and is bumped with Bash instead.
            Assert.Equal(13 * K + K, right.PositionSubPx.X);
            Assert.Equal(9 * K, left.PositionSubPx.X);
            Assert.Equal(11 * K, far.PositionSubPx.X);
            Assert.Equal(9 * K, far.PositionSubPx.Y);
            Assert.Equal(new[] { (Directions.Left, MovementTypes.Bash) }, leftBumps);
        }

        [Fact]
        public void BodyMovingAcrossSectorsIsStillFound()
        {
            var sensor = Wall(16, 4, 2, 2, mode: ClippingModes.IntangibleToAll);
            var wall = Wall(30, 4, 2, 2);
            // At 1000 a frame for 70 frames the body travels about 34 K. It crosses the sensor at
            // K 16 and stops against the wall at K 30.
            var body = Dynamic(1, 2);
            body.SetVelocityVector(1000, 0);
            var met = new List<Body>();
            body.Intersected += (me, other) => met.Add(other);

            Run(70);

            // The intangible sensor is still met while the body crosses into a new sector.
            Assert.Contains(sensor, met);
            Assert.Equal(wall.Hitbox.Rect.Left, body.Hitbox.Rect.Right);
        }

        [Fact]
        public void BodyRemovedJustAfterCrossingSectorsIsGone()
        {
            var sensor = Wall(4, 4, 2, 2, mode: ClippingModes.IntangibleToAll);
            var body = new DynamicBody(false, false);
            // Starts at 7000 sub-pixels, so after two frames at 1000 it is inside the sensor,
            // which spans 8192 to 12288.
            body.WarpTo(new PointSubPx(7000, 5 * K));
            body.SetVelocityVector(1000, 0);
            _cs.AddBody(body);
            var met = new List<Body>();
            sensor.Intersected += (me, other) => met.Add(other);
            Run(2);
            Assert.Contains(body, met);

            _cs.RemoveBody(body);
            met.Clear();
            Run(1);

            // After removal the sensor reports no meeting, even though the body was last seen
            // inside it.
            Assert.Empty(met);
        }

        [Fact]
        public void BodyLeavingRoomReportsPartThenWhole()
        {
            var body = Dynamic(0, 2);
            // Starts at cell 0 and moves left at 1500 a frame, so it crosses the left edge within
            // six frames.
            body.SetVelocityVector(-1500, 0);
            var states = new List<(RoomBoundsState, Directions)>();
            body.LeavingRoom += (b, s, d) => states.Add((s, d));

            Run(6);

            Assert.Equal((RoomBoundsState.PartiallyLeavingRoom, Directions.Left), states[0]);
            // The first report is partial and the last is complete, both to the left; there may be
            // more reports between them.
            Assert.Equal((RoomBoundsState.CompletelyLeftRoom, Directions.Left), states[states.Count - 1]);
        }

        [Fact]
        public void ClipperRulesFollowClippingModes()
        {
            var heavy = new DynamicBody(false, false);
            var massless = new DynamicBody(false, false) { HasZeroMass = true };
            var free = new KinematicBody(KinematicMovingTypes.MovingFree, true, ClippingModes.IntangibleToAll);
            var pinned = new KinematicBody(KinematicMovingTypes.MovingPinned, true, ClippingModes.IntangibleToAll);
            // Columns: heavy dynamic, massless dynamic, free kinematic, pinned kinematic, then
            // ClipsNothing. ClipsWeightedBodiesOnly skips the massless body and the pinned
            // kinematic. ClipsKinematicsOnly clips only the two kinematics.
            var expected = new Dictionary<ClippingModes, bool[]>
            {
                { ClippingModes.IntangibleToAll, new[] { false, false, false, false, true } },
                { ClippingModes.ClipsWeightedBodiesOnly, new[] { true, false, true, false, false } },
                { ClippingModes.ClipsKinematicsOnly, new[] { false, false, true, true, false } },
                { ClippingModes.ClipsAllBodyTypes, new[] { true, true, true, true, false } },
                { ClippingModes.PermanentlyIntangible, new[] { false, false, false, false, true } },
            };
            foreach (var pair in expected)
            {
                var c = new KinematicBody(KinematicMovingTypes.Stationary, true, pair.Key).Clipper;
                Assert.Equal(pair.Value, new[] { c.Clips(heavy), c.Clips(massless), c.Clips(free), c.Clips(pinned), c.ClipsNothing });
            }
            var ghost = new KinematicBody(KinematicMovingTypes.Stationary, true, ClippingModes.PermanentlyIntangible);
            // PermanentlyIntangible also makes a body ignore clipping and intersections
            // altogether.
            Assert.True(ghost.AlwaysIgnoreClipping && ghost.AlwaysIgnoreIntersections);
        }

        [Fact]
        public void SurfaceRulesFrictionStatusChangeAndRiding()
        {
            var platform = Wall(6, 20, 8, 2, KinematicMovingTypes.MovingPinned);
            platform.ForceCompass.SetAllForces(Forces.StrongPush);
            var body = Dynamic(5, 2);
            body.AffectedByGravity = true;
            Run(120);
            Assert.Equal(0.75f, platform.FrictionCoeff);
            // 0.75 is the platform's default coefficient, under which the rider walks at full
            // acceleration.
            Assert.Equal(1f, body.GetWalkAccelerationForFloor());

            // Turning the floor to ice tells the body standing on it, which bumps it from above.
            var bumps = new List<MovementTypes>();
            platform.Bumped += (b, d, m, speed) => bumps.Add(m);
            // The setter acts at once, with no frame run: the rider bumps the platform with
            // StateChange, and its walk acceleration drops to 0.25.
            platform.SurfaceFriction = FrictionLevels.Ice;
            Assert.Equal(new[] { MovementTypes.StateChange }, bumps);
            Assert.Equal(0.94f, platform.FrictionCoeff);
            Assert.Equal(0.25f, body.GetWalkAccelerationForFloor());

            // The body rides a platform moving sideways.
            int x = body.PositionSubPx.X;
            platform.TryPush(Directions.Right, 512, 0, MovementTypes.Mechanical);
            Run(4);
            // Four frames at 512 move the platform one K, and the rider moves the same distance
            // while staying on top.
            Assert.Equal(x + K, body.PositionSubPx.X);
            Assert.Equal(platform.Hitbox.Rect.Top, body.Hitbox.Rect.Bottom);

            // A platform that stops after moving up fast launches its rider.
            platform.TryPush(Directions.Up, 512, 0, MovementTypes.Mechanical);
            Run(4);
            Assert.False(body.IsSupported);
            // Up is negative, so the rider leaves faster than the platform's 512 and is airborne.
            Assert.True(body.VelocityY < -512);
        }

        [Fact]
        public void DestroyedBodyIsRemovedAndNoLongerSupports()
        {
            var floor = Wall(6, 20, 8, 2);
            var body = Dynamic(5, 2);
            body.AffectedByGravity = true;
            Run(120);
            Assert.True(body.IsSupported);

            floor.Destroy();
            // Two frames let the service drop the expired floor and the body's support.
            Run(2);

            Assert.True(floor.IsExpired);
            Assert.False(body.IsSupported);
            // Only the dynamic body is left in the service.
            Assert.Equal("CollisionService [Bodies: 1]", _cs.ToString());
        }
    }
}
