/*
 * Holds one row of the QuestionItem table as typed properties and loads them from an ADO.NET
 * DataRow. The class and its properties are abstract, so a concrete subtype must supply the
 * property storage. Each property's ColumnName attribute matches the string its private helper
 * reads. Assign calls one helper per property. Each helper turns the cell into text and parses
 * that text into the property's type. The property is left unchanged when the column is absent,
 * the cell is DBNull or the parse throws.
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
    /// QuestionItem
    /// </summary>
    [AutoImplement, TableName("QuestionItem")]
    public abstract class QuestionItem
    {
		/// <summary>
		/// Marked as the autonumber key by its description. Assign parses it with Convert.ToInt32
		/// from the cell's text, so "12" gives 12. Text such as "12.0" throws FormatException,
		/// which is swallowed, and ItemID keeps its earlier value.
		/// </summary>
		[Category("Members"), Description("Get/Set ItemID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), ColumnName("ItemID"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement]
		public abstract int ItemID { get; set; }

		[Category("Members"), Description("Get/Set ItemRowID."), ColumnName("ItemRowID"), AutoImplement]
		public abstract string ItemRowID { get; set; }

		[Category("Members"), Description("Get/Set QuestionRowID."), ColumnName("QuestionRowID"), AutoImplement]
		public abstract string QuestionRowID { get; set; }

		[Category("Members"), Description("Get/Set ShapeName."), ColumnName("ShapeName"), AutoImplement]
		public abstract string ShapeName { get; set; }

		[Category("Members"), Description("Get/Set DisplayText."), ColumnName("DisplayText"), AutoImplement]
		public abstract string DisplayText { get; set; }

		/// <summary>
		/// A short, so the Convert.ToInt16 in Assign accepts only -32768 to 32767. A cell reading
		/// 40000 overflows, the exception is caught and LineIndex stays as it was.
		/// </summary>
		[Category("Members"), Description("Get/Set LineIndex."), ColumnName("LineIndex"), AutoImplement]
		public abstract short LineIndex { get; set; }

		[Category("Members"), Description("Get/Set BulletType."), ColumnName("BulletType"), AutoImplement]
		public abstract int BulletType { get; set; }

		[Category("Members"), Description("Get/Set StartNumber."), ColumnName("StartNumber"), AutoImplement]
		public abstract int StartNumber { get; set; }

		[Category("Members"), Description("Get/Set CurrentNumber."), ColumnName("CurrentNumber"), AutoImplement]
		public abstract int CurrentNumber { get; set; }

		/// <summary>
		/// A byte, so the cell text must parse to 0..255. For example, "300" overflows and the old
		/// value is kept.
		/// </summary>
		[Category("Members"), Description("Get/Set ItemType."), ColumnName("ItemType"), AutoImplement]
		public abstract byte ItemType { get; set; }

		/// <summary>
		/// Read back with Convert.ToDecimal from the cell's ToString text. Both use the current
		/// culture, so a decimal cell holding 2.5 becomes "2.5" and then 2.5 again.
		/// </summary>
		[Category("Members"), Description("Get/Set ChoiceValue."), ColumnName("ChoiceValue"), AutoImplement]
		public abstract decimal ChoiceValue { get; set; }

		[Category("Members"), Description("Get/Set SortOrder."), ColumnName("SortOrder"), AutoImplement]
		public abstract short SortOrder { get; set; }

		public QuestionItem() {
		}

		~QuestionItem() {
		}
		
    #region Public Methods

		
		#region Assign ItemID
		private void AssignItemID(DataRow row) {
			// Returns without touching ItemID when there is no row, the row has no owning table,
			// or the table lacks this column. This lets a result set with only some columns be
			// loaded.
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ItemID")) {
				return;
			}
			try{
				// DBNull keeps the current ItemID rather than resetting it. Any other value is
				// first formatted as a string and then parsed.
				this.ItemID = row["ItemID"] == DBNull.Value? this.ItemID : Convert.ToInt32(row["ItemID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ItemRowID
		private void AssignItemRowID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ItemRowID")) {
				return;
			}
			try{
				// Convert.ToString of a string returns the same text, so ItemRowID becomes exactly
				// the cell's ToString output; a numeric cell 7 gives "7".
				this.ItemRowID = row["ItemRowID"] == DBNull.Value? this.ItemRowID : Convert.ToString(row["ItemRowID"].ToString());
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
		
		#region Assign DisplayText
		private void AssignDisplayText(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("DisplayText")) {
				return;
			}
			try{
				this.DisplayText = row["DisplayText"] == DBNull.Value? this.DisplayText : Convert.ToString(row["DisplayText"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign LineIndex
		private void AssignLineIndex(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("LineIndex")) {
				return;
			}
			try{
				this.LineIndex = row["LineIndex"] == DBNull.Value? this.LineIndex : Convert.ToInt16(row["LineIndex"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign BulletType
		private void AssignBulletType(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("BulletType")) {
				return;
			}
			try{
				this.BulletType = row["BulletType"] == DBNull.Value? this.BulletType : Convert.ToInt32(row["BulletType"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign StartNumber
		private void AssignStartNumber(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("StartNumber")) {
				return;
			}
			try{
				this.StartNumber = row["StartNumber"] == DBNull.Value? this.StartNumber : Convert.ToInt32(row["StartNumber"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign CurrentNumber
		private void AssignCurrentNumber(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("CurrentNumber")) {
				return;
			}
			try{
				this.CurrentNumber = row["CurrentNumber"] == DBNull.Value? this.CurrentNumber : Convert.ToInt32(row["CurrentNumber"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ItemType
		private void AssignItemType(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ItemType")) {
				return;
			}
			try{
				this.ItemType = row["ItemType"] == DBNull.Value? this.ItemType : Convert.ToByte(row["ItemType"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ChoiceValue
		private void AssignChoiceValue(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ChoiceValue")) {
				return;
			}
			try{
				this.ChoiceValue = row["ChoiceValue"] == DBNull.Value? this.ChoiceValue : Convert.ToDecimal(row["ChoiceValue"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign SortOrder
		private void AssignSortOrder(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("SortOrder")) {
				return;
			}
			try{
				this.SortOrder = row["SortOrder"] == DBNull.Value? this.SortOrder : Convert.ToInt16(row["SortOrder"].ToString());
			} catch {		}
		}
		#endregion
		
		/// <summary>
		/// Fills the properties in declaration order. Each helper touches only its own property and
		/// catches its own errors, so one bad cell does not stop the others and a conversion error
		/// never escapes this call. On a reused object the values overlay: properties whose columns
		/// are missing or null keep what they had before.
		/// </summary>
		public void Assign(DataRow row) {
			// A null row, or one without a table, leaves every property as it is.
			if(row == null || row.Table == null) {
				return;
			}
			AssignItemID(row);
			AssignItemRowID(row);
			AssignQuestionRowID(row);
			AssignShapeName(row);
			AssignDisplayText(row);
			AssignLineIndex(row);
			AssignBulletType(row);
			AssignStartNumber(row);
			AssignCurrentNumber(row);
			AssignItemType(row);
			AssignChoiceValue(row);
			AssignSortOrder(row);
		}

		#endregion
    }
}
