/*
 * Serializes a mechanism cell through a dictionary. ToDictionary stores the type as an int plus
 * only that type's settings. FromDictionary rebuilds the struct from the type and whichever
 * settings entries are present, turning each through the given serializer.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// What one cell of a room's mechanism layer holds; the settings of its kind are in the
    /// matching field. A default MechanismDef is Emptiness.
    /// </summary>
    public struct MechanismDef
    {
        /// <summary>
        /// Chooses which of the settings fields below is meaningful; the others stay at their
        /// defaults.
        /// </summary>
        public MechanismTypes MechanismType;
        public GhostLightDef GhostLight;
        public ChainCarDef ChainCar;
        public ChainDriverDef ChainDriver;
        public ChainAnchorDef ChainAnchor;

        /// <summary>
        /// Chaining to this() zeroes every settings field before the type is set.
        /// </summary>
        public MechanismDef(MechanismTypes mechanismType)
            : this()
        {
            MechanismType = mechanismType;
        }

        /// <summary>
        /// Writes the type, and for a ghost light, chain car, chain driver or chain anchor that
        /// kind's settings under the field's name.
        /// </summary>
        public class Proxy : IDictionarySerializationProxy
        {
            public MechanismDef FromDictionary(Dictionary<string, object> dictionary, JsonSerializer serializer)
            {
                // MechanismType must be present, or the indexer throws; Convert.ToInt32 accepts
                // whatever numeric type the value was read as.
                var mechanism = new MechanismDef((MechanismTypes)Convert.ToInt32(dictionary["MechanismType"]));
                object value;
                // Settings are read by key presence, not by MechanismType, and each value must be
                // a JToken or the cast throws; converting with the serializer lets its converters
                // apply.
                if (dictionary.TryGetValue("GhostLight", out value))
                    mechanism.GhostLight = ((JToken)value).ToObject<GhostLightDef>(serializer);
                if (dictionary.TryGetValue("ChainCar", out value))
                    mechanism.ChainCar = ((JToken)value).ToObject<ChainCarDef>(serializer);
                if (dictionary.TryGetValue("ChainDriver", out value))
                    mechanism.ChainDriver = ((JToken)value).ToObject<ChainDriverDef>(serializer);
                if (dictionary.TryGetValue("ChainAnchor", out value))
                    mechanism.ChainAnchor = ((JToken)value).ToObject<ChainAnchorDef>(serializer);
                return mechanism;
            }

            public void ToDictionary(object value, Dictionary<string, object> result)
            {
                var mechanism = (MechanismDef)value;
                result["MechanismType"] = (int)mechanism.MechanismType;
                // No default case: a type without a case below writes only MechanismType, so its
                // settings fields are dropped on a round trip.
                switch (mechanism.MechanismType)
                {
                    case MechanismTypes.GhostLight:
                        result["GhostLight"] = mechanism.GhostLight;
                        break;
                    case MechanismTypes.ChainCar:
                        result["ChainCar"] = mechanism.ChainCar;
                        break;
                    case MechanismTypes.ChainDriver:
                        result["ChainDriver"] = mechanism.ChainDriver;
                        break;
                    case MechanismTypes.ChainAnchor:
                        result["ChainAnchor"] = mechanism.ChainAnchor;
                        break;
                }
            }

            object IDictionarySerializationProxy.FromDictionary(Dictionary<string, object> dictionary, JsonSerializer serializer)
            {
                return FromDictionary(dictionary, serializer);
            }
        }
    }
}
