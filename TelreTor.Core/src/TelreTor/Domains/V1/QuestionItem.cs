using System;
using System.ComponentModel;

using SysLib.ORM;
using SysLib.Design;

namespace TelreTor.Domains.V1
{
	/// <summary>
	/// Question item of a v1.7 database (.mcdb), read only to convert it: the shape (ControlName)
	/// and paragraph (ParagraphLineIndex) it marks on the slide.
	/// </summary>
	[AutoImplement(), TableName("QuestionItem")]
	public abstract class QuestionItem
	{
		///<summary>
		///Get/Set ItemID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		///</summary>
		[ColumnName("ItemID"), Category("Members"), Description("Get/Set ItemID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement()]
		public abstract System.Int32 ItemID{get; set;}

		///<summary>
		///Get/Set ItemRowID.
		///</summary>
		[ColumnName("ItemRowID"), Category("Members"), Description("Get/Set ItemRowID."), AutoImplement()]
		public abstract System.String ItemRowID{get; set;}

		///<summary>
		///Get/Set QuestionRowID.
		///</summary>
		[ColumnName("QuestionRowID"), Category("Members"), Description("Get/Set QuestionRowID."), AutoImplement()]
		public abstract System.String QuestionRowID{get; set;}

		///<summary>
		///Get/Set ControlName.
		///</summary>
		[ColumnName("ControlName"), Category("Members"), Description("Get/Set ControlName."), AutoImplement()]
		public abstract System.String ControlName{get; set;}

		///<summary>
		///Get/Set ParagraphLineIndex.
		///</summary>
		[ColumnName("ParagraphLineIndex"), Category("Members"), Description("Get/Set ParagraphLineIndex."), AutoImplement()]
		public abstract System.Int16 ParagraphLineIndex{get; set;}

		///<summary>
		///Get/Set DisplayText.
		///</summary>
		[ColumnName("DisplayText"), Category("Members"), Description("Get/Set DisplayText."), AutoImplement()]
		public abstract System.String DisplayText{get; set;}

		///<summary>
		///Get/Set ItemType.
		///</summary>
		[ColumnName("ItemType"), Category("Members"), Description("Get/Set ItemType."), AutoImplement()]
		public abstract System.Int16 ItemType{get; set;}

		///<summary>
		///Get/Set ChoiceValue.
		///</summary>
		[ColumnName("ChoiceValue"), Category("Members"), Description("Get/Set ChoiceValue."), AutoImplement()]
		public abstract System.Int32 ChoiceValue{get; set;}

		///<summary>
		///Get/Set SortOrder.
		///</summary>
		[ColumnName("SortOrder"), Category("Members"), Description("Get/Set SortOrder."), AutoImplement()]
		public abstract System.Int16 SortOrder{get; set;}

		#region Constructors

		///<summary>
		///class constructor.
		///</summary>
		public QuestionItem() {}

		///<summary>
		///class destructor.
		///</summary>
		~QuestionItem() {}

		#endregion //Constructors

	} // End Of Domain.

} // End Of Namespace
