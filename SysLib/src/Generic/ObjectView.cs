namespace SysLib.Generic
{
    /// <summary>
    /// A view of one object of type T as it stands in a list.
    /// </summary>
    public class ObjectView<T>
    {
        private readonly T _object;

        public ObjectView(T obj)
        {
            _object = obj;
        }

        /// <summary>
        /// The object seen through this view.
        /// </summary>
        public T Object
        {
            get { return _object; }
        }
    }
}
