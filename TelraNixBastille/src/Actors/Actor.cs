using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TelraNix.Bastille.Actors.Beneath;
using TelraNix.Bastille.Actors.Gadgets;
using TelraNix.Bastille.Actors.Kinematics;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;

namespace TelraNix.Bastille.Actors
{
    /// <summary>
    /// Anything that lives in a room: a body in the room's physics, a sprite, a life timer and a
    /// material. Each frame the room calls SetIntention, runs the physics, then ValidateIntention
    /// and UpdateGraphics.
    /// </summary>
    public abstract class Actor
    {
        static Actor()
        {
            // A palm is 256 sub-pixels and a pixel 64, so a 64 px room cell is 16 palms.
            CollisionService.Init(256, 64);
        }

        private PointSubPx _spawnOffset;

        protected Actor()
        {
            Sprite = new Sprite(SpriteLayers.NONE, null);
            Material = Material.Plasma;
            LifeTimer = new Timer(0);
        }

        public Body Body { get; private set; }
        public Sprite Sprite { get; private set; }
        public Room MyRoom { get; internal set; }
        public ThingOrMechanismDef SourceDef { get; set; }
        public Material Material { get; set; }
        public TileSets MyTileSet { get; protected set; }
        public Timer LifeTimer { get; private set; }

        /// <summary>
        /// Set by BeginDestroy; the room removes the actor at the end of that frame.
        /// </summary>
        public bool IsBeingDestroyed { get; private set; }

        /// <summary>
        /// When set, the sprite is drawn here instead of at the body.
        /// </summary>
        public PointPx? ForceDrawPosition { get; set; }

        public Palms WorldPosition { get { return Body.Hitbox.WorldPosition; } }
        public PointPx ScreenPositionPx { get { return Body.Hitbox.ScreenPositionPx; } }

        public virtual Color DebrisColor { get { return Color.White; } }
        public virtual Anim DebrisTop { get { return DefaultDebris; } }
        public virtual Anim DebrisBottom { get { return DefaultDebris; } }
        private static Anim _defaultDebris;
        private static Anim DefaultDebris
        {
            get
            {
                if (_defaultDebris == null)
                    _defaultDebris = AnimFactory.CreateSingle(TileSets.Gadgets, 6, 7);
                return _defaultDebris;
            }
        }

        /// <summary>
        /// The body reports to its actor through its Tag and its events.
        /// </summary>
        protected void SetBody(Body body)
        {
            Body = body;
            body.Tag = this;
            body.Intersected += (me, other) =>
            {
                Actor otherActor = other.Tag as Actor;
                if (otherActor != null)
                    OnIntersection(otherActor);
            };
            body.LeavingRoom += Body_LeavingRoom;
        }

        #region Frame

        public virtual void SetIntention()
        {
        }

        public virtual void ValidateIntention()
        {
        }

        public virtual void UpdateGraphics()
        {
            Sprite.Update();
        }

        public virtual void Draw(RenderGroup renderGroup)
        {
            Sprite.Draw(renderGroup, ForceDrawPosition ?? ScreenPositionPx);
        }

        public virtual void MimicSprite(Sprite s)
        {
            s.Animation = Sprite.Animation;
        }

        internal virtual void OnAfterAddToRoom()
        {
        }

        internal virtual void UpdateEditorOverlay()
        {
        }

        protected virtual void OnIntersection(Actor collidedActor)
        {
        }

        /// <summary>
        /// An actor that has wholly left the room is destroyed.
        /// </summary>
        protected virtual void Body_LeavingRoom(Body leavingBody, RoomBoundsState myState, Directions leaveDirection)
        {
            if (myState == RoomBoundsState.CompletelyLeftRoom)
                BeginDestroy();
        }

        #endregion

        #region Position

        /// <summary>
        /// Places the body in the middle of the cell, moved by the spawn offset.
        /// </summary>
        public void Spawn(RoomLocation location)
        {
            Body.Spawn(location, new KLocation(1, 1), _spawnOffset);
        }

        public void SetSpawnOffset(Palms offset)
        {
            _spawnOffset = new PointSubPx(offset.X * Body.PalmSizeSubPx, offset.Y * Body.PalmSizeSubPx);
        }

        public void WarpToWorldPosition(Palms position)
        {
            Body.Hitbox.WarpTo(new PointSubPx(position.X * Body.PalmSizeSubPx, position.Y * Body.PalmSizeSubPx));
            Body.Hitbox.FrameBegin();
        }

        #endregion

        #region Life

        public void SetStartingLife(int frames)
        {
            LifeTimer.Start(frames);
        }

        /// <summary>
        /// Takes one frame of life; true once no life is left.
        /// </summary>
        public bool TickDownLife()
        {
            LifeTimer.Tick();
            return LifeTimer.IsZero;
        }

        /// <summary>
        /// The share of the starting life that is left, from 1 down to 0.
        /// </summary>
        public float LifePercent { get { return LifeTimer.Max == 0 ? 0f : (float)LifeTimer.T / LifeTimer.Max; } }

        public void BeginDestroy()
        {
            IsBeingDestroyed = true;
        }

        /// <summary>
        /// Called by the room once the actor is taken out. A destruction that is not quiet lets
        /// the material break up, for example into debris.
        /// </summary>
        protected virtual void OnDestroyed(bool quiet)
        {
            if (!quiet)
                Material.OnDestroyed(this);
        }

        internal void Destroy(bool quiet)
        {
            OnDestroyed(quiet);
        }

        #endregion

        #region Creation

        /// <summary>
        /// The actors for one cell of a room: its background thing, its main thing and its
        /// mechanism, each where the project has an actor for it.
        /// </summary>
        public static Actor[] CreateActors(RoomDef room, TileSets tileSet, int x, int y)
        {
            var actors = new List<Actor>();
            foreach (RoomLayers layer in new[] { RoomLayers.Backdrop, RoomLayers.Main, RoomLayers.Mechanism })
            {
                var location = new RoomLocation(x, y, layer);
                Actor actor = Create(room[location], tileSet, location);
                if (actor != null)
                    actors.Add(actor);
            }
            return actors.ToArray();
        }

        /// <summary>
        /// The actor for a thing or mechanism, spawned at the location; null where the project
        /// holds no actor for it.
        /// </summary>
        public static Actor Create(ThingOrMechanismDef def, TileSets tileSet, RoomLocation location)
        {
            Actor actor = null;
            if (def.IsMechanism)
            {
                if (def.Mechanism.MechanismType == MechanismTypes.ChainDriver)
                    actor = new ChainDriver(def.Mechanism);
            }
            else
            {
                ThingDef thing = def.Thing;
                switch (thing.ThingType)
                {
                    case ThingTypes.BackgroundShapes: actor = new BackgroundShapes(thing, tileSet); break;
                    case ThingTypes.BackgroundOrnament:
                    case ThingTypes.BackgroundOrnament2: actor = new BackgroundOrnament2(thing, tileSet); break;
                    case ThingTypes.ForegroundDecoration: actor = new ForegroundDecoration(thing, tileSet); break;
                    case ThingTypes.Signpost: actor = new Signpost(thing, tileSet); break;
                    case ThingTypes.StoryTabletMouse: actor = new StoryTabletMouse(thing, tileSet); break;
                    case ThingTypes.SheepTabletAlwaysShown: actor = new SheepTabletAlwaysShown(thing); break;
                    case ThingTypes.LightCollector: actor = new LightCollector(); break;
                }
            }
            if (actor == null)
                return null;
            actor.SourceDef = def;
            actor.Spawn(location);
            return actor;
        }

        #endregion
    }
}
