namespace SysLib.DataAccess
{
	/// <summary>
	/// Version of the MySQL ODBC driver a MySQLConfig connects through.
	/// </summary>
	public enum MySQLDriverVersion
	{
		/// <summary>
		/// MyODBC 2.x ("DRIVER={mySQL}").
		/// </summary>
		MyODBCv2x,
		/// <summary>
		/// MyODBC 3.51.
		/// </summary>
		MyODBCv3x51
	}

	/// <summary>
	/// Recovery model of a SQL Server database.
	/// </summary>
	public enum SqlServerRecoveryMode
	{
		/// <summary>
		/// SIMPLE.
		/// </summary>
		Simple,
		/// <summary>
		/// BULK_LOGGED.
		/// </summary>
		BulkLog,
		/// <summary>
		/// FULL.
		/// </summary>
		Full
	}
}
