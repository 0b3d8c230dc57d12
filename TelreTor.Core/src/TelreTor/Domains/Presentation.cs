/*
 * Models one Presentation row with an identity key, a full file name, a row identifier and a short
 * sort order, all abstract column properties bound by attribute for an auto-implemented subclass.
 * Assign pulls these from a DataRow through one guarded helper per column. Missing, null or
 * unconvertible columns keep their current values.
 */
using System;
using System.ComponentModel;
using SysLib.Design;
using SysLib.ORM;

namespace TelreTor.Domains {
	/// <summary>
	/// This object represents the properties and behavior of a Presentation.
	/// </summary>
	[TableName("Presentation")]
	[AutoImplement]
	public abstract class Presentation {
		#region Properties 
		/// <summary>
		/// Get/Set PresentationID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		/// </summary>
		[Category("Members")]
		[Description("Get/Set PresentationID.(note: column information [Key][NOT NULL][AUTONUMBER] )")]
		[ColumnName("PresentationID")]
		[GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue")]
		[AutoImplement]
		public abstract int PresentationID { get; set; }
		
		/// <summary>
		/// Get/Set PPTFullFileName.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set PPTFullFileName.")]
		[ColumnName("PPTFullFileName")]
		[AutoImplement]
		public abstract string PPTFullFileName { get; set; }
		
		/// <summary>
		/// Get/Set PresentationRowID.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set PresentationRowID.")]
		[ColumnName("PresentationRowID")]
		[AutoImplement]
		public abstract string PresentationRowID { get; set; }
		
		/// <summary>
		/// Get/Set SortOrder.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set SortOrder.")]
		[ColumnName("SortOrder")]
		[AutoImplement]
		public abstract short SortOrder { get; set; }




		#endregion 

		#region construct functions
		/// <summary>
		/// This is a empty construct function.
		/// </summary>
		public Presentation() {
		}
		
		/// <summary>
		/// This is a destroy function.
		/// </summary>
		~Presentation() {
		}

		
		#endregion
		
		#region inner functions
		private void AssignPresentationID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("PresentationID") )
				return;
			// DBNull keeps the existing key. Otherwise the value's text is parsed with
			// Convert.ToInt32, and any exception is discarded, so a malformed key leaves
			// PresentationID as it was.
			try{ PresentationID = row["PresentationID"] == System.DBNull.Value? PresentationID : Convert.ToInt32( row["PresentationID"].ToString() ); }catch{}
		}

		private void AssignPPTFullFileName(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("PPTFullFileName") )
				return;
			// The file name is copied as the column's text, unchanged apart from the ToString
			// call. DBNull keeps whatever name the instance already held.
			try{ PPTFullFileName = row["PPTFullFileName"] == System.DBNull.Value? PPTFullFileName : Convert.ToString( row["PPTFullFileName"].ToString() ); }catch{}
		}

		private void AssignPresentationRowID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("PresentationRowID") )
				return;
			try{ PresentationRowID = row["PresentationRowID"] == System.DBNull.Value? PresentationRowID : Convert.ToString( row["PresentationRowID"].ToString() ); }catch{}
		}

		private void AssignSortOrder(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("SortOrder") )
				return;
			// SortOrder is a short, so only -32768 to 32767 convert. A stored 40000 overflows, the
			// catch hides it, and the previous order stays.
			try{ SortOrder = row["SortOrder"] == System.DBNull.Value? SortOrder : Convert.ToInt16( row["SortOrder"].ToString() ); }catch{}
		}

		#endregion
				
		#region Assign From DataRow function

		/// <summary>
		/// Nothing happens for a null or table-less row. Otherwise the four helpers run, and
		/// because each catches its own errors, a bad SortOrder does not undo the key, file name
		/// and row identifier already copied.
		/// </summary>
		public void Assign(System.Data.DataRow row) {
			if ( row == null || row.Table == null )
				return;

			AssignPresentationID( row );
			AssignPPTFullFileName( row );
			AssignPresentationRowID( row );
			AssignSortOrder( row );
		}
		
		#endregion
	}
}
