/*
 * Holds one PreRegister row: an integer key plus client, group, address, card, gender and
 * full-name columns, each an abstract property tied to its column by attribute. Unlike the
 * AUTONUMBER keys of the other records in this set, the ID carries no after-insert generation
 * attribute. Assign fills the instance from a DataRow through per-column helpers. Each helper
 * skips a missing column, keeps the current value on DBNull and discards conversion errors.
 */
using System;
using System.ComponentModel;
using SysLib.Design;
using SysLib.ORM;

namespace TelreTor.Domains {
	/// <summary>
	/// This object represents the properties and behavior of a PreRegister.
	/// </summary>
	[TableName("PreRegister")]
	[AutoImplement]
	public abstract class PreRegister {
		#region Properties 
		/// <summary>
		/// Get/Set ID.(note: column information [Key][NOT NULL] )
		/// </summary>
		[Category("Members")]
		[Description("Get/Set ID.(note: column information [Key][NOT NULL] )")]
		[ColumnName("ID")]
		[AutoImplement]
		public abstract int ID { get; set; }
		
		/// <summary>
		/// Get/Set ClientID.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set ClientID.")]
		[ColumnName("ClientID")]
		[AutoImplement]
		public abstract string ClientID { get; set; }
		
		/// <summary>
		/// Get/Set GroupName.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set GroupName.")]
		[ColumnName("GroupName")]
		[AutoImplement]
		public abstract string GroupName { get; set; }
		
		/// <summary>
		/// Get/Set Address.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set Address.")]
		[ColumnName("Address")]
		[AutoImplement]
		public abstract string Address { get; set; }
		
		/// <summary>
		/// Get/Set CardID.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set CardID.")]
		[ColumnName("CardID")]
		[AutoImplement]
		public abstract string CardID { get; set; }
		
		/// <summary>
		/// Get/Set Gender.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set Gender.")]
		[ColumnName("Gender")]
		[AutoImplement]
		public abstract byte Gender { get; set; }
		
		/// <summary>
		/// Get/Set FullName.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set FullName.")]
		[ColumnName("FullName")]
		[AutoImplement]
		public abstract string FullName { get; set; }




		#endregion 

		#region construct functions
		/// <summary>
		/// This is a empty construct function.
		/// </summary>
		public PreRegister() {
		}
		
		/// <summary>
		/// This is a destroy function.
		/// </summary>
		~PreRegister() {
		}

		
		#endregion
		
		#region inner functions
		/// <summary>
		/// Reads the key only when an ID column exists and is non-null. A stored 1001 becomes
		/// "1001" and then 1001, while a value outside the int range throws inside the try and
		/// leaves the ID unchanged.
		/// </summary>
		private void AssignID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("ID") )
				return;
			try{ ID = row["ID"] == System.DBNull.Value? ID : Convert.ToInt32( row["ID"].ToString() ); }catch{}
		}

		private void AssignClientID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("ClientID") )
				return;
			// Text columns are copied as their ToString text. DBNull keeps the existing string
			// rather than clearing it, so reusing an instance for a row with a null ClientID
			// leaves the earlier client's value in place.
			try{ ClientID = row["ClientID"] == System.DBNull.Value? ClientID : Convert.ToString( row["ClientID"].ToString() ); }catch{}
		}

		private void AssignGroupName(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("GroupName") )
				return;
			try{ GroupName = row["GroupName"] == System.DBNull.Value? GroupName : Convert.ToString( row["GroupName"].ToString() ); }catch{}
		}

		private void AssignAddress(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("Address") )
				return;
			try{ Address = row["Address"] == System.DBNull.Value? Address : Convert.ToString( row["Address"].ToString() ); }catch{}
		}

		private void AssignCardID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("CardID") )
				return;
			try{ CardID = row["CardID"] == System.DBNull.Value? CardID : Convert.ToString( row["CardID"].ToString() ); }catch{}
		}

		private void AssignGender(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("Gender") )
				return;
			// Gender is a byte, so only 0 to 255 convert. "-1" or "256" throws OverflowException,
			// which is swallowed and leaves Gender unchanged.
			try{ Gender = row["Gender"] == System.DBNull.Value? Gender : Convert.ToByte( row["Gender"].ToString() ); }catch{}
		}

		private void AssignFullName(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("FullName") )
				return;
			// FullName is the last column read. Like the other text columns, it is never converted
			// from a non-null value into anything but its string form, so only a DBNull or a
			// missing column leaves it as it was.
			try{ FullName = row["FullName"] == System.DBNull.Value? FullName : Convert.ToString( row["FullName"].ToString() ); }catch{}
		}

		#endregion
				
		#region Assign From DataRow function

		/// <summary>
		/// This is a no-op for a null or table-less row. The seven helpers are independent, so a
		/// bad value in one column, such as an out-of-range Gender, does not stop FullName or any
		/// other column from being copied.
		/// </summary>
		public void Assign(System.Data.DataRow row) {
			if ( row == null || row.Table == null )
				return;

			AssignID( row );
			AssignClientID( row );
			AssignGroupName( row );
			AssignAddress( row );
			AssignCardID( row );
			AssignGender( row );
			AssignFullName( row );
		}
		
		#endregion
	}
}
