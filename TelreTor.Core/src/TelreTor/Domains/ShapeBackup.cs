/*
 * Holds one row of the ShapeBackup table as properties and loads them from a DataRow. Assign calls
 * one private helper per column, in declaration order. Each helper reads the cell's text form and
 * parses it into the property type. A missing column, a DBNull cell or a failed parse leaves that
 * property unchanged. A concrete subtype must supply storage for the abstract properties.
 */
using System;
using System.Data;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.DataAnnotations;

using SysLib.ORM;
using SysLib.Utils;
using SysLib.Design;

namespace TelreTor.Domains
{
    /// <summary>
    /// ShapeBackup
    /// </summary>
    [AutoImplement, TableName("ShapeBackup")]
    public abstract class ShapeBackup
    {
		/// <summary>
		/// Described as the autonumber key. Assign reads it with Convert.ToInt32 from the cell
		/// text, so "9" gives 9 and text that is not an integer is ignored.
		/// </summary>
		[Category("Members"), Description("Get/Set ShapeBackupID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), ColumnName("ShapeBackupID"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement]
		public abstract int ShapeBackupID { get; set; }

		[Category("Members"), Description("Get/Set ShapeBackupRowID."), ColumnName("ShapeBackupRowID"), AutoImplement]
		public abstract string ShapeBackupRowID { get; set; }

		[Category("Members"), Description("Get/Set QuestionRowID."), ColumnName("QuestionRowID"), AutoImplement]
		public abstract string QuestionRowID { get; set; }

		[Category("Members"), Description("Get/Set SlideName."), ColumnName("SlideName"), AutoImplement]
		public abstract string SlideName { get; set; }

		[Category("Members"), Description("Get/Set ShapeName."), ColumnName("ShapeName"), AutoImplement]
		public abstract string ShapeName { get; set; }

		/// <summary>
		/// An int kept apart from ShapeBackupID. Assign parses it from text, so "12" gives 12.
		/// </summary>
		[Category("Members"), Description("Get/Set ShapeId."), ColumnName("ShapeId"), AutoImplement]
		public abstract int ShapeId { get; set; }

		[Category("Members"), Description("Get/Set ShapeText."), ColumnName("ShapeText"), AutoImplement]
		public abstract string ShapeText { get; set; }

		public ShapeBackup() {
		}

		~ShapeBackup() {
		}
		
    #region Public Methods

		
		#region Assign ShapeBackupID
		/// <summary>
		/// Does nothing when the row, its table or the ShapeBackupID column is absent. This lets
		/// rows from queries that omit the key load too.
		/// </summary>
		private void AssignShapeBackupID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ShapeBackupID")) {
				return;
			}
			try{
				this.ShapeBackupID = row["ShapeBackupID"] == DBNull.Value? this.ShapeBackupID : Convert.ToInt32(row["ShapeBackupID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ShapeBackupRowID
		private void AssignShapeBackupRowID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ShapeBackupRowID")) {
				return;
			}
			try{
				this.ShapeBackupRowID = row["ShapeBackupRowID"] == DBNull.Value? this.ShapeBackupRowID : Convert.ToString(row["ShapeBackupRowID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign QuestionRowID
		private void AssignQuestionRowID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("QuestionRowID")) {
				return;
			}
			try{
				this.QuestionRowID = row["QuestionRowID"] == DBNull.Value? this.QuestionRowID : Convert.ToString(row["QuestionRowID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign SlideName
		private void AssignSlideName(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("SlideName")) {
				return;
			}
			try{
				this.SlideName = row["SlideName"] == DBNull.Value? this.SlideName : Convert.ToString(row["SlideName"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ShapeName
		private void AssignShapeName(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ShapeName")) {
				return;
			}
			try{
				this.ShapeName = row["ShapeName"] == DBNull.Value? this.ShapeName : Convert.ToString(row["ShapeName"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ShapeId
		private void AssignShapeId(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ShapeId")) {
				return;
			}
			try{
				// A DBNull ShapeId keeps its current value. Text outside the int range throws
				// OverflowException, which is caught.
				this.ShapeId = row["ShapeId"] == DBNull.Value? this.ShapeId : Convert.ToInt32(row["ShapeId"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ShapeText
		private void AssignShapeText(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ShapeText")) {
				return;
			}
			try{
				// ShapeText receives the cell's ToString text unchanged; a DBNull cell leaves the
				// earlier text in place.
				this.ShapeText = row["ShapeText"] == DBNull.Value? this.ShapeText : Convert.ToString(row["ShapeText"].ToString());
			} catch {		}
		}
		#endregion
		
		/// <summary>
		/// Fills all seven properties one by one. Because each helper swallows its own conversion
		/// errors, this call does not throw on bad data, and a bad cell only leaves its own
		/// property as it was.
		/// </summary>
		public void Assign(DataRow row) {
			if(row == null || row.Table == null) {
				return;
			}
			AssignShapeBackupID(row);
			AssignShapeBackupRowID(row);
			AssignQuestionRowID(row);
			AssignSlideName(row);
			AssignShapeName(row);
			AssignShapeId(row);
			AssignShapeText(row);
		}

		#endregion
    }
}
