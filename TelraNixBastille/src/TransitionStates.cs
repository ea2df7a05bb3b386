/*
 * Internal enum of five transition states, where the default value zero is Idle.
 */
namespace TelraNix.Bastille
{
    internal enum TransitionStates
    {
        Idle,
        WaitOnBlack,
        FadingIn,
        FullyFadedIn,
        FadingOut
    }
}
