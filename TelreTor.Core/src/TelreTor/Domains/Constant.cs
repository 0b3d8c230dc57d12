using System;
using System.ComponentModel;
using SysLib.Design;
using SysLib.ORM;

namespace TelreTor.Domains {
	/// <summary>
	/// One setting row of the Constants table, kept in the settings database and copied into each
	/// project file. ConstID is a fixed number given with the row (1001 is the version, 1002 the
	/// build), not an AutoNumber.
	/// </summary>
	[TableName("Constants")]
	[AutoImplement]
	public abstract class Constant {
		#region Properties 
		/// <summary>
		/// Get/Set ConstID.(note: column information [Key][NOT NULL] )
		/// </summary>
		[Category("Members")]
		[Description("Get/Set ConstID.(note: column information [Key][NOT NULL] )")]
		[ColumnName("ConstID")]
		[AutoImplement]
		public abstract int ConstID { get; set; }
		
		/// <summary>
		/// Get/Set ConstKey.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set ConstKey.")]
		[ColumnName("ConstKey")]
		[AutoImplement]
		public abstract string ConstKey { get; set; }
		
		/// <summary>
		/// Get/Set ConstValue.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set ConstValue.")]
		[ColumnName("ConstValue")]
		[AutoImplement]
		public abstract string ConstValue { get; set; }
		#endregion 

		#region construct functions
		/// <summary>
		/// This is a empty construct function.
		/// </summary>
		public Constant() {
		}
		
		/// <summary>
		/// This is a destroy function.
		/// </summary>
		~Constant() {
		}
		#endregion
	}
}
