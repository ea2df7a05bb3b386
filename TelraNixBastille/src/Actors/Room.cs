using System.Collections.Generic;
using TelraNix.Bastille.Graphics;
using TelraNix.Bastille.LevelData;
using TelraNix.Bastille.Physics;
using TelraNix.Bastille.WorldMap;

namespace TelraNix.Bastille.Actors
{
    /// <summary>
    /// A room being played or edited: its actors and their physics. Update runs one frame.
    /// </summary>
    public class Room
    {
        /// <summary>
        /// A 64 px cell is 16 palms of 4 px.
        /// </summary>
        private static readonly int CellSizePalms = 16;

        public Room(RoomDef def, TileSets tileSet, bool isEditorMode)
        {
            IsEditorMode = isEditorMode;
            Actors = new List<Actor>();
            var actors = new List<Actor>();
            def.PopulateActorList(actors, tileSet, false);
            CollisionService = new CollisionService(new Palms(def.Width * CellSizePalms, def.Height * CellSizePalms));
            foreach (Actor actor in actors)
                AddActor(actor);
        }

        public List<Actor> Actors { get; private set; }
        public CollisionService CollisionService { get; private set; }
        public bool IsEditorMode { get; private set; }
        public PositionTracker PositionTracker { get; private set; }

        public void AddActor(Actor actor)
        {
            actor.MyRoom = this;
            Actors.Add(actor);
            CollisionService.AddBody(actor.Body);
            actor.OnAfterAddToRoom();
        }

        /// <summary>
        /// One frame: every actor's intention, the physics, the checks of the intentions, the
        /// graphics; then the actors destroyed this frame are taken out, and what they break into
        /// joins the room.
        /// </summary>
        public void Update()
        {
            Actor[] actors = Actors.ToArray();
            foreach (Actor actor in actors)
                actor.SetIntention();
            CollisionService.Update();
            foreach (Actor actor in actors)
                actor.ValidateIntention();
            foreach (Actor actor in actors)
            {
                actor.UpdateGraphics();
                if (IsEditorMode)
                    actor.UpdateEditorOverlay();
            }

            foreach (Actor actor in actors)
            {
                if (actor.IsBeingDestroyed)
                {
                    Actors.Remove(actor);
                    actor.Body.Destroy();
                    actor.Destroy(false);
                }
            }
        }

        /// <summary>
        /// Each actor draws into the render group, which sorts the draws by sprite layer.
        /// </summary>
        public void Draw(RenderGroup renderGroup)
        {
            foreach (Actor actor in Actors)
                actor.Draw(renderGroup);
        }
    }
}
