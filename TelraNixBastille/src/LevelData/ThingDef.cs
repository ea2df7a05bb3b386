using System;
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Newtonsoft.Json;

namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// What one cell of a room's main or background layer holds. A default ThingDef is
    /// Emptiness.
    /// </summary>
    public struct ThingDef
    {
        public static readonly ThingDef Emptiness = new ThingDef(ThingTypes.Emptiness);

        public ThingTypes ThingType;
        public bool MergeRight;
        public bool MergeDown;
        public int StyleIndex;
        public int InstanceID;
        public SwitchModes SwitchMode;
        public Directions Direction;
        public MoveSpeeds MoveSpeed;
        public GroupIDs GroupID;
        public StageTypes_Legacy RegionType;
        /// <summary>
        /// Not saved: the room gives a background light its outdoor color when the light is read.
        /// </summary>
        public Color Color;

        public ThingDef(ThingTypes thingType)
            : this()
        {
            ThingType = thingType;
        }

        /// <summary>
        /// The things that belong on the background layer.
        /// </summary>
        public bool IsBackgroundThing
        {
            get
            {
                switch (ThingType)
                {
                    case ThingTypes.BackgroundPanel:
                    case ThingTypes.BackgroundTorch:
                    case ThingTypes.BackgroundLight:
                    case ThingTypes.BackgroundOrnament:
                    case ThingTypes.BackgroundOrnament2:
                    case ThingTypes.BackgroundShapes:
                        return true;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Two neighbours merge only when they are the same kind of thing; Emptiness never merges.
        /// </summary>
        public bool CanMergeWith(ThingDef other)
        {
            return ThingType != ThingTypes.Emptiness && ThingType == other.ThingType;
        }

        int[] GetSavedValues()
        {
            return new[] {
                (int)ThingType, (MergeRight ? 1 : 0) | (MergeDown ? 2 : 0), StyleIndex, InstanceID,
                (int)SwitchMode, (int)Direction, (int)MoveSpeed, (int)GroupID, (int)RegionType
            };
        }

        static ThingDef FromSavedValues(int[] values)
        {
            var thing = new ThingDef((ThingTypes)values[0]);
            thing.MergeRight = (values[1] & 1) != 0;
            thing.MergeDown = (values[1] & 2) != 0;
            thing.StyleIndex = values[2];
            thing.InstanceID = values[3];
            thing.SwitchMode = (SwitchModes)values[4];
            thing.Direction = (Directions)values[5];
            thing.MoveSpeed = (MoveSpeeds)values[6];
            thing.GroupID = (GroupIDs)values[7];
            thing.RegionType = (StageTypes_Legacy)values[8];
            return thing;
        }

        /// <summary>
        /// The saved values joined by ':' in the order type, merge flags (1 right, 2 down), style,
        /// instance ID, switch mode, direction, move speed, group and region, with trailing zeros
        /// left off: a plain wall is "1", a wall merged right and down "1:3".
        /// </summary>
        public string ToSerializedString()
        {
            var values = GetSavedValues();
            int count = values.Length;
            while (count > 1 && values[count - 1] == 0)
                count--;

            var parts = new string[count];
            for (int i = 0; i < count; i++)
                parts[i] = values[i].ToString(CultureInfo.InvariantCulture);
            return string.Join(":", parts);
        }

        public static ThingDef FromSerializedString(string text)
        {
            var values = new int[9];
            var parts = text.Split(':');
            for (int i = 0; i < parts.Length && i < values.Length; i++)
                values[i] = int.Parse(parts[i], CultureInfo.InvariantCulture);
            return FromSavedValues(values);
        }

        /// <summary>
        /// Writes a ThingDef to a dictionary under its field names, leaving out zero values;
        /// a missing name reads as zero.
        /// </summary>
        public class Proxy : IDictionarySerializationProxy
        {
            static readonly string[] Names = {
                "ThingType", "Merge", "StyleIndex", "InstanceID", "SwitchMode", "Direction", "MoveSpeed", "GroupID", "RegionType"
            };

            public ThingDef FromDictionary(Dictionary<string, object> dictionary, JsonSerializer serializer)
            {
                var values = new int[Names.Length];
                for (int i = 0; i < Names.Length; i++)
                {
                    object value;
                    if (dictionary.TryGetValue(Names[i], out value))
                        values[i] = Convert.ToInt32(value);
                }
                return FromSavedValues(values);
            }

            public void ToDictionary(object value, Dictionary<string, object> result)
            {
                var values = ((ThingDef)value).GetSavedValues();
                for (int i = 0; i < Names.Length; i++)
                    if (i == 0 || values[i] != 0)
                        result[Names[i]] = values[i];
            }

            object IDictionarySerializationProxy.FromDictionary(Dictionary<string, object> dictionary, JsonSerializer serializer)
            {
                return FromDictionary(dictionary, serializer);
            }
        }
    }
}
