using System;
using System.IO;

namespace SysLib.IO
{
    /// <summary>
    /// Writes an <see cref="ISerializeObject"/> to a stream as its type name followed by the data
    /// the object writes itself, and rebuilds it from such a stream.
    /// </summary>
    public class BinaryDataFormatter
    {
        /// <summary>
        /// Initializes a new instance of the BinaryDataFormatter class.
        /// </summary>
        public BinaryDataFormatter()
        {
        }

        /// <summary>
        /// Writes the object to the stream at its current position.
        /// </summary>
        public void Serialize(Stream stream, ISerializeObject obj)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            if (obj == null) throw new ArgumentNullException("obj");
            using (SerializationWriter writer = new SerializationWriter())
            {
                Type type = obj.GetType();
                writer.Write(type.FullName + ", " + type.Assembly.GetName().Name);
                obj.Serialized(writer);
                byte[] data = writer.ToArray();
                stream.Write(data, 0, data.Length);
            }
        }

        /// <summary>
        /// Reads an object from the stream's current position to its end; bytes after the object's
        /// own data are ignored.
        /// </summary>
        /// <returns>Returns the object, or null when its type cannot be found.</returns>
        public ISerializeObject Deserialize(Stream stream)
        {
            if (stream == null) throw new ArgumentNullException("stream");
            MemoryStream rest = new MemoryStream();
            stream.CopyTo(rest);
            using (SerializationReader reader = new SerializationReader(rest.ToArray()))
            {
                Type type = Type.GetType(reader.ReadString(), false);
                if (type == null || !typeof(ISerializeObject).IsAssignableFrom(type))
                {
                    return null;
                }
                ISerializeObject obj = (ISerializeObject)Activator.CreateInstance(type, true);
                obj.Deserialized(reader);
                return obj;
            }
        }
    }
}
