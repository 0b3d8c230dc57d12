using System;
using SysLib.Components;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Parameters of a database task.
	/// </summary>
	public abstract class DbTaskParameter
	{
		/// <summary>
		/// Whether the parameters are complete enough to run the task.
		/// </summary>
		public abstract bool IsValid();
	}

	/// <summary>
	/// A maintenance task a connection config offers (attach, detach, shrink, ...).
	/// </summary>
	public abstract class DbTask
	{
		/// <summary>
		/// Creates the parameters the task needs, for the caller to fill in.
		/// </summary>
		public abstract DbTaskParameter GetParameter(ConnectionManager manager);

		/// <summary>
		/// Runs the task.
		/// </summary>
		public abstract DbTaskResult Execute(ConnectionManager manager, DbTaskParameter parameter);
	}
}
