using System;
using System.ComponentModel;

using SysLib.ORM;
using SysLib.Design;

namespace TelreTor.Domains.V1
{
	/// <summary>
	/// Register entry of a v1.7 database (.mcdb), read only to convert it.
	/// </summary>
	[AutoImplement(), TableName("Register")]
	public abstract class Register
	{
		///<summary>
		///Get/Set RegisterID.(note: column information [Key][NOT NULL][AUTONUMBER] )
		///</summary>
		[ColumnName("RegisterID"), Category("Members"), Description("Get/Set RegisterID.(note: column information [Key][NOT NULL][AUTONUMBER] )"), GenerateMethod(MethodCall.AfterInsert, "CurrentIdentityValue"), AutoImplement()]
		public abstract System.Int32 RegisterID{get; set;}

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
		///Get/Set CardID.
		///</summary>
		[ColumnName("CardID"), Category("Members"), Description("Get/Set CardID."), AutoImplement()]
		public abstract System.String CardID{get; set;}

		///<summary>
		///Get/Set Gender.
		///</summary>
		[ColumnName("Gender"), Category("Members"), Description("Get/Set Gender."), AutoImplement()]
		public abstract System.Byte Gender{get; set;}

		///<summary>
		///Get/Set FullName.
		///</summary>
		[ColumnName("FullName"), Category("Members"), Description("Get/Set FullName."), AutoImplement()]
		public abstract System.String FullName{get; set;}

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
		public Register() {}

		///<summary>
		///class destructor.
		///</summary>
		~Register() {}

		#endregion //Constructors

	} // End Of Domain.

} // End Of Namespace
