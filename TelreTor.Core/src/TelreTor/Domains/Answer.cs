using System;
using System.ComponentModel;

using SysLib.ORM;
using SysLib.Design;

namespace TelreTor.Domains
{
    /// <summary>
    /// Answer of one register entry to one question in one answer round (AnswerNo).
    /// </summary>
    [AutoImplement, TableName("Answer")]
    public abstract class Answer
    {
		[Category("Members"), Description("Get/Set AnswerID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), ColumnName("AnswerID"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement]
		public abstract int AnswerID { get; set; }

		[Category("Members"), Description("Get/Set QuestionRowID."), ColumnName("QuestionRowID"), AutoImplement]
		public abstract string QuestionRowID { get; set; }

		[Category("Members"), Description("Get/Set RegisterRowID."), ColumnName("RegisterRowID"), AutoImplement]
		public abstract string RegisterRowID { get; set; }

		[Category("Members"), Description("Get/Set AnswerNo."), ColumnName("AnswerNo"), AutoImplement]
		public abstract int AnswerNo { get; set; }

		[Category("Members"), Description("Get/Set AnswerValue."), ColumnName("AnswerValue"), AutoImplement]
		public abstract decimal AnswerValue { get; set; }

		[Category("Members"), Description("Get/Set AnswerDateTime."), ColumnName("AnswerDateTime"), AutoImplement]
		public abstract string AnswerDateTime { get; set; }

		[Category("Members"), Description("Get/Set Difftime."), ColumnName("Difftime"), AutoImplement]
		public abstract string Difftime { get; set; }

		[Category("Members"), Description("Get/Set LastUpdated."), ColumnName("LastUpdated"), AutoImplement]
		public abstract DateTime LastUpdated { get; set; }

		public Answer() {
		}

		~Answer() {
		}
    }
}
