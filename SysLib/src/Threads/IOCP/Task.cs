/*
 * Base types for tasks that run on an IOCP thread pool and are recycled through an object pool. A
 * factory owns an ObjectPool built over itself, so the pool creates new tasks through the
 * factory's CreatePoolableObject. NewGenericTask or NewContextBoundGenericTask takes a pooled
 * object and re-initializes its id, payload and owner. Calling Done on a finished task gives it
 * back to the owning factory's pool for reuse.
 */
using System.Threading;

namespace SysLib.Threads.IOCP
{
	/// <summary>
	/// A task carries an id, a user payload and an Active flag, and subclasses supply Execute and
	/// Done.
	/// </summary>
	public abstract class Task : PoolableObject, ITask
	{
		protected object		_id;

		public abstract object UserObject{
			get; set;
		}

		public abstract void Execute(IOCPThreadPool tp);
		public abstract void Done();

		public object Id {
			get { return _id; }
		}

		public bool Active {
			get{ return _active; }
			set{ _active = value; }
		}

		/// <summary>
		/// A new task starts active, and InitializeTask sets it active again on reuse.
		/// </summary>
		protected bool _active = true;

		protected Task()
		{
		}
	}

	public abstract class PoolableObjectFactory
	{
		public abstract PoolableObject CreatePoolableObject();

        protected PoolableObjectFactory()
        {
        }
    }

	public abstract class TaskFactory : PoolableObjectFactory
	{
		/// <summary>
		/// The pool is created in the constructor with this factory as its source of new objects.
		/// </summary>
		protected ObjectPool _objTaskPool = null;

        public TaskFactory()
        {
            _objTaskPool = new ObjectPool(this, true);
        }
		
		/// <summary>
		/// Returns the task to the pool for later reuse, so the caller should not use it after this
		/// call.
		/// </summary>
		public void Done(Task t)
		{
			_objTaskPool.AddToPool(t);
		}
	}

	public abstract class GenericTask : Task
	{
		private object _object;
		private GenericTaskFactory _tf;

		public GenericTask()
		{		}

        /// <summary>
        /// A task built this way has no owning factory, so its Done does nothing.
        /// </summary>
        public GenericTask(object id, object obj)
		{
			this._id = id;
			_object = obj;
		}

        /// <summary>
        /// This runs each time a pooled instance is handed out. It replaces id, object and owner,
        /// and makes the task active again.
        /// </summary>
        internal virtual void InitializeTask(object id, object obj, GenericTaskFactory tf)
        {
            this._id = id;
            this._object = obj;
            this._tf = tf;
            this._active = true;
        }


        public override object UserObject {
			get{ return _object; }
			set{ _object = value; }
		}

        /// <summary>
        /// Only a task handed out by a GenericTaskFactory goes back to a pool.
        /// </summary>
        public override void Done()
        {
            if (_tf != null)
                _tf.Done(this);
        }

        public GenericTaskFactory TaskFactory
        {
            get { return _tf;  }
        }
    }
    
    public abstract class GenericTaskFactory : TaskFactory
    {
        public GenericTaskFactory() : base() { }

        /// <summary>
        /// The pool's objects must be GenericTask instances. Otherwise the as cast gives null and
        /// the InitializeTask call throws NullReferenceException.
        /// </summary>
        public GenericTask NewGenericTask(object id, object obj)
        {
            GenericTask gt = _objTaskPool.GetObject() as GenericTask;
            gt.InitializeTask(id, obj, this);

            return gt;
        }
    }

	public abstract class ContextBoundGenericTaskFactory : TaskFactory
    {
        public ContextBoundGenericTaskFactory() : base()
        {

        }

        /// <summary>
        /// Same recycling as NewGenericTask, but it also passes a context. The pool must produce
        /// ContextBoundGenericTask objects for the cast to succeed.
        /// </summary>
        public ContextBoundGenericTask NewContextBoundGenericTask(object id, object obj, IContext ctx)
        {
            ContextBoundGenericTask cgt = _objTaskPool.GetObject() as ContextBoundGenericTask;
            cgt.InitializeTask(id, obj, ctx, this);

            return cgt;
        }
	}

	public abstract class WaitableContextBoundGenericTask : ContextBoundGenericTask
	{
        /// <summary>
        /// The event starts unset and resets automatically, so each Set releases a single Wait.
        /// </summary>
        protected AutoResetEvent _ev = new AutoResetEvent(false);

		public WaitableContextBoundGenericTask()
		{					
		}

        /// <summary>
        /// Returns true if the event was set within msWaitTime milliseconds, and false on timeout.
        /// A successful wait consumes the signal.
        /// </summary>
        public bool Wait(int msWaitTime)
        {
            return _ev.WaitOne(msWaitTime, false);
        }
	}

}
