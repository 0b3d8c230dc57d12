/*
 * Maps a Question row onto an abstract record. Its fourteen columns cover identifiers, slide and
 * group names, ordering, type codes, timing, counters and a sync status, and each property is
 * bound to its column by attribute and marked for auto-implementation. Assign loads the record
 * from a System.Data.DataRow by calling one private helper per column in declaration order. Each
 * helper checks that its column exists, treats DBNull as keep-current, converts the value through
 * its text form and discards any exception. An instance can therefore be refreshed from a row
 * holding only some columns, and the rest keep their earlier values.
 */
using System;
using System.ComponentModel;
using SysLib.Design;
using SysLib.ORM;

namespace TelreTor.Domains {
	/// <summary>
	/// This object represents the properties and behavior of a Question.
	/// </summary>
	[TableName("Question")]
	[AutoImplement]
	public abstract class Question {
		#region Properties 
		/// <summary>
		/// Get/Set QuestionID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionID.(note: column information [Key][NOT NULL][AUTONUMBER] )")]
		[ColumnName("QuestionID")]
		[GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue")]
		[AutoImplement]
		public abstract int QuestionID { get; set; }
		
		/// <summary>
		/// Get/Set QuestionRowID.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionRowID.")]
		[ColumnName("QuestionRowID")]
		[AutoImplement]
		public abstract string QuestionRowID { get; set; }
		
		/// <summary>
		/// Get/Set PresentationRowID.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set PresentationRowID.")]
		[ColumnName("PresentationRowID")]
		[AutoImplement]
		public abstract string PresentationRowID { get; set; }
		
		/// <summary>
		/// Get/Set SlideName.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set SlideName.")]
		[ColumnName("SlideName")]
		[AutoImplement]
		public abstract string SlideName { get; set; }
		
		/// <summary>
		/// Get/Set SortOrder.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set SortOrder.")]
		[ColumnName("SortOrder")]
		[AutoImplement]
		public abstract short SortOrder { get; set; }
		
		/// <summary>
		/// Get/Set QuestionType.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionType.")]
		[ColumnName("QuestionType")]
		[AutoImplement]
		public abstract short QuestionType { get; set; }
		
		/// <summary>
		/// Get/Set QuestionSubType.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionSubType.")]
		[ColumnName("QuestionSubType")]
		[AutoImplement]
		public abstract short QuestionSubType { get; set; }
		
		/// <summary>
		/// Get/Set TimerType.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set TimerType.")]
		[ColumnName("TimerType")]
		[AutoImplement]
		public abstract byte TimerType { get; set; }
		
		/// <summary>
		/// Get/Set TimeInSecond.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set TimeInSecond.")]
		[ColumnName("TimeInSecond")]
		[AutoImplement]
		public abstract int TimeInSecond { get; set; }
		
		/// <summary>
		/// Get/Set QuestionGroupName.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionGroupName.")]
		[ColumnName("QuestionGroupName")]
		[AutoImplement]
		public abstract string QuestionGroupName { get; set; }
		
		/// <summary>
		/// Get/Set CurrTimes.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set CurrTimes.")]
		[ColumnName("CurrTimes")]
		[AutoImplement]
		public abstract byte CurrTimes { get; set; }
		
		/// <summary>
		/// Get/Set PlayCounter.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set PlayCounter.")]
		[ColumnName("PlayCounter")]
		[AutoImplement]
		public abstract int PlayCounter { get; set; }
		
		/// <summary>
		/// Get/Set SyncStatus.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set SyncStatus.")]
		[ColumnName("SyncStatus")]
		[AutoImplement]
		public abstract byte SyncStatus { get; set; }
		
		/// <summary>
		/// Get/Set QuestionTime.
		/// </summary>
		[Category("Members")]
		[Description("Get/Set QuestionTime.")]
		[ColumnName("QuestionTime")]
		[AutoImplement]
		public abstract string QuestionTime { get; set; }




		#endregion 

		#region construct functions
		/// <summary>
		/// This is a empty construct function.
		/// </summary>
		public Question() {
		}
		
		/// <summary>
		/// This is a destroy function.
		/// </summary>
		~Question() {
		}

		
		#endregion
		
		#region inner functions
		private void AssignQuestionID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionID") )
				return;
			// QuestionID is read only when the row has the column and it is non-null. A value like
			// "12" becomes 12, while text that is not a whole number is ignored through the empty
			// catch.
			try{ QuestionID = row["QuestionID"] == System.DBNull.Value? QuestionID : Convert.ToInt32( row["QuestionID"].ToString() ); }catch{}
		}

		private void AssignQuestionRowID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionRowID") )
				return;
			// Row identifiers are copied as the value's ToString text, so even a non-string column
			// type produces a string here.
			try{ QuestionRowID = row["QuestionRowID"] == System.DBNull.Value? QuestionRowID : Convert.ToString( row["QuestionRowID"].ToString() ); }catch{}
		}

		private void AssignPresentationRowID(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("PresentationRowID") )
				return;
			try{ PresentationRowID = row["PresentationRowID"] == System.DBNull.Value? PresentationRowID : Convert.ToString( row["PresentationRowID"].ToString() ); }catch{}
		}

		private void AssignSlideName(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("SlideName") )
				return;
			// DBNull keeps the current SlideName rather than clearing it. An instance reused
			// across rows can therefore keep a slide name from an earlier row.
			try{ SlideName = row["SlideName"] == System.DBNull.Value? SlideName : Convert.ToString( row["SlideName"].ToString() ); }catch{}
		}

		private void AssignSortOrder(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("SortOrder") )
				return;
			// SortOrder, QuestionType and QuestionSubType use Convert.ToInt16, so only -32768 to
			// 32767 fit. A stored 40000 throws OverflowException, is swallowed, and the property
			// keeps its old value.
			try{ SortOrder = row["SortOrder"] == System.DBNull.Value? SortOrder : Convert.ToInt16( row["SortOrder"].ToString() ); }catch{}
		}

		private void AssignQuestionType(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionType") )
				return;
			try{ QuestionType = row["QuestionType"] == System.DBNull.Value? QuestionType : Convert.ToInt16( row["QuestionType"].ToString() ); }catch{}
		}

		private void AssignQuestionSubType(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionSubType") )
				return;
			try{ QuestionSubType = row["QuestionSubType"] == System.DBNull.Value? QuestionSubType : Convert.ToInt16( row["QuestionSubType"].ToString() ); }catch{}
		}

		private void AssignTimerType(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("TimerType") )
				return;
			// TimerType is a byte, so anything outside 0 to 255, or text with a fraction such as
			// "1.5", fails to convert and leaves the current value.
			try{ this.TimerType = row["TimerType"] == System.DBNull.Value? this.TimerType : Convert.ToByte( row["TimerType"].ToString() ); }catch{}
		}

		private void AssignTimeInSecond(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("TimeInSecond") )
				return;
			// TimeInSecond converts through Convert.ToInt32. For example, a stored 90 becomes "90"
			// and then 90, while DBNull keeps the value already set.
			try{ TimeInSecond = row["TimeInSecond"] == System.DBNull.Value? TimeInSecond : Convert.ToInt32( row["TimeInSecond"].ToString() ); }catch{}
		}

		private void AssignQuestionGroupName(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionGroupName") )
				return;
			try{ QuestionGroupName = row["QuestionGroupName"] == System.DBNull.Value? QuestionGroupName : Convert.ToString( row["QuestionGroupName"].ToString() ); }catch{}
		}

		private void AssignCurrTimes(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("CurrTimes") )
				return;
			// CurrTimes and SyncStatus are bytes as well, so out-of-range values are dropped
			// silently, just as for TimerType.
			try{ CurrTimes = row["CurrTimes"] == System.DBNull.Value? CurrTimes : Convert.ToByte( row["CurrTimes"].ToString() ); }catch{}
		}

		private void AssignPlayCounter(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("PlayCounter") )
				return;
			// PlayCounter accepts any int. A value beyond int.MaxValue in the source column
			// overflows in Convert.ToInt32, the exception is discarded, and the prior count stays.
			try{ PlayCounter = row["PlayCounter"] == System.DBNull.Value? PlayCounter : Convert.ToInt32( row["PlayCounter"].ToString() ); }catch{}
		}

		private void AssignSyncStatus(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("SyncStatus") )
				return;
			try{ SyncStatus = row["SyncStatus"] == System.DBNull.Value? SyncStatus : Convert.ToByte( row["SyncStatus"].ToString() ); }catch{}
		}

		private void AssignQuestionTime(System.Data.DataRow row) {
			if ( row == null || row.Table == null || !row.Table.Columns.Contains("QuestionTime") )
				return;
			// QuestionTime stays as text. If the column holds a DateTime, its ToString form
			// follows the current culture's format, so the stored string depends on the culture at
			// load time.
			try{ QuestionTime = row["QuestionTime"] == System.DBNull.Value? QuestionTime : Convert.ToString( row["QuestionTime"].ToString() ); }catch{}
		}

		#endregion
				
		#region Assign From DataRow function

		/// <summary>
		/// A null row, or a row with no owning table, returns before any helper runs. The fourteen
		/// helpers share nothing but the instance's own properties, and each catches its own
		/// conversion errors, so a failure in one column never stops the columns after it.
		/// </summary>
		public void Assign(System.Data.DataRow row) {
			if ( row == null || row.Table == null )
				return;

			AssignQuestionID( row );
			AssignQuestionRowID( row );
			AssignPresentationRowID( row );
			AssignSlideName( row );
			AssignSortOrder( row );
			AssignQuestionType( row );
			AssignQuestionSubType( row );
			AssignTimerType( row );
			AssignTimeInSecond( row );
			AssignQuestionGroupName( row );
			AssignCurrTimes( row );
			AssignPlayCounter( row );
			AssignSyncStatus( row );
			AssignQuestionTime( row );
		}
		
		#endregion
	}
}
