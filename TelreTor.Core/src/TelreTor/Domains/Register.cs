/*
 * Maps one row of the Register table onto properties and loads them from a DataRow through Assign.
 * Assign calls a per-column helper for each property in turn. Every helper converts the cell
 * through its string form into the property's type. An absent column, a DBNull cell or a
 * conversion error leaves that property as it was. Concrete subtypes must supply storage for the
 * abstract properties.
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
    /// Register
    /// </summary>
    [AutoImplement, TableName("Register")]
    public abstract class Register
    {
		/// <summary>
		/// Described as the autonumber key. Assign parses it from the cell's text with
		/// Convert.ToInt32, so "45" gives 45, while non-integer text is swallowed and the value
		/// stays.
		/// </summary>
		[Category("Members"), Description("Get/Set RegisterID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), ColumnName("RegisterID"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement]
		public abstract int RegisterID { get; set; }

		[Category("Members"), Description("Get/Set RegisterRowID."), ColumnName("RegisterRowID"), AutoImplement]
		public abstract string RegisterRowID { get; set; }

		[Category("Members"), Description("Get/Set ClientID."), ColumnName("ClientID"), AutoImplement]
		public abstract string ClientID { get; set; }

		[Category("Members"), Description("Get/Set GroupName."), ColumnName("GroupName"), AutoImplement]
		public abstract string GroupName { get; set; }

		[Category("Members"), Description("Get/Set Address."), ColumnName("Address"), AutoImplement]
		public abstract string Address { get; set; }

		[Category("Members"), Description("Get/Set CardID."), ColumnName("CardID"), AutoImplement]
		public abstract string CardID { get; set; }

		/// <summary>
		/// A byte, so the cell text must parse to 0..255. "256" overflows, the exception is caught
		/// and Gender is unchanged.
		/// </summary>
		[Category("Members"), Description("Get/Set Gender."), ColumnName("Gender"), AutoImplement]
		public abstract byte Gender { get; set; }

		[Category("Members"), Description("Get/Set FullName."), ColumnName("FullName"), AutoImplement]
		public abstract string FullName { get; set; }

		/// <summary>
		/// Loaded by Convert.ToDateTime from the cell's default ToString text, both under the
		/// current culture. That text has no fractional seconds, so 10:15:30.750 is read back as
		/// 10:15:30.
		/// </summary>
		[Category("Members"), Description("Get/Set LastUpdated."), ColumnName("LastUpdated"), AutoImplement]
		public abstract DateTime LastUpdated { get; set; }

		[Category("Members"), Description("Get/Set Teams."), ColumnName("Teams"), AutoImplement]
		public abstract string Teams { get; set; }

		public Register() {
		}

		~Register() {
		}
		
    #region Public Methods

		
		#region Assign RegisterID
		private void AssignRegisterID(DataRow row) {
			// Skips this property when the row, its table or the RegisterID column is missing, so
			// rows from narrower queries still load.
			if(row == null || row.Table == null || !row.Table.Columns.Contains("RegisterID")) {
				return;
			}
			try{
				// A DBNull cell keeps the current RegisterID instead of writing zero.
				this.RegisterID = row["RegisterID"] == DBNull.Value? this.RegisterID : Convert.ToInt32(row["RegisterID"].ToString());
			} catch {		}
		}
		#endregion
		
		#region Assign RegisterRowID
		private void AssignRegisterRowID(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("RegisterRowID")) {
				return;
			}
			try{
				// The string conversion returns the cell's ToString text unchanged, so
				// RegisterRowID receives that exact text.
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
		
		#region Assign Gender
		private void AssignGender(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("Gender")) {
				return;
			}
			try{
				this.Gender = row["Gender"] == DBNull.Value? this.Gender : Convert.ToByte(row["Gender"].ToString());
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
		
		#region Assign LastUpdated
		private void AssignLastUpdated(DataRow row) {
			if(row == null || row.Table == null || !row.Table.Columns.Contains("LastUpdated")) {
				return;
			}
			try{
				// A DBNull date leaves LastUpdated untouched. An unparsable value throws inside
				// the try and is dropped the same way.
				this.LastUpdated = row["LastUpdated"] == DBNull.Value? this.LastUpdated : Convert.ToDateTime(row["LastUpdated"].ToString());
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
		/// Runs every helper in declaration order. The helpers are independent, so the order does
		/// not change the result, and a failure in one, such as a bad Gender, does not block
		/// FullName or Teams.
		/// </summary>
		public void Assign(DataRow row) {
			// Without a row or an owning table there is nothing to read, so the object is left as
			// is.
			if(row == null || row.Table == null) {
				return;
			}
			AssignRegisterID(row);
			AssignRegisterRowID(row);
			AssignClientID(row);
			AssignGroupName(row);
			AssignAddress(row);
			AssignCardID(row);
			AssignGender(row);
			AssignFullName(row);
			AssignLastUpdated(row);
			AssignTeams(row);
		}

		#endregion
    }
}
