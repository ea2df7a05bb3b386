/*
 * Supplies one shared offset provider whose sub-pixel position is always (0, 0), so a hitbox using
 * it sees no shift from its raw position.
 */
namespace TelraNix.Bastille.Physics
{
    public partial class DynamicBody : Body
    {
        protected class DefaultOffsetProvider : IOffsetProvider
        {
            public static readonly IOffsetProvider Instance = new DefaultOffsetProvider();
            private static readonly PointSubPx P = new PointSubPx(0, 0);

            public PointSubPx PositionSubPx { get { return P; } }

            DefaultOffsetProvider()
            {
            }
        }
    }
}
