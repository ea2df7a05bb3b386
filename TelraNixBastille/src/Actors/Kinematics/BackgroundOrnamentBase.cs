using TelraNix.Bastille.Physics;
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// Abstract nonfunctional background sprites based on an index.  Used for decorating the background.
    /// </summary>
    internal abstract class BackgroundOrnamentBase : KinematicActor
    {
        protected Sprite Ornament;

        /// <summary>
        /// The cell at fillCoords[StyleIndex] of the tile set is drawn as the Ornament when
        /// withOrnament is set, else as this actor's own sprite.
        /// </summary>
        protected BackgroundOrnamentBase(ThingDef thingDef, TileSets tileSet, Microsoft.Xna.Framework.Point[] fillCoords, bool withOrnament)
            : base(KinematicMovingTypes.Stationary, true, ClippingModes.IntangibleToAll, tileSet)
        {
            var cell = fillCoords[thingDef.StyleIndex];
            Anim anim = AnimFactory.CreateSingle(tileSet, cell.X, cell.Y);
            Sprite.Layer = SpriteLayers.BackgroundOrnaments;
            if (withOrnament)
                Ornament = new Sprite(SpriteLayers.BackgroundOrnaments, anim);
            else
                Sprite.Animation = anim;
        }

        public override void Draw(Graphics.RenderGroup renderGroup)
        {
            base.Draw(renderGroup);
            if (Ornament != null)
                Ornament.Draw(renderGroup, ScreenPositionPx);
        }

        /// <summary>
        /// Copies the ornament's animation and mirroring when it exists. Otherwise only this
        /// Sprite's animation is copied, and s keeps its own mirror flag.
        /// </summary>
        public override void MimicSprite(Sprite s)
        {
            if (Ornament != null)
            {
                s.Animation = Ornament.Animation;
                s.MirrorHorizontally = Ornament.MirrorHorizontally;
            }
            else
            {
                s.Animation = this.Sprite.Animation;
            }
        }
    }
}
