/*
 * Loads one row of the Question table into an abstract record that links a question to a
 * presentation by PresentationRowID and to a slide by name and index. Assign rejects a null row or
 * a row with no table, then calls one helper per column. Each helper skips missing columns, keeps
 * the current value on DBNull, unboxes the field directly and swallows failures, so the property
 * is left unchanged.
 */
using System;
using System.ComponentModel;
using System.Data;

using SysLib.ORM;
using SysLib.Design;

namespace TelreTor.Domains.V1
{
	[AutoImplement(), TableName("Question")]
	public abstract class Question
	{
		///<summary>
		///Get/Set QuestionID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		///</summary>
		[ColumnName("QuestionID"), Category("Members"), Description("Get/Set QuestionID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement()]
		public abstract System.Int32 QuestionID{get; set;}

		///<summary>
		///Get/Set QuestionRowID.
		///</summary>
		[ColumnName("QuestionRowID"), Category("Members"), Description("Get/Set QuestionRowID."), AutoImplement()]
		public abstract System.String QuestionRowID{get; set;}

		///<summary>
		///Get/Set PresentationRowID.
		///</summary>
		[ColumnName("PresentationRowID"), Category("Members"), Description("Get/Set PresentationRowID."), AutoImplement()]
		public abstract System.String PresentationRowID{get; set;}

		///<summary>
		///Get/Set SlideName.
		///</summary>
		[ColumnName("SlideName"), Category("Members"), Description("Get/Set SlideName."), AutoImplement()]
		public abstract System.String SlideName{get; set;}

		///<summary>
		///Get/Set SlideIndex.
		///</summary>
		[ColumnName("SlideIndex"), Category("Members"), Description("Get/Set SlideIndex."), AutoImplement()]
		public abstract System.Int32 SlideIndex{get; set;}

		///<summary>
		///Get/Set SortOrder.
		///</summary>
		[ColumnName("SortOrder"), Category("Members"), Description("Get/Set SortOrder."), AutoImplement()]
		public abstract System.Int16 SortOrder{get; set;}

		#region Constructors

		///<summary>
		///class constructor.
		///</summary>
		public Question() {}

		///<summary>
		///class destructor.
		///</summary>
		~Question() {}

		#endregion //Constructors

		#region Helper Methods

		/// <summary>
		/// The unboxing cast requires a boxed Int32; a long or decimal column holding the same
		/// number throws, and the catch leaves QuestionID untouched.
		/// </summary>
		private void AssignQuestionID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionID"))
				return;

			try {
				QuestionID = (row["QuestionID"] == System.DBNull.Value) ? QuestionID : (System.Int32)row["QuestionID"];
			} catch {}
		}

		private void AssignQuestionRowID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("QuestionRowID"))
				return;

			try {
				QuestionRowID = (row["QuestionRowID"] == System.DBNull.Value) ? QuestionRowID : (System.String)row["QuestionRowID"];
			} catch {}
		}

		private void AssignPresentationRowID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("PresentationRowID"))
				return;

			try {
				PresentationRowID = (row["PresentationRowID"] == System.DBNull.Value) ? PresentationRowID : (System.String)row["PresentationRowID"];
			} catch {}
		}

		private void AssignSlideName(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("SlideName"))
				return;

			try {
				SlideName = (row["SlideName"] == System.DBNull.Value) ? SlideName : (System.String)row["SlideName"];
			} catch {}
		}

		private void AssignSlideIndex(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("SlideIndex"))
				return;

			try {
				// SlideIndex is taken as stored; nothing here checks it against the slides of the
				// presentation.
				SlideIndex = (row["SlideIndex"] == System.DBNull.Value) ? SlideIndex : (System.Int32)row["SlideIndex"];
			} catch {}
		}

		private void AssignSortOrder(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("SortOrder"))
				return;

			try {
				// Needs exactly a boxed Int16: a SortOrder column delivered as Int32, for example
				// 4, fails the cast, and the current SortOrder stays.
				SortOrder = (row["SortOrder"] == System.DBNull.Value) ? SortOrder : (System.Int16)row["SortOrder"];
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
			// Returning early leaves every property as it was for a null row or one with no table.
			if (row == null || row.Table == null)
				return;

			// The helpers write separate properties and trap their own errors, so the sequence has
			// no effect on the outcome.
			AssignQuestionID(row);
			AssignQuestionRowID(row);
			AssignPresentationRowID(row);
			AssignSlideName(row);
			AssignSlideIndex(row);
			AssignSortOrder(row);
		}

		#endregion //Public Methods

	} // End Of Domain.

} // End Of Namespace
