namespace SysLib.DataAccess
{
	/// <summary>
	/// Kind of a script section, which decides how it is run.
	/// </summary>
	public enum SqlScriptType
	{
		/// <summary>
		/// Data definition (CREATE, ALTER, DROP, ...); run as a non-query.
		/// </summary>
		DDL,
		/// <summary>
		/// Data manipulation (INSERT, UPDATE, DELETE); run as a non-query.
		/// </summary>
		DML,
		/// <summary>
		/// Procedure call (EXEC, CALL, BEGIN ... END); run as a query.
		/// </summary>
		Procedure,
		/// <summary>
		/// Query (SELECT); run as a query.
		/// </summary>
		Query
	}
}
