/*
 * Represents a row of the PiorityModeOption table as an abstract record with an integer key and
 * three text columns, each bound to its column by attribute and marked for automatic
 * implementation. Assign copies a DataRow into the instance by calling one private helper per
 * column. Each helper leaves its property untouched when the column is missing, holds DBNull or
 * fails to convert.
 */
using System;
using System.ComponentModel;
using SysLib.Design;
using SysLib.ORM;

namespace TelreTor.Domains {
	/// <summary>
	/// This object represents the properties and behavior of a PiorityModeOption.
	/// </summary>
	[TableName("PiorityModeOption")]
	[AutoImplement]
	public abstract class PiorityModeOption {
		#region Properties 
		/// <summary>
		/// Get/Set PiorityModeOptionID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		/// </summary>
		[Category("Members")]
		[Description("Get/Set PiorityModeOptionID.(note: column information [Key][NOT NULL][AUTONUMBER] )")]
		[ColumnName("PiorityModeOptionID")]
		[GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue")]
		[AutoImplement]
		public abstract int PiorityModeOptionID { get; set; }
		
		/// <summary>
		/// Get/Set SlideNameX.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set SlideNameX.")]
		[ColumnName("SlideNameX")]
		[AutoImplement]
		public abstract string SlideNameX { get; set; }
		
		/// <summary>
		/// Get/Set SlideNameY.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set SlideNameY.")]
		[ColumnName("SlideNameY")]
		[AutoImplement]
		public abstract string SlideNameY { get; set; }
		
		/// <summary>
		/// Get/Set QuestionGroupName.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionGroupName.")]
		[ColumnName("QuestionGroupName")]
		[AutoImplement]
		public abstract string QuestionGroupName { get; set; }




		#endregion 

		#region construct functions
		/// <summary>
		/// This is a empty construct function.
		/// </summary>
		public PiorityModeOption() {
		}
		
		/// <summary>
		/// This is a destroy function.
		/// </summary>
		~PiorityModeOption() {
		}

		
		#endregion
		
		#region inner functions
		/// <summary>
		/// A non-numeric value such as "abc" makes Convert.ToInt32 throw. The empty catch discards
		/// the exception, so the key keeps its previous value and Assign carries on with the text
		/// columns.
		/// </summary>
		private void AssignPiorityModeOptionID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("PiorityModeOptionID") )
				return;
			try{ PiorityModeOptionID = row["PiorityModeOptionID"] == System.DBNull.Value? PiorityModeOptionID : Convert.ToInt32( row["PiorityModeOptionID"].ToString() ); }catch{}
		}

		private void AssignSlideNameX(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("SlideNameX") )
				return;
			// Text columns are taken from the value's ToString, so a non-string column still
			// yields text; for example, a numeric 7 becomes "7". Convert.ToString on that string
			// returns it as is.
			try{ SlideNameX = row["SlideNameX"] == System.DBNull.Value? SlideNameX : Convert.ToString( row["SlideNameX"].ToString() ); }catch{}
		}

		private void AssignSlideNameY(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("SlideNameY") )
				return;
			// DBNull keeps the existing SlideNameY rather than clearing it. If the instance is
			// reused for a row whose column is null, the earlier row's name stays in place.
			try{ SlideNameY = row["SlideNameY"] == System.DBNull.Value? SlideNameY : Convert.ToString( row["SlideNameY"].ToString() ); }catch{}
		}

		private void AssignQuestionGroupName(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionGroupName") )
				return;
			try{ QuestionGroupName = row["QuestionGroupName"] == System.DBNull.Value? QuestionGroupName : Convert.ToString( row["QuestionGroupName"].ToString() ); }catch{}
		}

		#endregion
				
		#region Assign From DataRow function

		/// <summary>
		/// Returns without change for a null row or a row detached from any table. Otherwise every
		/// helper gets the same row, and because each one guards and catches on its own, conversion
		/// failures never escape this call.
		/// </summary>
		public void Assign(System.Data.DataRow row) {
			if ( row == null || row.Table == null )
				return;

			AssignPiorityModeOptionID( row );
			AssignSlideNameX( row );
			AssignSlideNameY( row );
			AssignQuestionGroupName( row );
		}
		
		#endregion
	}
}
