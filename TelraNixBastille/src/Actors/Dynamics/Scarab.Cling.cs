using TelraNix.Bastille.Physics;

namespace TelraNix.Bastille.Actors.Dynamics
{
    internal abstract partial class Scarab
    {
        /// <summary>
        /// A scarab that runs into a wall grips it and goes on walking up it, feet against the
        /// wall; ice can't be gripped. After a grip it waits ClingIntervalFrames before the next.
        /// </summary>
        private void DynamicBody_AfterClip(DynamicBody body, KinematicBody wall, Directions bumpDirection)
        {
            if (DisableCling || _clingIntervalTimer > 0 || bumpDirection == body.FeetDirection || !CanClingTo(wall, bumpDirection))
                return;
            if (wall.SurfaceFriction == FrictionLevels.Ice)
            {
                ClipToIce(bumpDirection);
                return;
            }
            body.FeetDirection = bumpDirection;
            _clingPurchase = ClingPurchaseFrames;
            _clingIntervalTimer = ClingIntervalFrames;
        }
    }
}
