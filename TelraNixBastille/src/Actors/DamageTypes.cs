namespace TelraNix.Bastille.Actors
{
    /// <summary>
    /// Unspecified is 0, the damage of an unnamed cause.
    /// </summary>
    public enum DamageTypes
    {
        Unspecified,
        Blast,
        GoatHorns,
        SlowBurnFire,
        Electricity
    }
}
