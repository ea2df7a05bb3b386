/*
 * Enumerates five sheep poses, Asleep through AwakeLookToLeft, implicitly numbered zero to four.
 */
namespace TelraNix.Bastille.Actors.Kinematics.Sheep
{
    enum SheepPoses
    {
        Asleep,
        Prewake,
        Waking,
        Awake,
        AwakeLookToLeft
    }
}
