/*
 * Story tablet drawn from the creatures tile set with placeholder text. It names its body
 * SheepTablet and keeps the definition's region type.
 */
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.Actors.Kinematics
{
    /// <summary>
    /// Sheep touch tablet.
    /// </summary>
    internal class SheepTabletAlwaysShown : StoryTabletBase
    {
        private readonly StageTypes_Legacy MyRegion;

        public SheepTabletAlwaysShown(LevelData.ThingDef thingDef)
            : base(thingDef, TileSets.Creatures, "NO TEXT SET")
        {
            MyRegion = thingDef.RegionType;
            Body.Name = "SheepTablet";
        }
    }
}
