/*
 * Maps one row of the OpenedModeOption table onto an abstract record. Its six column properties
 * are abstract, marked AutoImplement and tied to their columns by attribute, so their storage
 * comes from a derived implementation. Assign is the only public entry point. It hands the same
 * DataRow to one private helper per column, and each helper copies and converts its own column
 * independently. A column that is absent, holds DBNull or fails to convert leaves that property at
 * the value it already held, so an instance can be refreshed from a row that carries only some
 * columns.
 */
using System;
using System.ComponentModel;
using SysLib.Design;
using SysLib.ORM;

namespace TelreTor.Domains {
	/// <summary>
	/// This object represents the properties and behavior of a OpenedModeOption.
	/// </summary>
	[TableName("OpenedModeOption")]
	[AutoImplement]
	public abstract class OpenedModeOption {
		#region Properties 
		/// <summary>
		/// Get/Set OpenedModeOptionID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		/// </summary>
		[Category("Members")]
		[Description("Get/Set OpenedModeOptionID.(note: column information [Key][NOT NULL][AUTONUMBER] )")]
		[ColumnName("OpenedModeOptionID")]
		[GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue")]
		[AutoImplement]
		public abstract int OpenedModeOptionID { get; set; }
		
		/// <summary>
		/// Get/Set QuestionRowID.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionRowID.")]
		[ColumnName("QuestionRowID")]
		[AutoImplement]
		public abstract string QuestionRowID { get; set; }
		
		/// <summary>
		/// Get/Set ClassInterval.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set ClassInterval.")]
		[ColumnName("ClassInterval")]
		[AutoImplement]
		public abstract decimal ClassInterval { get; set; }
		
		/// <summary>
		/// Get/Set DecimalPlaces.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set DecimalPlaces.")]
		[ColumnName("DecimalPlaces")]
		[AutoImplement]
		public abstract byte DecimalPlaces { get; set; }
		
		/// <summary>
		/// Get/Set MinAnswer.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set MinAnswer.")]
		[ColumnName("MinAnswer")]
		[AutoImplement]
		public abstract decimal MinAnswer { get; set; }
		
		/// <summary>
		/// Get/Set MaxAnswer.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set MaxAnswer.")]
		[ColumnName("MaxAnswer")]
		[AutoImplement]
		public abstract decimal MaxAnswer { get; set; }




		#endregion 

		#region construct functions
		/// <summary>
		/// This is a empty construct function.
		/// </summary>
		public OpenedModeOption() {
		}
		
		/// <summary>
		/// This is a destroy function.
		/// </summary>
		~OpenedModeOption() {
		}

		
		#endregion
		
		#region inner functions
		/// <summary>
		/// Returns silently when the row has no OpenedModeOptionID column. Otherwise DBNull keeps
		/// the current ID, and any other value goes through its text form into Convert.ToInt32, so
		/// a stored 12 becomes "12" and then 12.
		/// </summary>
		private void AssignOpenedModeOptionID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("OpenedModeOptionID") )
				return;
			// The empty catch swallows conversion errors, so text such as "3.5" (FormatException)
			// or a number beyond the int range leaves the ID unchanged instead of stopping Assign.
			try{ OpenedModeOptionID = row["OpenedModeOptionID"] == System.DBNull.Value? OpenedModeOptionID : Convert.ToInt32( row["OpenedModeOptionID"].ToString() ); }catch{}
		}

		private void AssignQuestionRowID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionRowID") )
				return;
			try{ QuestionRowID = row["QuestionRowID"] == System.DBNull.Value? QuestionRowID : Convert.ToString( row["QuestionRowID"].ToString() ); }catch{}
		}

		private void AssignClassInterval(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("ClassInterval") )
				return;
			// The decimal is round-tripped through ToString and Convert.ToDecimal, and both use
			// the current culture, so the value reads back as stored when both steps run under the
			// same culture.
			try{ ClassInterval = row["ClassInterval"] == System.DBNull.Value? ClassInterval : Convert.ToDecimal( row["ClassInterval"].ToString() ); }catch{}
		}

		private void AssignDecimalPlaces(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("DecimalPlaces") )
				return;
			// Convert.ToByte accepts only 0 to 255, so a stored 300 throws OverflowException; the
			// catch discards it and DecimalPlaces keeps its earlier value.
			try{ DecimalPlaces = row["DecimalPlaces"] == System.DBNull.Value? DecimalPlaces : Convert.ToByte( row["DecimalPlaces"].ToString() ); }catch{}
		}

		private void AssignMinAnswer(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("MinAnswer") )
				return;
			try{ MinAnswer = row["MinAnswer"] == System.DBNull.Value? MinAnswer : Convert.ToDecimal( row["MinAnswer"].ToString() ); }catch{}
		}

		private void AssignMaxAnswer(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("MaxAnswer") )
				return;
			try{ MaxAnswer = row["MaxAnswer"] == System.DBNull.Value? MaxAnswer : Convert.ToDecimal( row["MaxAnswer"].ToString() ); }catch{}
		}

		#endregion
				
		#region Assign From DataRow function

		/// <summary>
		/// A null row, or a row with no owning table, makes the whole call a no-op. The helpers do
		/// not depend on each other, and a failure in one column is caught inside its own helper,
		/// so the remaining columns are still copied.
		/// </summary>
		public void Assign(System.Data.DataRow row) {
			if ( row == null || row.Table == null )
				return;

			AssignOpenedModeOptionID( row );
			AssignQuestionRowID( row );
			AssignClassInterval( row );
			AssignDecimalPlaces( row );
			AssignMinAnswer( row );
			AssignMaxAnswer( row );
		}
		
		#endregion
	}
}
