namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// A door in a room. A room's start cell keeps its actors when one of them is a door.
    /// </summary>
    public abstract class Door : KinematicActor
    {
    }
}
