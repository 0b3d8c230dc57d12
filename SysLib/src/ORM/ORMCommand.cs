using System;
using System.Data.Common;
using System.Reflection;

namespace SysLib.ORM
{
	/// <summary>
	/// This facilitates implementation of the 'Dispose' pattern.  Since all objects
	/// in this model generate a DbCommand object for their 'create', 'save', and 
	/// 'delete' methods, this class supports that pattern.
	/// 
	/// 1. The Dispose method ignores all errors raised while releasing the
	/// underlying command.
	/// 
	/// 2. The destructor calls dispose if it has not been previously called.  However, 
	/// garbage collection on objects of this type does not work for VBA because VBA
	/// does not call the destructors of objects that are set to 'nothing'.  Obviously,
	/// the DbConnection objects are not closed if a VBA user does not explicitly close
	/// the underlying connection object, but returning to the pool is the important
	/// thing here.
	/// </summary>
	internal class ORMCommand : IDisposable
	{
		private ORMObjectType _owner = null;

		private DbCommand _command = null;

		private bool _isprepared = false;

		private bool _preparable = false;
		/*--------------------------------------------------------------
		 * Constructors
		 *------------------------------------------------------------*/

		
		public ORMCommand()
		{
		}
		/// <summary>
		/// Ensures resources are released and unmanaged resources are reclaimed.
		/// </summary>
		~ORMCommand() {Dispose();}

		/// <summary>
		/// Ensures that internal SQL resources are released after use.
		/// </summary>
		public void Dispose()
		{
			if (_command != null)
			{
				try
				{
					_command.Dispose();
				}
				catch(Exception e)
				{
					// Errors while releasing are reported in Ignore mode and swallowed, so Dispose
					// never throws, including when the finalizer calls it.
					ExceptionManager.Instance.Report("Dispose detected exception.", e  , 
						ExceptionMode.Ignore, GetType().Name, 
						System.Reflection.MethodInfo.GetCurrentMethod().Name);
				}
			}
			// The field is cleared even when release failed, so a later call never disposes the
			// same command again. The prepared flags are left as they are; Refresh resets them.
			_command = null;
		}

		/*=================================================================
		 * Post Creation Property Setter
		 *===============================================================*/

		internal void SetOwner(ORMObjectType value)
		{
			_owner = value;
		}


		/*=================================================================
		 * Properties
		 *===============================================================*/

	
		internal ORMObjectType Owner {get{return _owner;}}
	
		protected internal PersistanceFactory Factory
		{
			get
			{
				// Returns null rather than throwing while SetOwner has not been called.
				if (_owner == null) return null;
				return _owner.Factory;
			}
		}


		internal void Assign(DbCommand command)
		{
			// The previous command is released before the new one is stored. Dispose also nulls
			// the field, so the order here matters.
			if (_command != null) Dispose();	// Release that with which we have been entrusted
            _command = command;					// Newly entrust the object

			// The flags are cleared only when the command is removed. Assigning a non-null command
			// keeps the previous IsPrepared and Preparable values, leaving them for the caller to
			// set for the new command.
			if (_command == null)
			{
				_isprepared = false;
				_preparable = false;
			}
            
		}


		/// <summary>
		/// Resets all state variables to a 'fresh' state.
		/// Some performance enhancement may be obtainable by re-using existing
		/// SQL objects when command text does not change, but we are not doing
		/// that right now.
		/// </summary>
		public void Refresh()
		{
			Dispose();
			_command = null;
			// Unlike Dispose, Refresh also clears both flags, so the next command starts
			// unprepared and not reusable.
			_isprepared = false;
			_preparable = false;
		}

		/// <summary>
		/// This is the DbCommand object that is assocated with the .net SQL Data
		/// provider class.  We don't have much use for it in this framework, but
		/// it is exposed,
		/// </summary>
		public DbCommand Command {get{return _command;}}

		/// <summary>
		/// This flag is set if the command text for SQL server has been prepare
		/// with all parameters.  It remains False for other data sources.
		/// </summary>
		public bool IsPrepared {get{return _isprepared;} set{_isprepared = value;}}

		/// <summary>
		/// This flag is set to True if the command text, in the current state, has
		/// been prepared on the .net data object, and may be re-used.  Each time
		/// the underlying object is created, we re-set this flag to false.  This
		/// is extremely important for objects that are returned from the ObjectFactory
		/// cache, where the entire DbCommand text and parameter lists changes, 
		/// depending upon how the object properties are populated.
		/// 
		/// When the underlying object is created with a single call to Create() or
		/// Save(), we can avoid preparing on the .net data object.  We do, however,
		/// prepare with a SQL Client Server data connection
		/// </summary>
		public bool Preparable {get{return _preparable;} set{_preparable = value;}}
	}
}
