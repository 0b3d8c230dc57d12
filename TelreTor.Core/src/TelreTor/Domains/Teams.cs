/*
 * Teams is an abstract record for the Teams table whose properties carry column names. Assign
 * copies a DataRow into it one property at a time. Each helper checks that its column exists,
 * keeps the old value on a null cell and swallows conversion errors.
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
    /// Teams
    /// </summary>
    [AutoImplement, TableName("Teams")]
    public abstract class Teams
    {
		/// <summary>
		/// TeamID is marked as an autonumber key, yet AssignTeamID still overwrites it whenever the
		/// row holds a parsable value.
		/// </summary>
		[Category("Members"), Description("Get/Set TeamID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), ColumnName("TeamID"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement]
		public abstract int TeamID { get; set; }

		[Category("Members"), Description("Get/Set TeamName."), ColumnName("TeamName"), AutoImplement]
		public abstract string TeamName { get; set; }

		[Category("Members"), Description("Get/Set Bonus."), ColumnName("Bonus"), AutoImplement]
		public abstract string Bonus { get; set; }

		public Teams() {
		}

		/// <summary>
		/// The empty finalizer does no cleanup but still routes every instance through
		/// finalization.
		/// </summary>
		~Teams() {
		}
		
    #region Public Methods

		
		#region Assign TeamID
		private void AssignTeamID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("TeamID")) {
				return;
			}
			try{
				// The cell is parsed from its text, so "7" gives 7. "7.0" or a value beyond Int32
				// throws, and TeamID keeps its earlier value.
				this.TeamID = row["TeamID"] == DBNull.Value? this.TeamID : Convert.ToInt32(row["TeamID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign TeamName
		private void AssignTeamName(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("TeamName")) {
				return;
			}
			try{
				this.TeamName = row["TeamName"] == DBNull.Value? this.TeamName : Convert.ToString(row["TeamName"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign Bonus
		private void AssignBonus(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("Bonus")) {
				return;
			}
			try{
				// Bonus is stored as text and never parsed here, so "abc" is accepted as readily
				// as "10".
				this.Bonus = row["Bonus"] == DBNull.Value? this.Bonus : Convert.ToString(row["Bonus"].ToString());
			} catch {		}
		}
		#endregion
		
		/// <summary>
		/// Absent columns, null cells and failed conversions each leave their property as it was,
		/// and no exception leaves this method.
		/// </summary>
		public void Assign(DataRow row) {
			if(row == null || row.Table == null) {
				return;
			}
			// Helpers run independently in this order, so one failing column never stops the rest.
			AssignTeamID(row);
			AssignTeamName(row);
			AssignBonus(row);
		}

		#endregion
    }
}
