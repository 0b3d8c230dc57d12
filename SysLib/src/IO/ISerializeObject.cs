namespace SysLib.IO
{
    /// <summary>
    /// An object that writes itself to a <see cref="SerializationWriter"/> and reads itself back
    /// from a <see cref="SerializationReader"/>, in the same order; see <see cref="BinaryDataFormatter"/>.
    /// </summary>
    public interface ISerializeObject
    {
        /// <summary>
        /// Writes this object's data.
        /// </summary>
        void Serialized(SerializationWriter writer);

        /// <summary>
        /// Reads this object's data, in the order Serialized wrote it.
        /// </summary>
        void Deserialized(SerializationReader reader);
    }
}
