/*
 * Typed views of version-8 save data for three deprecated thing types, each built by repackaging
 * fields of a generic ThingDef. Two attributes record an allowed integer range, or enum rules, on
 * such fields. Each constructor throws ArgumentException when handed a ThingDef of a different
 * type.
 */
using System;
using TelraNix.Bastille;
using Microsoft.Xna.Framework;

namespace TelraNix.Bastille.LevelData
{
    #region SaveFile v8 defs

    public struct GhostLightDef
    {
        [PropertyRange(0, 4)]
        public int OpacityIndex;

        [PropertyRange(0, 5)]
        public int SizeIndex;

        [PropertyRange(0, 1)]
        public int FlashInterval;

        public bool IsForeground;

        /// <summary>
        /// A ghost light reuses generic fields: Direction becomes the opacity index, MoveSpeed the
        /// size index, GroupID the flash interval, and SwitchMode On marks it as foreground.
        /// </summary>
        public GhostLightDef(ThingDef thing)
        {
            if (thing.ThingType != ThingTypes.GhostLightDeprecated)
                throw new ArgumentException("Must be a ghost light", "thing");

            IsForeground = thing.SwitchMode == SwitchModes.On;
            // Enum values are cast straight to int, so a Direction with underlying value 3 becomes
            // OpacityIndex 3. Nothing here clamps values to the PropertyRange limits.
            OpacityIndex = (int)thing.Direction;
            SizeIndex = (int)thing.MoveSpeed;
            FlashInterval = (int)thing.GroupID;
        }
    }

    public struct ChainCarDef
    {
        public GroupIDs GroupID;

        public ChainCarDef(ThingDef thing)
        {
            if (thing.ThingType != ThingTypes.ChainCarDeprecated)
                throw new ArgumentException("Must be a chain car", "thing");

            GroupID = thing.GroupID;
        }
    }

    public struct ChainDriverDef
    {
        public GroupIDs GroupID;
        public MoveSpeeds MoveSpeed;
        [PropertyEnum(allowZero: false, mapDirectionalInput: true)]
        public Directions Direction;
        public SwitchModes SwitchMode;
        public bool ReverseWhenUnpowered;
        public bool IsAnchor;
        [PropertyEnum(allowZero: false)]
        public Directions LinkDirection;

        /// <summary>
        /// Only GroupID, MoveSpeed and Direction are copied from the thing. The other four fields
        /// get fixed values: switched on, reversing when unpowered, not an anchor, and no link
        /// direction.
        /// </summary>
        public ChainDriverDef(ThingDef thing)
        {
            if (thing.ThingType != ThingTypes.ChainDriverDeprecated)
                throw new ArgumentException("Must be a chain driver", "thing");

            GroupID = thing.GroupID;
            MoveSpeed = thing.MoveSpeed;
            Direction = thing.Direction;
            SwitchMode = SwitchModes.On;
            ReverseWhenUnpowered = true;
            IsAnchor = false;
            LinkDirection = Directions.None;
        }
    }

    /// <summary>
    /// Holds a minimum and a maximum for an int field, for example 0 and 4 on OpacityIndex. This
    /// file only declares these limits and does not enforce them.
    /// </summary>
    public class PropertyRangeAttribute : Attribute
    {
        public readonly int Minimum;
        public readonly int Maximum;
        public PropertyRangeAttribute(int minimum, int maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }
    }

    /// <summary>
    /// Both flags default to allowing zero with no directional mapping. ChainDriverDef.Direction
    /// sets both to the non-default values.
    /// </summary>
    public class PropertyEnumAttribute : Attribute
    {
        public readonly bool AllowZero;
        public readonly bool MapDirectionalInput;
        public PropertyEnumAttribute(bool allowZero = true, bool mapDirectionalInput = false)
        {
            AllowZero = allowZero;
            MapDirectionalInput = mapDirectionalInput;
        }
    }
    #endregion
}
