namespace TelraNix.Bastille.LevelData
{
    /// <summary>
    /// Typed base for IArraySerializationProxy: a T is serialized as the items ToArray returns
    /// and rebuilt by FromArray.
    /// </summary>
    public abstract class ArraySerializationProxy<T> : IArraySerializationProxy
    {
        public abstract T FromArray(object[] array);

        public abstract object[] ToArray(T value);

        object IArraySerializationProxy.FromArray(object[] array)
        {
            return FromArray(array);
        }

        object[] IArraySerializationProxy.ToArray(object value)
        {
            return ToArray((T)value);
        }
    }
}
