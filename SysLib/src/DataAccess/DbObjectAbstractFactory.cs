using System;

namespace SysLib.DataAccess
{
	/// <summary>
	/// Base of the database objects; writes their log lines under their type name.
	/// </summary>
	public abstract class DbObjectAbstractFactory
	{
		/// <summary>
		/// Writes an information line to the debug log.
		/// </summary>
		/// <param name="message">Message.</param>
		/// <param name="callingMethodName">Name of the calling method.</param>
		protected internal void Info(string message, string callingMethodName)
		{
			DebugManager.Instance.Info(message, this.GetLogTypeName(), callingMethodName);
		}

		/// <summary>
		/// Type name written with the log lines.
		/// </summary>
		protected virtual string GetLogTypeName()
		{
			return this.GetType().Name;
		}
	}
}
