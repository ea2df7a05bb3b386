/*
 * Records a pending push of a dynamic body out of a kinematic wall along one edge, with the wall's
 * clip priority captured when it is built. Select compares competing candidates, and Execute runs
 * the chosen one.
 */
namespace TelraNix.Bastille.Physics.Dynamics
{
    internal struct ClipOperation
    {
        public readonly DynamicBody MovingBody;
        public readonly KinematicBody Wall;
        public readonly Directions ClipEdge;
        public readonly ClipPriorities Priority;

        public ClipOperation(DynamicBody movingBody, KinematicBody wall, Directions clipEdge)
        {
            this.MovingBody = movingBody;
            this.Wall = wall;
            this.ClipEdge = clipEdge;
            this.Priority = this.Wall.ClipPriority;
        }

        public void Execute()
        {
            this.MovingBody.ClipToEdge(this.Wall, this.ClipEdge);
            this.MovingBody.StoreClipOperation(this);
        }

        public override string ToString()
        {
            return this.MovingBody + " into " + this.Wall + ":" + this.ClipEdge;
        }

        public static ClipOperation? Select(ClipOperation? a, ClipOperation? b)
        {
            if (!a.HasValue) return b;
            if (!b.HasValue) return a;
            // A lower enum value wins, so a BoneSkull wall beats a Normal one. On equal priority,
            // b is returned.
            if (a.Value.Priority < b.Value.Priority) return a;
            return b;
        }
    }
}
