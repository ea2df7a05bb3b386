namespace TelraNix.Bastille {
    /// <summary>
    /// Handlers receive the direction the event concerns; Directions.None is a possible value.
    /// </summary>
    public delegate void DirectionEventHandler(object sender, Directions direction);
    public interface IArraySerializationProxy {
        // Serializer calls this to obtain the items of the array.
        object[] ToArray(object value);
        // Deserializer calls this to create a new instance of the array.
        object FromArray(object[] array);
    }

    /// <summary>
    /// ToDictionary fills the dictionary supplied by the caller, while FromDictionary also receives
    /// the active JsonSerializer.
    /// </summary>
    public interface IDictionarySerializationProxy {
        // Serializer calls this to copy values from the dictionary to their destinations.
        void ToDictionary(object value, System.Collections.Generic.Dictionary<string, object> result);
        // Deserializer calls this to create a new instance of the dictionary.
        object FromDictionary(System.Collections.Generic.Dictionary<string, object> dictionary, Newtonsoft.Json.JsonSerializer serializer);
    }
}
