/*
 * Maps one row of the QuestionRegisterAnswer table onto an abstract record whose fourteen
 * properties each name their column through attributes. Assign is the single public entry: it
 * rejects a null row or a row with no table, then calls one private helper per column. Each helper
 * reads its column only when the column exists and is not DBNull, converts the value through its
 * string form, and swallows any failure. A bad column therefore leaves that property as it was and
 * never stops the rest.
 */
using System;
using System.ComponentModel;
using System.Data;

using SysLib.ORM;
using SysLib.Design;

namespace TelreTor.Domains
{
	/// <summary>
	/// Abstract with bodiless properties, so the values live in whatever concrete type implements
	/// them; the helpers only write through those setters.
	/// </summary>
	[AutoImplement(), TableName("QuestionRegisterAnswer")]
	public abstract class QuestionRegisterAnswer
	{
		///<summary>
		///Get/Set SortOrder.
		///</summary>
		[ColumnName("SortOrder"), Category("Members"), Description("Get/Set SortOrder."), AutoImplement()]
		public abstract System.Int16 SortOrder{get; set;}

		///<summary>
		///Get/Set QuestionRowID.
		///</summary>
		[ColumnName("QuestionRowID"), Category("Members"), Description("Get/Set QuestionRowID."), AutoImplement()]
		public abstract System.String QuestionRowID{get; set;}

		///<summary>
		///Get/Set QuestionID.(note: column information [AUTONUMBER] )
		///</summary>
		[ColumnName("QuestionID"), Category("Members"), Description("Get/Set QuestionID.(note: column information [AUTONUMBER] )"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement()]
		public abstract System.Int32 QuestionID{get; set;}

		///<summary>
		///Get/Set QuestionType.
		///</summary>
		[ColumnName("QuestionType"), Category("Members"), Description("Get/Set QuestionType."), AutoImplement()]
		public abstract System.Int16 QuestionType{get; set;}

		///<summary>
		///Get/Set QuestionSubType.
		///</summary>
		[ColumnName("QuestionSubType"), Category("Members"), Description("Get/Set QuestionSubType."), AutoImplement()]
		public abstract System.Int16 QuestionSubType{get; set;}

		///<summary>
		///Get/Set QuestionGroupName.
		///</summary>
		[ColumnName("QuestionGroupName"), Category("Members"), Description("Get/Set QuestionGroupName."), AutoImplement()]
		public abstract System.String QuestionGroupName{get; set;}

		///<summary>
		///Get/Set RegisterRowID.
		///</summary>
		[ColumnName("RegisterRowID"), Category("Members"), Description("Get/Set RegisterRowID."), AutoImplement()]
		public abstract System.String RegisterRowID{get; set;}

		///<summary>
		///Get/Set ClientID.
		///</summary>
		[ColumnName("ClientID"), Category("Members"), Description("Get/Set ClientID."), AutoImplement()]
		public abstract System.String ClientID{get; set;}

		///<summary>
		///Get/Set FullName.
		///</summary>
		[ColumnName("FullName"), Category("Members"), Description("Get/Set FullName."), AutoImplement()]
		public abstract System.String FullName{get; set;}

		///<summary>
		///Get/Set CardID.
		///</summary>
		[ColumnName("CardID"), Category("Members"), Description("Get/Set CardID."), AutoImplement()]
		public abstract System.String CardID{get; set;}

		///<summary>
		///Get/Set GroupName.
		///</summary>
		[ColumnName("GroupName"), Category("Members"), Description("Get/Set GroupName."), AutoImplement()]
		public abstract System.String GroupName{get; set;}

		///<summary>
		///Get/Set Address.
		///</summary>
		[ColumnName("Address"), Category("Members"), Description("Get/Set Address."), AutoImplement()]
		public abstract System.String Address{get; set;}

		///<summary>
		///Get/Set AnswerValue.
		///</summary>
		[ColumnName("AnswerValue"), Category("Members"), Description("Get/Set AnswerValue."), AutoImplement()]
		public abstract System.Decimal AnswerValue{get; set;}

		///<summary>
		///Get/Set AnswerNo.
		///</summary>
		[ColumnName("AnswerNo"), Category("Members"), Description("Get/Set AnswerNo."), AutoImplement()]
		public abstract System.Int32 AnswerNo{get; set;}

		#region Constructors

		///<summary>
		///class constructor.
		///</summary>
		public QuestionRegisterAnswer() {}

		///<summary>
		///class destructor.
		///</summary>
		~QuestionRegisterAnswer() {}

		#endregion //Constructors

		#region Helper Methods

		/// <summary>
		/// Every helper below follows this pattern: a row whose table lacks the column is skipped,
		/// DBNull keeps the current value, and anything else is turned into a string and then
		/// parsed.
		/// </summary>
		private void AssignSortOrder(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("SortOrder"))
				return;

			try {
				// Going through ToString lets any numeric column type work: a boxed int 7 or long
				// 7 both become "7" and then 7. Text like "7.5" throws FormatException and 40000
				// throws OverflowException; the empty catch swallows both, and SortOrder keeps its
				// value.
				SortOrder = (row["SortOrder"] == System.DBNull.Value) ? SortOrder : System.Convert.ToInt16(row["SortOrder"].ToString());
			} catch {}
		}

		private void AssignQuestionRowID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionRowID"))
				return;

			try {
				// Convert.ToString on a string returns that same text, so the value is the field's
				// ToString result; a non-string column such as a number still yields its text
				// form.
				QuestionRowID = (row["QuestionRowID"] == System.DBNull.Value) ? QuestionRowID : System.Convert.ToString(row["QuestionRowID"].ToString());
			} catch {}
		}

		private void AssignQuestionID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionID"))
				return;

			try {
				// QuestionID carries the AUTONUMBER note and an after-insert GenerateMethod
				// attribute, yet here it is overwritten from the row like any other column
				// whenever the row supplies a value.
				QuestionID = (row["QuestionID"] == System.DBNull.Value) ? QuestionID : System.Convert.ToInt32(row["QuestionID"].ToString());
			} catch {}
		}

		private void AssignQuestionType(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionType"))
				return;

			try {
				QuestionType = (row["QuestionType"] == System.DBNull.Value) ? QuestionType : System.Convert.ToInt16(row["QuestionType"].ToString());
			} catch {}
		}

		private void AssignQuestionSubType(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionSubType"))
				return;

			try {
				QuestionSubType = (row["QuestionSubType"] == System.DBNull.Value) ? QuestionSubType : System.Convert.ToInt16(row["QuestionSubType"].ToString());
			} catch {}
		}

		private void AssignQuestionGroupName(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionGroupName"))
				return;

			try {
				QuestionGroupName = (row["QuestionGroupName"] == System.DBNull.Value) ? QuestionGroupName : System.Convert.ToString(row["QuestionGroupName"].ToString());
			} catch {}
		}

		private void AssignRegisterRowID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("RegisterRowID"))
				return;

			try {
				RegisterRowID = (row["RegisterRowID"] == System.DBNull.Value) ? RegisterRowID : System.Convert.ToString(row["RegisterRowID"].ToString());
			} catch {}
		}

		private void AssignClientID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("ClientID"))
				return;

			try {
				ClientID = (row["ClientID"] == System.DBNull.Value) ? ClientID : System.Convert.ToString(row["ClientID"].ToString());
			} catch {}
		}

		private void AssignFullName(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("FullName"))
				return;

			try {
				FullName = (row["FullName"] == System.DBNull.Value) ? FullName : System.Convert.ToString(row["FullName"].ToString());
			} catch {}
		}

		private void AssignCardID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("CardID"))
				return;

			try {
				CardID = (row["CardID"] == System.DBNull.Value) ? CardID : System.Convert.ToString(row["CardID"].ToString());
			} catch {}
		}

		private void AssignGroupName(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("GroupName"))
				return;

			try {
				GroupName = (row["GroupName"] == System.DBNull.Value) ? GroupName : System.Convert.ToString(row["GroupName"].ToString());
			} catch {}
		}

		private void AssignAddress(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("Address"))
				return;

			try {
				Address = (row["Address"] == System.DBNull.Value) ? Address : System.Convert.ToString(row["Address"].ToString());
			} catch {}
		}

		private void AssignAnswerValue(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("AnswerValue"))
				return;

			try {
				// Both ToString and ToDecimal use the current culture, so a decimal 12.5
				// round-trips as "12.5" or "12,5" consistently; text written with another
				// culture's separators may fail, and the catch swallows that failure.
				AnswerValue = (row["AnswerValue"] == System.DBNull.Value) ? AnswerValue : System.Convert.ToDecimal(row["AnswerValue"].ToString());
			} catch {}
		}

		private void AssignAnswerNo(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("AnswerNo"))
				return;

			try {
				// Same Int32 parse as QuestionID: a text value "0012" gives 12, and a value
				// outside the Int32 range is silently ignored.
				AnswerNo = (row["AnswerNo"] == System.DBNull.Value) ? AnswerNo : System.Convert.ToInt32(row["AnswerNo"].ToString());
			} catch {}
		}
		#endregion //Helper Methods

		#region Public Methods
		/// <summary>
		/// Assign a System.Data.DataRow.
		/// </summary>
		/// <param name="row">System.Data.DataRow</param>
		public void Assign(DataRow row)
		{
			// Without a table, the helpers' column checks could not run; returning here leaves
			// every property untouched.
			if (row == null || row.Table == null)
				return;

			// The helpers write disjoint properties and each traps its own exceptions, so the call
			// order does not change the result and one failed column does not block the later
			// ones.
			AssignSortOrder(row);
			AssignQuestionRowID(row);
			AssignQuestionID(row);
			AssignQuestionType(row);
			AssignQuestionSubType(row);
			AssignQuestionGroupName(row);
			AssignRegisterRowID(row);
			AssignClientID(row);
			AssignFullName(row);
			AssignCardID(row);
			AssignGroupName(row);
			AssignAddress(row);
			AssignAnswerValue(row);
			AssignAnswerNo(row);
		}

		#endregion //Public Methods

	} // End Of Domain.

} // End Of Namespace
