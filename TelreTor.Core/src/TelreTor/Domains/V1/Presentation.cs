/*
 * Loads one row of the Presentation table into an abstract record and gives it identity based on
 * its file path. Assign follows the same per-column pattern as the other domain records: skip
 * missing columns, keep values on DBNull, cast directly and swallow failures. Equals and
 * GetHashCode both rest only on the PPTFullFileName text, so two records pointing at the same path
 * compare equal whatever their IDs. IsFileExists checks that path on disk at each read.
 */
using System;
using System.ComponentModel;
using System.Data;

using SysLib.ORM;
using SysLib.Design;

namespace TelreTor.Domains.V1
{
	[AutoImplement(), TableName("Presentation")]
	public abstract class Presentation
	{
		///<summary>
		///Get/Set PresentationID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		///</summary>
		[ColumnName("PresentationID"), Category("Members"), Description("Get/Set PresentationID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement()]
		public abstract System.Int32 PresentationID{get; set;}

        [ColumnName("PPTFullFileName"), Category("Members"), Description("Get/Set PPTFullFileName."), AutoImplement()]
        public abstract System.String PPTFullFileName { get; set; }

		///<summary>
		///Get/Set PresentationRowID.
		///</summary>
		[ColumnName("PresentationRowID"), Category("Members"), Description("Get/Set PresentationRowID."), AutoImplement()]
		public abstract System.String PresentationRowID{get; set;}

		///<summary>
		///Get/Set SortOrder.
		///</summary>
		[ColumnName("SortOrder"), Category("Members"), Description("Get/Set SortOrder."), AutoImplement()]
		public abstract System.Int16 SortOrder{get; set;}

		#region Constructors

		///<summary>
		///class constructor.
		///</summary>
		public Presentation() {}

		///<summary>
		///class destructor.
		///</summary>
		~Presentation() {}

		#endregion //Constructors

		#region Helper Methods

		private void AssignPresentationID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("PresentationID"))
				return;

			try {
				PresentationID = (row["PresentationID"] == System.DBNull.Value) ? PresentationID : (System.Int32)row["PresentationID"];
			} catch {}
		}

        private void AssignPPTFullFileName(DataRow row)
        {
            if (row == null || row.Table == null || !row.Table.Columns.Contains("PPTFullFileName"))
                return;

            try
            {
                PPTFullFileName = (row["PPTFullFileName"] == System.DBNull.Value) ? PPTFullFileName : (System.String)row["PPTFullFileName"];
            }
            catch { }
        }

		private void AssignPresentationRowID(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("PresentationRowID"))
				return;

			try {
				PresentationRowID = (row["PresentationRowID"] == System.DBNull.Value) ? PresentationRowID : (System.String)row["PresentationRowID"];
			} catch {}
		}

		private void AssignSortOrder(DataRow row)
		{
			if (row == null || row.Table == null || !row.Table.Columns.Contains("SortOrder"))
				return;

			try {
				// The cast needs a boxed Int16; a SortOrder column read as Int32 throws, and
				// SortOrder keeps its value.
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
			if (row == null || row.Table == null)
				return;

			AssignPresentationID(row);
            AssignPPTFullFileName(row);
			AssignPresentationRowID(row);
			AssignSortOrder(row);
		}

		#endregion //Public Methods

        public override bool Equals(object obj)
        {
            // Equality is decided by hash code alone, which GetHashCode derives from the file
            // path.
            return obj != null && obj.GetHashCode() == this.GetHashCode();
        }

        public override int GetHashCode()
        {
            // Formatting through "{0}" turns a null path into the empty string, so null and empty
            // paths hash, and therefore compare, alike.
            return string.Format("{0}", this.PPTFullFileName).GetHashCode();
        }

        public bool IsFileExists
        {
            get
            {
                // An empty path returns false without touching the disk. A null path passes this
                // test, but File.Exists returns false for null, so the result is also false.
                if (PPTFullFileName == string.Empty)
                    return false;

                // Runs a file-system check on every read, so the result can change between calls
                // as files appear or vanish.
                return System.IO.File.Exists(PPTFullFileName);
            }

        }
    } // End Of Domain.

} // End Of Namespace
