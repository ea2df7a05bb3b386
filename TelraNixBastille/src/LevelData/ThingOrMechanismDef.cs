namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// A room cell's content on any layer: a thing or a mechanism. Reading the other kind gives
    /// its default (Emptiness).
    /// </summary>
    public struct ThingOrMechanismDef
    {
        readonly ThingDef _thing;
        readonly MechanismDef _mechanism;
        readonly bool _isMechanism;

        ThingOrMechanismDef(ThingDef thing, MechanismDef mechanism, bool isMechanism)
        {
            _thing = thing;
            _mechanism = mechanism;
            _isMechanism = isMechanism;
        }

        public bool IsThing { get { return !_isMechanism; } }
        public bool IsMechanism { get { return _isMechanism; } }
        public ThingDef Thing { get { return _thing; } }
        public MechanismDef Mechanism { get { return _mechanism; } }

        public static implicit operator ThingOrMechanismDef(ThingDef thing)
        {
            return new ThingOrMechanismDef(thing, default(MechanismDef), false);
        }

        public static implicit operator ThingOrMechanismDef(MechanismDef mechanism)
        {
            return new ThingOrMechanismDef(default(ThingDef), mechanism, true);
        }
    }
}
