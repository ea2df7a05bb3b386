/*
 * Defines mechanism level data: a chain anchor struct with group, link direction and chain car
 * flag, a gear block struct, and a byte-backed enum of seven types.
 */
namespace TelraNix.Bastille.LevelData
{
    public struct ChainAnchorDef
    {
        public GroupIDs GroupID;

        [PropertyEnum(false, true)]
        public Directions LinkDirection;

        public bool IsChainCar;
    }

    public struct GearBlockDef
    {
        public GroupIDs GroupID;
    }

    public enum MechanismTypes : byte
    {
        Emptiness,
        GhostLight,
        ChainAnchor,
        ChainCar,
        GearBlock,
        ChainDriver,
        UnstableWall
    }
}
