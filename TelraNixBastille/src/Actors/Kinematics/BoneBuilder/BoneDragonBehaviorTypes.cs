/*
 * Enumerates four bone dragon behavior options, implicitly numbered zero through three in
 * declaration order.
 */
namespace TelraNix.Bastille.Actors.Kinematics.BoneBuilder
{
    enum BoneDragonBehaviorTypes
    {
        TurnTowardsPlayerOnDeadEnd,
        TurnTowardsPlayerOnDeadEndAfterHesitating,
        TurnClockwiseOnDeadEnd,
        AlwaysFollowGoat
    }
}
