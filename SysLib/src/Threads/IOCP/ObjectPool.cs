using System.Collections.Generic;

namespace SysLib.Threads.IOCP
{
    /// <summary>
    /// An object that can be handed out by an ObjectPool and given back to it.
    /// </summary>
    public abstract class PoolableObject
    {
        protected PoolableObject()
        {
        }
    }

    /// <summary>
    /// Keeps objects that were given back, and hands them out again before its factory makes new ones.
    /// </summary>
    public class ObjectPool
    {
        private readonly PoolableObjectFactory _factory;
        private readonly bool _synchronized;
        private readonly Stack<PoolableObject> _pool = new Stack<PoolableObject>();

        /// <summary>
        /// A pool that makes its objects with the factory; synchronized pools may be shared between threads.
        /// </summary>
        public ObjectPool(PoolableObjectFactory factory, bool synchronized)
        {
            _factory = factory;
            _synchronized = synchronized;
        }

        /// <summary>
        /// A pooled object, or a new one from the factory when the pool is empty.
        /// </summary>
        public PoolableObject GetObject()
        {
            if (_synchronized)
            {
                lock (_pool)
                {
                    if (_pool.Count > 0)
                        return _pool.Pop();
                }
            }
            else if (_pool.Count > 0)
            {
                return _pool.Pop();
            }
            return _factory.CreatePoolableObject();
        }

        /// <summary>
        /// Gives an object back for reuse.
        /// </summary>
        public void AddToPool(PoolableObject obj)
        {
            if (_synchronized)
            {
                lock (_pool)
                    _pool.Push(obj);
            }
            else
            {
                _pool.Push(obj);
            }
        }
    }

    /// <summary>
    /// A pooled task bound to a context; Execute locks and unlocks the context where it needs to.
    /// </summary>
    public abstract class ContextBoundGenericTask : Task
    {
        private object _object;
        private IContext _context;
        private ContextBoundGenericTaskFactory _tf;

        protected ContextBoundGenericTask()
        {
        }

        internal virtual void InitializeTask(object id, object obj, IContext ctx, ContextBoundGenericTaskFactory tf)
        {
            _id = id;
            _object = obj;
            _context = ctx;
            _tf = tf;
            _active = true;
        }

        public override object UserObject
        {
            get { return _object; }
            set { _object = value; }
        }

        public IContext Context
        {
            get { return _context; }
        }

        public override void Done()
        {
            if (_tf != null)
                _tf.Done(this);
        }
    }
}
