namespace SysLib.DataAccess.Models.Sql
{
	/// <summary>
	/// What a DDL definition does to its object.
	/// </summary>
	public enum SqlDDLDefOps
	{
		/// <summary>
		/// Creates the object (a column: adds it). First, so a definition nothing sets, such as
		/// the columns of the fluent builder, is created.
		/// </summary>
		Create,
		/// <summary>
		/// Alters the object.
		/// </summary>
		Alter,
		/// <summary>
		/// Adds to the object.
		/// </summary>
		Add,
		/// <summary>
		/// Nothing set; like every value but Create and Alter, the formatters write a DROP for it.
		/// </summary>
		None
	}

	/// <summary>
	/// How a column gets its values generated.
	/// </summary>
	public enum SqlColumnGenerateType
	{
		/// <summary>
		/// Not generated.
		/// </summary>
		None,
		/// <summary>
		/// Numbered by the column itself (identity, AUTO_INCREMENT, COUNTER).
		/// </summary>
		AutoIncrement,
		/// <summary>
		/// Taken from a sequence.
		/// </summary>
		Sequence,
		/// <summary>
		/// Taken from a generator.
		/// </summary>
		Generator
	}
}
