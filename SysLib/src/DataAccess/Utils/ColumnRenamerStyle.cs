namespace SysLib.DataAccess.Utils
{
	/// <summary>
	/// How DataTableUtils names renamed columns.
	/// </summary>
	public enum ColumnRenamerStyle
	{
		/// <summary>
		/// "A" and the index: A1, A2, ...
		/// </summary>
		Alpalog,
		/// <summary>
		/// "Field" and the index in at least two digits: Field01, Field02, ...
		/// </summary>
		Field
	}
}
