/*
 * Enumerates three exit door forms, Door, OrbAltar and ShardAltar, numbered zero to two.
 */
using TelraNix.Bastille.LevelData;

namespace TelraNix.Bastille.Actors.Kinematics
{
    enum ExitDoorForms
    {
        Door,
        OrbAltar,
        ShardAltar
    }
}
