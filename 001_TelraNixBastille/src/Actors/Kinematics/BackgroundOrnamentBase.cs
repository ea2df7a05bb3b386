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
