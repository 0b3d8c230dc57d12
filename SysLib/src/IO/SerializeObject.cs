/*
 * Routes the explicit ISerializeObject calls Serialized and Deserialized to protected abstract
 * hooks, so each subclass writes and reads its own fields through the writer or reader it is
 * given.
 */
namespace SysLib.IO
{
    public abstract class SerializeObject : ISerializeObject
    {
        protected SerializeObject()
        {
        }

        protected abstract void OnSerialized(SerializationWriter writer);

        protected abstract void OnDeserialized(SerializationReader reader);

        void ISerializeObject.Serialized(SerializationWriter writer)
        {
            OnSerialized(writer);
        }

        void ISerializeObject.Deserialized(SerializationReader reader)
        {
            OnDeserialized(reader);
        }
    }
}
