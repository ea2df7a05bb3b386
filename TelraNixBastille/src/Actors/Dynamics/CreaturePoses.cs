/*
 * The poses a creature can be in; Idle is 0.
 */
namespace TelraNix.Bastille.Actors.Dynamics
{
    public enum CreaturePoses
    {
        Idle,
        Walking,
        Jumping,
        Falling,
        Dashing,
        Teleporting
    }
}
