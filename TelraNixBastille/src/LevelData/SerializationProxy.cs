namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// Base of a proxy that exposes the data of a T as properties, so the properties are
    /// serialized in place of the T itself.
    /// </summary>
    public abstract class SerializationProxy<T>
    {
    }
}
