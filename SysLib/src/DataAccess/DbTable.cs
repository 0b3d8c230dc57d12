using System;

namespace SysLib.DataAccess
{
	/// <summary>
	/// A table or view as the provider describes it.
	/// </summary>
	[Serializable]
	public class DbTable
	{
		private string _tableName = string.Empty;
		private string _providerTableType = string.Empty;

		/// <summary>
		/// Table name.
		/// </summary>
		public string TableName { get { return _tableName; } set { _tableName = value; } }

		/// <summary>
		/// Table type as the provider names it (TABLE, VIEW, ...).
		/// </summary>
		public string ProviderTableType { get { return _providerTableType; } set { _providerTableType = value; } }

		public override string ToString()
		{
			return _tableName;
		}
	}
}
