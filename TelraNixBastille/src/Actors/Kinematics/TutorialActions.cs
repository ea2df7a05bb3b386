/*
 * Public enum of seven tutorial actions, implicitly numbered zero through six.
 */
namespace TelraNix.Bastille.Actors.Kinematics
{
    public enum TutorialActions
    {
        Jump,
        SummonMouse,
        RecallMouse,
        LaunchMouse,
        SleepMouse,
        Dash,
        Teleport
    }
}
