/*
 * Maps one row of the RegisterAnswer table onto properties and fills them from a DataRow. Assign
 * calls one private helper per column. Each helper checks that the column exists, skips DBNull
 * cells, and parses the cell's text into the property's type. A failed parse is caught and leaves
 * the property unchanged. No property is marked as a key here. Concrete subtypes must provide
 * storage for the abstract properties.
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
    /// RegisterAnswer
    /// </summary>
    [AutoImplement, TableName("RegisterAnswer")]
    public abstract class RegisterAnswer
    {
		[Category("Members"), Description("Get/Set RegisterRowID."), ColumnName("RegisterRowID"), AutoImplement]
		public abstract string RegisterRowID { get; set; }

		[Category("Members"), Description("Get/Set ClientID."), ColumnName("ClientID"), AutoImplement]
		public abstract string ClientID { get; set; }

		[Category("Members"), Description("Get/Set FullName."), ColumnName("FullName"), AutoImplement]
		public abstract string FullName { get; set; }

		[Category("Members"), Description("Get/Set CardID."), ColumnName("CardID"), AutoImplement]
		public abstract string CardID { get; set; }

		[Category("Members"), Description("Get/Set GroupName."), ColumnName("GroupName"), AutoImplement]
		public abstract string GroupName { get; set; }

		[Category("Members"), Description("Get/Set Address."), ColumnName("Address"), AutoImplement]
		public abstract string Address { get; set; }

		/// <summary>
		/// A decimal filled by Convert.ToDecimal from the cell's text. Formatting and parsing share
		/// the current culture, so a decimal cell such as 3.25 round-trips exactly.
		/// </summary>
		[Category("Members"), Description("Get/Set AnswerValue."), ColumnName("AnswerValue"), AutoImplement]
		public abstract decimal AnswerValue { get; set; }

		[Category("Members"), Description("Get/Set QuestionRowID."), ColumnName("QuestionRowID"), AutoImplement]
		public abstract string QuestionRowID { get; set; }

		/// <summary>
		/// An int parsed from text. "7" gives 7, but "7.0" throws FormatException, which is
		/// swallowed, so AnswerNo keeps its earlier value.
		/// </summary>
		[Category("Members"), Description("Get/Set AnswerNo."), ColumnName("AnswerNo"), AutoImplement]
		public abstract int AnswerNo { get; set; }

		/// <summary>
		/// Held as text. Assign copies the cell's ToString output verbatim and does no time
		/// parsing.
		/// </summary>
		[Category("Members"), Description("Get/Set Difftime."), ColumnName("Difftime"), AutoImplement]
		public abstract string Difftime { get; set; }

		[Category("Members"), Description("Get/Set Teams."), ColumnName("Teams"), AutoImplement]
		public abstract string Teams { get; set; }

		public RegisterAnswer() {
		}

		~RegisterAnswer() {
		}
		
    #region Public Methods

		
		#region Assign RegisterRowID
		/// <summary>
		/// Leaves RegisterRowID alone when there is no row, no table, or no RegisterRowID column,
		/// so partial result sets load without error.
		/// </summary>
		private void AssignRegisterRowID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("RegisterRowID")) {
				return;
			}
			try{
				// DBNull keeps the existing value. Otherwise Convert.ToString of the
				// already-formatted text returns the same string.
				this.RegisterRowID = row["RegisterRowID"] == DBNull.Value? this.RegisterRowID : Convert.ToString(row["RegisterRowID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign ClientID
		private void AssignClientID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("ClientID")) {
				return;
			}
			try{
				this.ClientID = row["ClientID"] == DBNull.Value? this.ClientID : Convert.ToString(row["ClientID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign FullName
		private void AssignFullName(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("FullName")) {
				return;
			}
			try{
				this.FullName = row["FullName"] == DBNull.Value? this.FullName : Convert.ToString(row["FullName"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign CardID
		private void AssignCardID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("CardID")) {
				return;
			}
			try{
				this.CardID = row["CardID"] == DBNull.Value? this.CardID : Convert.ToString(row["CardID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign GroupName
		private void AssignGroupName(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("GroupName")) {
				return;
			}
			try{
				this.GroupName = row["GroupName"] == DBNull.Value? this.GroupName : Convert.ToString(row["GroupName"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign Address
		private void AssignAddress(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("Address")) {
				return;
			}
			try{
				this.Address = row["Address"] == DBNull.Value? this.Address : Convert.ToString(row["Address"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign AnswerValue
		private void AssignAnswerValue(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("AnswerValue")) {
				return;
			}
			try{
				// A text cell holding a number written for a different culture, such as "3,25"
				// under a culture that uses '.', may fail to parse or parse differently. On
				// failure AnswerValue stays unchanged.
				this.AnswerValue = row["AnswerValue"] == DBNull.Value? this.AnswerValue : Convert.ToDecimal(row["AnswerValue"].ToString());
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
		
		#region Assign AnswerNo
		private void AssignAnswerNo(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("AnswerNo")) {
				return;
			}
			try{
				// The cell is formatted with ToString and then parsed as Int32, so values outside
				// the int range overflow and are dropped.
				this.AnswerNo = row["AnswerNo"] == DBNull.Value? this.AnswerNo : Convert.ToInt32(row["AnswerNo"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign Difftime
		private void AssignDifftime(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("Difftime")) {
				return;
			}
			try{
				// Difftime stays a string, so whatever text the cell holds is stored with no
				// validation.
				this.Difftime = row["Difftime"] == DBNull.Value? this.Difftime : Convert.ToString(row["Difftime"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign Teams
		private void AssignTeams(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("Teams")) {
				return;
			}
			try{
				this.Teams = row["Teams"] == DBNull.Value? this.Teams : Convert.ToString(row["Teams"].ToString());
			} catch {		}
		}
		#endregion
		
		/// <summary>
		/// Calls each helper once in declaration order. Every helper works only on its own property
		/// and catches its own errors, so one unreadable cell cannot prevent the others from
		/// loading.
		/// </summary>
		public void Assign(DataRow row) {
			// With a null row or no owning table, Assign returns and the object keeps all its
			// values.
			if(row == null || row.Table == null) {
				return;
			}
			AssignRegisterRowID(row);
			AssignClientID(row);
			AssignFullName(row);
			AssignCardID(row);
			AssignGroupName(row);
			AssignAddress(row);
			AssignAnswerValue(row);
			AssignQuestionRowID(row);
			AssignAnswerNo(row);
			AssignDifftime(row);
			AssignTeams(row);
		}

		#endregion
    }
}
