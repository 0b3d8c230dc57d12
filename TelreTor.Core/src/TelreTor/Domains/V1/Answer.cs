/*
 * Loads one row of the Answer table into an abstract record whose six properties name their
 * columns through attributes. Assign checks that the row is non-null and has a table, then runs
 * one helper per column. Each helper skips a missing column, keeps the current value on DBNull,
 * casts the raw field directly and swallows any failure, so the property stays unchanged.
 */
using System;
using System.ComponentModel;
using System.Data;

using SysLib.ORM;
using SysLib.Design;

namespace TelreTor.Domains.V1
{
	[AutoImplement(), TableName("Answer")]
	public abstract class Answer
	{
		///<summary>
		///Get/Set AnswerID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		///</summary>
		[ColumnName("AnswerID"), Category("Members"), Description("Get/Set AnswerID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement()]
		public abstract System.Int32 AnswerID{get; set;}

		///<summary>
		///Get/Set QuestionRowID.
		///</summary>
		[ColumnName("QuestionRowID"), Category("Members"), Description("Get/Set QuestionRowID."), AutoImplement()]
		public abstract System.String QuestionRowID{get; set;}

		///<summary>
		///Get/Set RegisterRowID.
		///</summary>
		[ColumnName("RegisterRowID"), Category("Members"), Description("Get/Set RegisterRowID."), AutoImplement()]
		public abstract System.String RegisterRowID{get; set;}

		///<summary>
		///Get/Set AnswerValue.
		///</summary>
		[ColumnName("AnswerValue"), Category("Members"), Description("Get/Set AnswerValue."), AutoImplement()]
		public abstract System.Int32 AnswerValue{get; set;}

		///<summary>
		///Get/Set CreateDate.
		///</summary>
		[ColumnName("CreateDate"), Category("Members"), Description("Get/Set CreateDate."), AutoImplement()]
		public abstract System.DateTime CreateDate{get; set;}

		///<summary>
		///Get/Set EditDate.
		///</summary>
		[ColumnName("EditDate"), Category("Members"), Description("Get/Set EditDate."), AutoImplement()]
		public abstract System.DateTime EditDate{get; set;}

		#region Constructors

		///<summary>
		///class constructor.
		///</summary>
		public Answer() {}

		///<summary>
		///class destructor.
		///</summary>
		~Answer() {}

		#endregion //Constructors

		#region Helper Methods

		private void AssignAnswerID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("AnswerID"))
				return;

			try {
				// Unlike a Convert-based parse, this unboxing cast needs the field to hold exactly
				// an Int32. A column typed Int64 holding 5 throws InvalidCastException, which the
				// empty catch absorbs, leaving AnswerID as it was.
				AnswerID = (row["AnswerID"] == System.DBNull.Value) ? AnswerID : (System.Int32)row["AnswerID"];
			} catch {}
		}

		private void AssignQuestionRowID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionRowID"))
				return;

			try {
				// A field holding anything other than a string, such as a number, fails the cast
				// and leaves QuestionRowID untouched.
				QuestionRowID = (row["QuestionRowID"] == System.DBNull.Value) ? QuestionRowID : (System.String)row["QuestionRowID"];
			} catch {}
		}

		private void AssignRegisterRowID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("RegisterRowID"))
				return;

			try {
				RegisterRowID = (row["RegisterRowID"] == System.DBNull.Value) ? RegisterRowID : (System.String)row["RegisterRowID"];
			} catch {}
		}

		private void AssignAnswerValue(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("AnswerValue"))
				return;

			try {
				// AnswerValue is an Int32 here, so a decimal-typed column fails the cast and is
				// ignored.
				AnswerValue = (row["AnswerValue"] == System.DBNull.Value) ? AnswerValue : (System.Int32)row["AnswerValue"];
			} catch {}
		}

		private void AssignCreateDate(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("CreateDate"))
				return;

			try {
				// The DateTime is taken as stored, with no adjustment of its kind or time zone.
				CreateDate = (row["CreateDate"] == System.DBNull.Value) ? CreateDate : (System.DateTime)row["CreateDate"];
			} catch {}
		}

		private void AssignEditDate(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("EditDate"))
				return;

			try {
				EditDate = (row["EditDate"] == System.DBNull.Value) ? EditDate : (System.DateTime)row["EditDate"];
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
			if (row == null || row.Table == null)
				return;

			// Each helper writes a different property and handles its own errors, so order affects
			// nothing, and a failed cast in one does not stop the others.
			AssignAnswerID(row);
			AssignQuestionRowID(row);
			AssignRegisterRowID(row);
			AssignAnswerValue(row);
			AssignCreateDate(row);
			AssignEditDate(row);
		}

		#endregion //Public Methods

	} // End Of Domain.

} // End Of Namespace
