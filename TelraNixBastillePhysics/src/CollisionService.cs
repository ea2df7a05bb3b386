/*
 * Runs the per-frame physics step for a room. Bodies are queued for addition or removal, filed
 * into a grid of screen sectors by position, moved along X and then Y with clipping against
 * kinematic walls resolved after each axis, and then tested for intersections. Neighbour queries
 * look only at the sectors adjacent to a body's sector, found through a body-to-sector table that
 * FrameBegin keeps in step with the body lists. Pushes between kinematics are checked recursively,
 * cascading each push into every wall that does not block it. Init must set the static sub-pixel
 * sizes before a service is constructed, because the constructor derives the room extent from
 * them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Physics.Kinematics;
using TelraNix.Bastille.Physics.Dynamics;

namespace TelraNix.Bastille.Physics
{
    public class CollisionService
    {
        /// <summary>
        /// Flat list of every sector the constructor built, so ClearBodies can empty them all
        /// without walking the grid.
        /// </summary>
        private readonly List<ScreenSector> _screenSectorList;
        /// <summary>
        /// Sector grid indexed [row][column]; GetSectorForPosition clamps any position onto it.
        /// </summary>
        private readonly ScreenSector[][] _screenSectorTable;
        /// <summary>
        /// Room extent in sub-pixels: the room size in palms times Body.PalmSizeSubPx on each axis.
        /// </summary>
        private readonly PointSubPx MaxSubPx;
        /// <summary>
        /// Sector each body was filed in at its last placement. Lookups through the indexer throw
        /// KeyNotFoundException for a body that FrameBegin has not yet added, unless the caller
        /// guards with ContainsKey or TryGetValue first.
        /// </summary>
        private Dictionary<Body, ScreenSector> _bodyTable = new Dictionary<Body, ScreenSector>();
        /// <summary>
        /// Bodies not marked AlwaysIgnoreIntersections; only these take part in intersection checks
        /// and in GetIntersectingBodies.
        /// </summary>
        private List<Body> _collidableBodies = new List<Body>();
        /// <summary>
        /// Only these bodies are clipped against walls by ResolveAllClipping.
        /// </summary>
        private List<DynamicBody> _dynamicBodies = new List<DynamicBody>();
        private List<Body> _allBodies = new List<Body>();
        /// <summary>
        /// Removal and addition requests from RemoveBody and AddBody wait here until the next
        /// FrameBegin, so the body lists never change while a frame is iterating them.
        /// </summary>
        private List<Body> _bodiesToRemove = new List<Body>();
        private List<Body> _bodiesToAdd = new List<Body>();

        #region ResolveDynamicBodyClipping
        /// <summary>
        /// Moves a dynamic body by its velocity up to iterations times, X then Y on each pass, and
        /// returns as soon as it clips against a wall or expires. Each pass scans the neighbours of
        /// the sector holding the body's position at the start of that pass. If no wall is met, the
        /// body is left at its last moved position.
        /// </summary>
        public void IterateToSeekWall(DynamicBody body, int iterations)
        {
            for (int i = iterations; i > 0; i--)
            {
                if (body.IsExpired) return;
                ScreenSector screenSector = GetSectorForPosition(body.PositionSubPx);
                if (body.VelocityX != 0)
                {
                    body.MoveWithVelocity(MovementAxis.X);
                    foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
                    {
                        foreach (Body b in adjSector.AllBodies)
                        {
                            KinematicBody nearbyWall = b as KinematicBody;
                            // A wall qualifies only if it clips dynamics and, for a massless body,
                            // also clips massless dynamics.
                            if (nearbyWall != null && nearbyWall.Clipper.ClipsDynamics &&
                                        (!body.HasZeroMass || nearbyWall.Clipper.ClipsMasslessDynamics))
                            {
                                if (Body.CollidesWithDynamic(body, b))
                                {
                                    if (b is KinematicBody)
                                    {
                                        // ResolveClipping returns true once the body has been
                                        // clipped to an edge, and that ends the whole search,
                                        // including any remaining passes.
                                        if (ResolveClipping(body, nearbyWall, MovementAxis.X)) return;
                                    }
                                }
                            }
                        }
                    }
                }
                if (body.VelocityY != 0)
                {
                    body.MoveWithVelocity(MovementAxis.Y);
                    foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
                    {
                        foreach (Body b in adjSector.AllBodies)
                        {
                            KinematicBody nearbyWall = b as KinematicBody;
                            if (nearbyWall != null && nearbyWall.Clipper.ClipsDynamics)
                            {
                                if (Body.CollidesWithDynamic(body, b))
                                {
                                    if (b is KinematicBody)
                                    {
                                        if (ResolveClipping(body, nearbyWall, MovementAxis.Y)) return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves every body by its velocity, X first and then Y, and repeats clipping on both axes
        /// until a full round clips nothing or eight rounds have run, then returns the number of
        /// rounds. Only the first round moves bodies; later rounds only re-clip. For example, if
        /// the first round clips one body and the second clips none, the result is 2.
        /// </summary>
        private int IterativeClippingResolution()
        {
            int iterations = 0;

            bool doItAgain = false;
            foreach (Body b in _allBodies)
            {
                // Start positions are stored before the first move, the same order Update uses.
                b.StorePositionsAtStartOfFrame();
                b.MoveWithVelocity(MovementAxis.X);
            }
            doItAgain = (ResolveAllClipping(MovementAxis.X) > 0);

            foreach (Body b in _allBodies)
            {
                b.MoveWithVelocity(MovementAxis.Y);
                // The room-bounds check runs only after the Y move, so both axes have moved before
                // it.
                b.CheckWithinRoomBounds(MaxSubPx);
            }
            doItAgain |= (ResolveAllClipping(MovementAxis.Y) > 0);

            iterations++;
            // The cap of eight rounds bounds the work even when clipping keeps changing positions
            // from round to round.
            while (doItAgain && iterations < 8)
            {
                doItAgain = false;
                if (ResolveAllClipping(MovementAxis.X) > 0)
                {
                    doItAgain = true;
                }
                if (ResolveAllClipping(MovementAxis.Y) > 0)
                {
                    doItAgain = true;
                }
                iterations++;
            }
            return iterations;
        }

        /// <summary>
        /// Returns how many non-expired dynamic bodies had a clip applied on this axis; each body
        /// gets at most one clip per call.
        /// </summary>
        private int ResolveAllClipping(MovementAxis axis)
        {
            int count = 0;

            foreach (DynamicBody db in _dynamicBodies)
            {
                if (!db.IsExpired)
                {
                    if (CheckBodyForClipping(db, axis)) count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Picks the clipping edge from the body's movement relative to the wall since the last
        /// frame. Along Y, moving down relative to the wall gives Down, moving up gives Up, and no
        /// relative Y movement gives None. Along X, clipEdge stays None and the result is false.
        /// </summary>
        private bool CollidesWith(DynamicBody dynamicBody, KinematicBody nearbyWall, MovementAxis axis,
                                  out Directions clipEdge)
        {
            clipEdge = Directions.None;
            if (dynamicBody.HasZeroMass && !nearbyWall.Clipper.ClipsMasslessDynamics) return false;
            if (!nearbyWall.Clipper.ClipsDynamics) return false;

            Rectangle myRect = dynamicBody.Hitbox.Rect;
            Rectangle wallRect = nearbyWall.Hitbox.Rect;
            // Subtracting the wall's movement makes a wall travelling with the body count as no
            // movement. For example, a body that moved (0,3) against a wall that moved (0,1) gives
            // a relative Y of 2, so the edge is Down.
            Vector2 relativeMovement = dynamicBody.MovementSinceLastFrame - nearbyWall.MovementSinceLastFrame;

            if (axis == MovementAxis.Y)
            {
                if (relativeMovement.Y > 0)
                {
                    clipEdge = Directions.Down;
                }
                else if (relativeMovement.Y < 0)
                {
                    clipEdge = Directions.Up;
                }
            }

            return clipEdge != Directions.None;
        }

        /// <summary>
        /// Gathers every qualifying wall in the adjacent sectors whose hitbox the body's hitbox
        /// touches on the given axis, merges them through ClipOperation.Select into at most one
        /// operation, and executes it. Returns false for a null body or one with clipping disabled.
        /// The body's sector comes from _bodyTable, so the body must already have been added by
        /// FrameBegin.
        /// </summary>
        private bool CheckBodyForClipping(DynamicBody dynamicBody, MovementAxis axis)
        {
            if (dynamicBody == null || !dynamicBody.IsClippingEnabled) return false;

            // Stays null until some wall produces an edge; Select combines the running choice with
            // each new candidate.
            ClipOperation? op = null;

            // Given the sector information, check for clipping.  Amongst all the barriers/walls that clip the dynamicBody, resolve a single clip operation.
            // Clip operations that clip in one direction override others.  Amongst operations that clip in the same direction, the most drastic is selected.
            ScreenSector screenSector = _bodyTable[dynamicBody];
            foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
            {
                foreach (KinematicBody nearbyWall in adjSector.ClippingKinematics)
                {
                    if (nearbyWall.Clipper.ClipsDynamics && (!dynamicBody.HasZeroMass || nearbyWall.Clipper.ClipsMasslessDynamics))
                    {
                        Directions clipEdge = dynamicBody.Hitbox.GetCollidingEdge(nearbyWall.Hitbox, axis);
                        if (clipEdge != Directions.None)
                        {
                            op = ClipOperation.Select(op, new ClipOperation(dynamicBody, nearbyWall, clipEdge));
                        }
                    }
                }
            }

            if (op.HasValue)
            {
                // The clip runs only after every wall has been considered, so within one call a
                // single clip is applied.
                op.Value.Execute();
            }

            return op.HasValue;
        }

        /// <summary>
        /// Clips a dynamic body against one wall on one axis. The edge comes from two sources: the
        /// body's sensed orientation to the wall and the edge implied by relative movement. When
        /// the two agree, or when the sensor reports None, the movement edge is used; otherwise the
        /// sensor edge is used. Returns true only if a non-None edge was applied.
        /// </summary>
        private static bool ResolveClipping(DynamicBody dynamicBody, KinematicBody kinematicBody, MovementAxis axis)
        {

            if (!kinematicBody.Clipper.ClipsDynamics) return false;
            if (dynamicBody.HasZeroMass && !kinematicBody.Clipper.ClipsMasslessDynamics) return false;

            int orientationLimit;
            Directions sensorBasedClipEdge = dynamicBody.GetOrientationWith(kinematicBody, out orientationLimit, axis);
            Directions movementBasedClipEdge = Body.GetClippingEdgeByRelativeMovement(dynamicBody, kinematicBody, axis);

            Directions clipEdge = Directions.None;
            if (movementBasedClipEdge == sensorBasedClipEdge)
                clipEdge = movementBasedClipEdge;
            else if (sensorBasedClipEdge != Directions.None)
                clipEdge = sensorBasedClipEdge;
            else
                clipEdge = movementBasedClipEdge;

            if (clipEdge != Directions.None)
            {
                dynamicBody.ClipToEdge(kinematicBody, clipEdge);
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Finds the wall that stops a push, or returns null if the push can go ahead. It checks
        /// each wall in the adjacent sectors that can block the pushed body and collides with it.
        /// Non-blocking walls receive the push in turn through a cascaded push, and if that cascade
        /// is stopped, the wall itself is returned as the blocker. The first blocker found ends the
        /// search.
        /// </summary>
        internal KinematicBody GetBlockingKinematic(PushOperation push, bool moveForward)
        {
            // A body that clips nothing is never blocked.
            if (push.Body.Clipper.ClipsNothing)
            {
                return null;
            }

            ScreenSector screenSector;
            // A body not yet filed in a sector falls back to the sector for its current position.
            if (_bodyTable.ContainsKey(push.Body)) { screenSector = _bodyTable[push.Body]; }
            else { screenSector = GetSectorForPosition(push.Body.PositionSubPx); }
            foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
            {
                List<KinematicBody> clippingKinematics = adjSector.ClippingKinematics;
                foreach (KinematicBody testThisKinematic in clippingKinematics)
                {
                    if (KinematicBody.ReferenceEquals(testThisKinematic,push.Body)) continue;
                    if (!CanBlock(push.Body, testThisKinematic))
                    {
                        continue;
                    }
                    // The collision result tells apart no contact, CausesAcceleration and other
                    // contact. The kind of contact decides both what is returned for a blocking
                    // wall and how a cascade starts.
                    AreaCollisions collisionResults = testThisKinematic.CollidesWithMeKinematic(push.Body, push.Direction, push.Speed, moveForward);
                    if (collisionResults == AreaCollisions.None)
                    {
                        continue;
                    }

                    bool blocking = false;
                    // The checks run in order. A stationary wall blocks even if it rests on the
                    // pusher. The support exemption for upward pushes stronger than LightPush is
                    // tried before comparing the wall's opposing force with the push force, and an
                    // equal force already blocks.
                    if (testThisKinematic.Stationary)
                    {
                        blocking = true;
                    }
                    else if (push.Direction == Directions.Up &&
                            testThisKinematic.IsSupportedBy(push.Body) &&
                            push.Force > Forces.LightPush)
                    {
                        blocking = false; // We are supported, so we don't get blocked.
                    }
                    else if (testThisKinematic.ForceCompass[push.Direction.Opposite()] >= push.Force)
                    {
                        // The testThisKinematic can push back.  We are blocked.
                        blocking = true;
                    }

                    if (blocking)
                    {
                        // A blocking wall whose contact is CausesAcceleration does not stop the
                        // push. Null is returned at once, without testing any other wall.
                        if (collisionResults == AreaCollisions.CausesAcceleration)
                        {
                            return null;
                        }
                        else
                        {
                            return testThisKinematic;
                        }
                    }
                    else
                    {
                        // The push continues into this wall; a CausesAcceleration contact starts
                        // that cascade with moveForward false.
                        PushOperation newPush = push.Cascade(testThisKinematic);
                        bool newMoveForward = true;
                        if (collisionResults == AreaCollisions.CausesAcceleration)
                        {
                            newMoveForward = false;
                        }
                        // Recursion follows a chain of walls, and each level reports the first
                        // wall whose own cascade was stopped.
                        KinematicBody deniedBy = GetBlockingKinematic(newPush, newMoveForward);
                        if (deniedBy != null)
                        {
                            return testThisKinematic;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Lists the clipping kinematics in adjacent sectors that can block checkBody and overlap
        /// it where it stands, tested with direction None, speed 0 and no forward move. checkBody
        /// must already be in _bodyTable.
        /// </summary>
        internal List<KinematicBody> GetIntersectingKinematics(KinematicBody checkBody)
        {
            List<KinematicBody> collisionList = new List<KinematicBody>();
            ScreenSector screenSector = _bodyTable[checkBody];
            foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
            {
                List<KinematicBody> clippingKinematics = adjSector.ClippingKinematics;
                foreach (KinematicBody testThisKinematic in clippingKinematics)
                {
                    if (KinematicBody.ReferenceEquals(testThisKinematic,checkBody)) continue;
                    if (!CanBlock(checkBody, testThisKinematic))
                    {
                        continue;
                    }
                    AreaCollisions collisionResults = testThisKinematic.CollidesWithMeKinematic(checkBody, Directions.None, 0, false);
                    if (collisionResults == AreaCollisions.None)
                    {
                        continue;
                    }
                    collisionList.Add(testThisKinematic);
                }
            }
            return collisionList;
        }

        /// <summary>
        /// Lists collidable bodies in adjacent sectors whose hitbox rectangles overlap checkBody's.
        /// It uses plain XNA rectangle intersection with no clipping rules, so edges that only
        /// touch do not count. A body not yet filed in a sector uses the sector for its position.
        /// </summary>
        internal List<Body> GetIntersectingBodies(Body checkBody)
        {
            List<Body> collisionList = new List<Body>();
            ScreenSector screenSector;
            if (_bodyTable.ContainsKey(checkBody)) { screenSector = _bodyTable[checkBody]; }
            else { screenSector = GetSectorForPosition(checkBody.PositionSubPx); }
            foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
            {
                List<Body> bodies = adjSector.CollidableBodies;
                foreach (Body testThisBody in bodies)
                {
                    if (Body.ReferenceEquals(testThisBody,checkBody)) continue;
                    if (testThisBody.Hitbox.Rect.Intersects(checkBody.Hitbox.Rect))
                    {
                        collisionList.Add(testThisBody);
                    }
                }
            }
            return collisionList;
        }

        /// <summary>
        /// Works like GetIntersectingKinematics, but tests contact as a forward move of speed 1 in
        /// adjacentDirection, so walls reached by such a step on that side are included.
        /// </summary>
        public IList<KinematicBody> GetIntersectingKinematic(KinematicBody checkBody, Directions adjacentDirection)
        {
            List<KinematicBody> collisionList = new List<KinematicBody>();
            ScreenSector screenSector = _bodyTable[checkBody];
            foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
            {
                List<KinematicBody> clippingKinematics = adjSector.ClippingKinematics;
                foreach (KinematicBody testThisKinematic in clippingKinematics)
                {
                    if (KinematicBody.ReferenceEquals(testThisKinematic, checkBody)) continue;
                    if (!CanBlock(checkBody, testThisKinematic))
                    {
                        continue;
                    }
                    AreaCollisions collisionResults = testThisKinematic.CollidesWithMeKinematic(checkBody, adjacentDirection, 1, true);
                    if (collisionResults == AreaCollisions.None)
                    {
                        continue;
                    }
                    collisionList.Add(testThisKinematic);
                }
            }
            return collisionList;
        }

        #region Fancy Minor Functions
        /// <summary>
        /// A wall can block only if it has not expired and clips the moving body's kind. Bodies
        /// whose type is MovingFree need ClipsWeightedKinematics, and every other moving type needs
        /// ClipsNonWeightedKinematics.
        /// </summary>
        internal static bool CanBlock(KinematicBody movingBody, KinematicBody potentialWall)
        {
            if (potentialWall.IsExpired) return false;
            if (movingBody.MovingType == KinematicMovingTypes.MovingFree)
            {
                if (!potentialWall.Clipper.ClipsWeightedKinematics) return false;
            }
            else
            {
                if (!potentialWall.Clipper.ClipsNonWeightedKinematics) return false;
            }
            return true;
        }
        #endregion

        /// <summary>
        /// A throwaway pinned kinematic that Blast places beside walls to push them. It has
        /// StrongPush in every direction, area dimensions of 1 by 1, and cannot support other
        /// bodies.
        /// </summary>
        private class Shockwave : KinematicBody
        {
            public Shockwave()
                : base(KinematicMovingTypes.MovingPinned, true, ClippingModes.ClipsKinematicsOnly)
            {
                ForceCompass.SetAllForces(Forces.StrongPush);
                Name = "Shockwave";
                CannotSupport = true;
                SetAreaDimensions(1, 1);
            }
        }

        /// <summary>
        /// For each direction from Up through Right, finds the walls a speed-1 step from the
        /// exploder would reach. It warps one shockwave just outside the face of each wall that
        /// points back toward the exploder, one unit further out, and tries a Bash push of that
        /// wall away from the exploder. The loop relies on Up through Right being consecutive
        /// Directions values. The same shockwave serves every wall and is destroyed at the end.
        /// </summary>
        public void Blast(KinematicBody exploder)
        {
            Shockwave sw = new Shockwave();
            // The shockwave is never queued with AddBody; it is only linked to this service
            // through CollisionProvider.
            sw.CollisionProvider = this;
            for (Directions d = Directions.Up; d <= Directions.Right; d++)
            {
                
                IList<KinematicBody> wallsInThisDirection = GetIntersectingKinematic(exploder, d);
                foreach (KinematicBody w in wallsInThisDirection)
                {
                    // The wall's face toward the exploder, shifted one unit further toward it,
                    // gives the shockwave's start position.
                    Rectangle edge = w.KinematicObstructionRect.GetEdge(d.Opposite());
                    edge = edge.Offset(d.Opposite(),1);
                    sw.WarpTo(new KLocation(edge.X, edge.Y));
                    sw.TryPush(d, Constants.ShockwaveVelocity, 0, MovementTypes.Bash);
                }
            }
            sw.Destroy();
        }

        /// <summary>
        /// Sets the static sub-pixel scales used by every body, with the grid size fixed at eight
        /// palms. For example, a palm of 16 sub-pixels gives a grid size of 128. This must run
        /// before any CollisionService is constructed.
        /// </summary>
        public static void Init(int palmSizeSubPx, int pxSizeSubPx)
        {
            Body.PalmSizeSubPx = palmSizeSubPx;
            Body.KGridSizeSubPx = palmSizeSubPx * 8;
            Body.PixelSizeSubPx = pxSizeSubPx;
        }

        /// <summary>
        /// The sector grid gets MaxSubPx divided by the sector size in columns and rows. Integer
        /// division means a remainder narrower than a sector adds no sector, and positions in that
        /// remainder are clamped into the last column or row.
        /// </summary>
        public CollisionService(Palms roomSize)
        {
            MaxSubPx = new PointSubPx(roomSize.X * Body.PalmSizeSubPx, roomSize.Y * Body.PalmSizeSubPx);
            _screenSectorList = new List<ScreenSector>();
            _screenSectorTable = ScreenSector.BuildScreenSectors(MaxSubPx.X / ScreenSector.CollisionSectorSizeSubPx,
                                                                 MaxSubPx.Y / ScreenSector.CollisionSectorSizeSubPx, _screenSectorList);
        }

        /// <summary>
        /// Takes effect at the start of the next Update.
        /// </summary>
        public void AddBody(Body bodyToAdd)
        {
            _bodiesToAdd.Add(bodyToAdd);
        }

        /// <summary>
        /// Takes effect at the start of the next Update, after that frame's additions.
        /// </summary>
        public void RemoveBody(Body bodyToRemove)
        {
            _bodiesToRemove.Add(bodyToRemove);
        }

        /// <summary>
        /// Empties every body list and sector at once but keeps queued additions and removals,
        /// which still apply on the next Update.
        /// </summary>
        public void ClearBodies()
        {
            _dynamicBodies.Clear();
            _collidableBodies.Clear();
            _bodyTable.Clear();
            _allBodies.Clear();
            foreach(ScreenSector sector in _screenSectorList)
            {
                sector.ClearBodies();
            }
        }

        /// <summary>
        /// Maps a sub-pixel position to its sector by integer division, then clamps row and column
        /// into the grid, so positions outside the room map to the nearest edge sector. With a
        /// sector size of 256, X = 600 gives column 2. Division truncates toward zero, so X = -10
        /// already gives 0, while X = -300 gives -1 and is clamped to 0.
        /// </summary>
        private ScreenSector GetSectorForPosition(PointSubPx screenPos)
        {
            int screenColumn = screenPos.X / ScreenSector.CollisionSectorSizeSubPx;
            if (screenColumn < 0) screenColumn = 0;
            else if (screenColumn >= _screenSectorTable[0].Length) screenColumn = _screenSectorTable[0].Length - 1;

            int screenRow = screenPos.Y / ScreenSector.CollisionSectorSizeSubPx;
            if (screenRow < 0) screenRow = 0;
            if (screenRow >= _screenSectorTable.Length) screenRow = _screenSectorTable.Length - 1;
            return _screenSectorTable[screenRow][screenColumn];
        }

        /// <summary>
        /// Files the body into the sector for its position and records that sector; callers must
        /// take it out of any earlier sector first.
        /// </summary>
        private void SetProperSectorFor(Body body)
        {
            ScreenSector sector = GetSectorForPosition(body.PositionSubPx);
            sector.AddBody(body);
            _bodyTable[body] = sector;
        }

        /// <summary>
        /// Returns the kinematic that fully supports the body, chosen among all such candidates in
        /// adjacent sectors through ResolveFloorPriority, or null if there is none. Kinematics
        /// marked CannotSupport are skipped.
        /// </summary>
        public KinematicBody FindSupportingFloor(Body body)
        {
            KinematicBody floor = null;
            ScreenSector screenSector = _bodyTable[body];
            foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
            {
                foreach (Body potentialFloor in adjSector.CollidableBodies)
                {
                    if (potentialFloor is KinematicBody)
                    {
                        KinematicBody kine = potentialFloor as KinematicBody;
                        if (!kine.CannotSupport)
                        {
                            if (body.GetSupportedStatus(kine) == BodySupportStates.FullySupported)
                            {
                                floor = ResolveFloorPriority(kine, floor);
                            }
                        }
                    }
                }
            }
            return floor;
        }

        /// <summary>
        /// Ice beats any other surface, and a wins when both are ice. Otherwise the one further
        /// right by X wins, and a wins ties. For example, a at X 100 and b at X 200, neither on
        /// ice, gives b.
        /// </summary>
        private static KinematicBody ResolveFloorPriority(KinematicBody a, KinematicBody b)
        {
            if (a == null) return b;
            if (b == null) return a;

            if (a.SurfaceFriction == FrictionLevels.Ice) return a;
            if (b.SurfaceFriction == FrictionLevels.Ice) return b;

            if (a.PositionSubPx.X < b.PositionSubPx.X) return b;
            return a;
        }

        /// <summary>
        /// Projects the body's hitbox and each wall that supports it at least partly onto the axis
        /// across the feet direction. A foot counts as covered when its end of the span lies inside
        /// some wall's span, edges included, and each foot may be covered by a different wall. Both
        /// covered gives BothFeet and neither gives NeitherFoot. With one foot covered, that foot
        /// is returned and corner is set to the corner listed for the feet direction. Expired
        /// bodies return NeitherFoot at once.
        /// </summary>
        public FeetSupportedStatuses GetFeetSupportedStatus(DynamicBody creatureBody, out Corners corner)
        {
            corner = Corners.None;
            if (creatureBody.IsExpired) return FeetSupportedStatuses.NeitherFoot;
            Directions edge = creatureBody.FeetDirection;
            Rectangle myBox = creatureBody.Hitbox.Rect;
            int leftFoot, rightFoot;
            int leftWall, rightWall;
            bool leftCovered = false, rightCovered = false;
            ScreenSector screenSector = _bodyTable[creatureBody];
            foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
            {
                foreach (Body floor in adjSector.AllBodies)
                {
                    if (!Body.ReferenceEquals(floor,creatureBody))
                    {
                        KinematicBody wall = floor as KinematicBody;
                        if (wall != null && creatureBody.GetSupportedStatus(wall) != BodySupportStates.Unsupported)
                        {
                            Rectangle wallBox = wall.Hitbox.Rect;

                            // Feet facing Up or Down are measured along X, and feet facing Left or
                            // Right along Y. Any other feet direction throws
                            // NotImplementedException once a supporting wall is found.
                            switch (edge)
                            {
                                case Directions.Up:
                                case Directions.Down:
                                    leftFoot = myBox.Left;
                                    rightFoot = myBox.Right;
                                    leftWall = wallBox.Left;
                                    rightWall = wallBox.Right;
                                    break;
                                case Directions.Left:
                                case Directions.Right:
                                    leftFoot = myBox.Top;
                                    rightFoot = myBox.Bottom;
                                    leftWall = wallBox.Top;
                                    rightWall = wallBox.Bottom;
                                    break;
                                default:
                                    throw new NotImplementedException();
                            }

                            // Example: feet spanning 10 to 30 on a wall spanning 0 to 20 cover
                            // only the left foot; a second wall spanning 20 to 40 then covers the
                            // right foot.
                            if ((leftFoot >= leftWall) && (leftFoot <= rightWall)) leftCovered = true;
                            if ((rightFoot <= rightWall) && (rightFoot >= leftWall)) rightCovered = true;
                        }
                    }
                }
            }

            if (leftCovered)
            {
                if (rightCovered) return FeetSupportedStatuses.BothFeet;
            }
            if (!leftCovered && !rightCovered)
            {
                corner = Corners.None;
                return FeetSupportedStatuses.NeitherFoot;
            }

            if (leftCovered)
            {
                switch (edge)
                {
                    case Directions.Down:
                        corner = Corners.TopRight; break;
                    case Directions.Left:
                        corner = Corners.BottomRight; break;
                    case Directions.Up:
                        corner = Corners.BottomRight; break;
                    case Directions.Right:
                        corner = Corners.BottomLeft; break;
                }
                return FeetSupportedStatuses.LeftFootOnly;
            }
            else
            {
                switch (edge)
                {
                    case Directions.Down:
                        corner = Corners.TopLeft; break;
                    case Directions.Left:
                        corner = Corners.TopRight; break;
                    case Directions.Up:
                        corner = Corners.BottomLeft; break;
                    case Directions.Right:
                        corner = Corners.TopLeft; break;
                }
                return FeetSupportedStatuses.RightFootOnly;
            }
        }

        /// <summary>
        /// Calls OnIntersection on a body for every other collidable body in adjacent sectors whose
        /// rectangle overlaps it, skipping pairs where both bodies are stationary. The outer loop
        /// visits both members of a pair, so an overlap can be reported from each side.
        /// SuspendIntersectionDetection filters the receiving body and IgnoreIntersections filters
        /// the other body.
        /// </summary>
        private void CheckAllBodiesForIntersections()
        {
            foreach (Body body in _collidableBodies)
            {
                if (!body.SuspendIntersectionDetection && !body.IsExpired)
                {            
                    ScreenSector screenSector = _bodyTable[body];
                    foreach (ScreenSector adjSector in screenSector.AdjacentSectors)
                    {
                        foreach (Body other in adjSector.CollidableBodies)
                        {
                            if (!Body.ReferenceEquals(body,other) &&
                                (!body.Stationary || !other.Stationary) &&
                                !other.IsExpired &&
                                !other.IgnoreIntersections &&
                                body.Hitbox.Rect.Intersects(other.Hitbox.Rect))
                            {
                                body.OnIntersection(other);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies queued additions, removes expired and queued bodies, then refiles moving bodies
        /// whose position now falls in a different sector. Additions run first, so a body both
        /// added and removed before the same frame is added and then taken out again.
        /// </summary>
        private void FrameBegin()
        {
            // The push watchdog count restarts every frame.
            PushOperation.WatchdogCounter = 0;

            #region Operations at the start of a frame.
            // Add new bodies
            foreach (Body add in _bodiesToAdd)
            {
                // didn't mean to add a non-moving non-clipping wall.
                if (add.AlwaysIgnoreClipping && add.AlwaysIgnoreIntersections && add.Stationary) continue;
                // The second loop below checks this provider, so OnAfterAddedToPhysics is called
                // only for bodies not skipped here, and only after every new body has been filed
                // in a sector.
                add.CollisionProvider = this;
                if (add is DynamicBody)
                {
                    _dynamicBodies.Add(add as DynamicBody);
                }
                if (!add.AlwaysIgnoreIntersections)
                {
                    _collidableBodies.Add(add);
                }
                _allBodies.Add(add);
                SetProperSectorFor(add);
            }

            foreach (Body add in _bodiesToAdd)
            {
                if (add.CollisionProvider == this)
                    add.OnAfterAddedToPhysics();
            }
            _bodiesToAdd.Clear();

            // Create a removal list from expired bodies
            foreach (Body body in _allBodies)
            {
                // Expired bodies are collected into the removal list rather than removed here,
                // because removing from _allBodies while iterating it would throw.
                if (body.IsExpired)
                {
                    _bodiesToRemove.Add(body);
                }
            }

            // Remove any queued removals.
            foreach (Body remove in _bodiesToRemove)
            {
                if (!remove.AlwaysIgnoreIntersections)
                {
                    _collidableBodies.Remove(remove);
                }

                if (remove is DynamicBody)
                {
                    _dynamicBodies.Remove(remove as DynamicBody);
                }
                // The body is still in the sector it was put in last frame, wherever it moved since.
                ScreenSector sector;
                // A body that was never filed falls back to the sector for its position.
                if (!_bodyTable.TryGetValue(remove, out sector)) sector = GetSectorForPosition(remove.PositionSubPx);
                _bodyTable.Remove(remove);
                _allBodies.Remove(remove);
                sector.RemoveBody(remove);
            }
            _bodiesToRemove.Clear();

            // rearrange any bodies that need to be in a different room-sector
            // for the benefit of collision detection.
            foreach (Body body in _allBodies)
            {
                // Stationary bodies are never refiled, so they stay in the sector chosen when they
                // were added.
                if (!body.Stationary)
                {
                    ScreenSector calc = GetSectorForPosition(body.PositionSubPx);
                    if (!calc.ContainsBody(body))
                    {
                        // The body must leave its old sector before SetProperSectorFor overwrites
                        // its table entry.
                        _bodyTable[body].RemoveBody(body);
                        SetProperSectorFor(body);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Runs one physics step in stages: apply queued changes, end the previous frame for each
        /// body, then store start positions, check room bounds and apply gravity. After that come
        /// buffered kinematic moves, movement along X with clipping, then along Y with clipping.
        /// Last, intersections are reported and kinematics check their targets. Each stage finishes
        /// for all bodies before the next begins, and each axis gets a single clipping pass.
        /// </summary>
        public void Update()
        {
            FrameBegin();

            foreach (Body b in _allBodies)
            {
                b.FrameEnd();
            }

            foreach (Body b in _allBodies)
            {
                b.StorePositionsAtStartOfFrame();
                b.CheckWithinRoomBounds(MaxSubPx);
                b.UpdateGravity();
            }

            foreach (Body b in _allBodies)
            {
                if (b is KinematicBody)
                {
                    (b as KinematicBody).ExecuteBufferedMoves();
                }
            }

            foreach (Body b in _allBodies)
            {
                b.MoveWithVelocity(MovementAxis.X);
            }
            // X clipping finishes before any Y movement, so Y clipping sees positions already
            // corrected on X.
            ResolveAllClipping(MovementAxis.X);

            foreach (Body b in _allBodies)
            {
                b.MoveWithVelocity(MovementAxis.Y);
            }
            ResolveAllClipping(MovementAxis.Y);

            CheckAllBodiesForIntersections();

            foreach (Body b in _allBodies)
            {
                if (b is KinematicBody)
                {
                    (b as KinematicBody).CheckForReachedTargets();
                }
            }
        }

        public override string ToString()
        {
            return "CollisionService [Bodies: " + _allBodies.Count + "]";
        }
    }
}
