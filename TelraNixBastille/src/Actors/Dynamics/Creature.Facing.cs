namespace TelraNix.Bastille.Actors.Dynamics
{
public abstract partial class Creature
{
    /// <summary>
    /// East or West: the way the creature walks along its surface.
    /// </summary>
    public Directions Facing { get; protected set; }

    /// <summary>
    /// Moves the creature when no controller drives it.
    /// </summary>
    protected abstract void MoveWithAI();

    public void TurnAround()
    {
        Facing = Facing == Directions.West ? Directions.East : Directions.West;
    }

    /// <summary>
    /// The world direction of a lateral move for a creature whose feet point at feet: East runs
    /// clockwise round the surface and West counterclockwise, so with feet on a right-hand wall
    /// East is up. With no feet direction the move is unchanged.
    /// </summary>
    protected static Directions GetDirectionFromFeetOrientation(Directions feet, Directions move)
    {
        if (feet == Directions.None)
            return move;
        RotationDirections rotation = move == Directions.East ? RotationDirections.Clockwise : RotationDirections.Counterclockwise;
        return rotation.GetDirectionFromFeetOrientation(feet);
    }
}
}
