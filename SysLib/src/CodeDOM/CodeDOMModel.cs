using System;
using System.CodeDom;
using Microsoft.CSharp;
using Microsoft.VisualBasic;

namespace SysLib.CodeDOM
{
	#region Abstraction Types
	/// <summary>
	/// Provider Code DOM Language Type specification.
	/// </summary>
	public enum NETCodeProvider
	{
		/// <summary>
		/// C# Language
		/// </summary>
		CSharp,
		/// <summary>
		/// Visual Basic .NET Language
		/// </summary>		
		VBNet
	}
	/// <summary>
	/// Abstract of NET Property Access.
	/// </summary>
	public enum NETPropertyMode
	{
		/// <summary>
		/// Read-Only Property
		/// </summary>
		ReadOnly,
		/// <summary>
		/// Read-Write able Property
		/// </summary>
		ReadWrite
	}
	/// <summary>
	/// Class Type
	/// </summary>
	public enum TypeAccess
	{
		/// <summary>
		/// private
		/// </summary>
		Private = 1,
		/// <summary>
		/// internal
		/// </summary>
		Internal = 2,
		/// <summary>
		/// protected
		/// </summary>
		Protected = 3,
		/// <summary>
		/// protected internal
		/// </summary>
		ProtectedInternal = 4,
		/// <summary>
		/// public
		/// </summary>
		Public = 5,
	}
	/// <summary>
	/// Access Modifier
	/// </summary>
	public enum MemberAccess
	{
		/// <summary>
		/// private
		/// </summary>
		Private = 1,
		/// <summary>
		/// internal
		/// </summary>
		Internal = 2,
		/// <summary>
		/// protected
		/// </summary>
		Protected = 3,
		/// <summary>
		/// protected internal
		/// </summary>
		ProtectedInternal = 4,
		/// <summary>
		/// public
		/// </summary>
		Public = 5,
	}
	/// <summary>
	/// Member modifier
	/// </summary>
	public enum MemberModifier
	{
		/// <summary>
		/// no modifier
		/// </summary>
		None,
		/// <summary>
		/// new type
		/// </summary>
		New,
		/// <summary>
		/// virtual
		/// </summary>
		Virtual,
		/// <summary>
		/// override
		/// </summary>
		Override,
		/// <summary>
		/// abstract
		/// </summary>	
		Abstract,
		/// <summary>
		/// static
		/// </summary>
		Static
	}
	/// <summary>
	/// Class Modifier
	/// </summary>
	public enum ClassModifier
	{
		/// <summary>
		/// Normal Method
		/// </summary>
		Default = 1,
		/// <summary>
		/// sealed
		/// </summary>
		Sealed = 2,
		/// <summary>
		/// abstract type.
		/// </summary>
		Abstract = 3
	}
	/// <summary>
	/// Constructor init type.
	/// </summary>
	public enum ConstructorInitMode
	{
		/// <summary>
		/// nothing type
		/// </summary>
		None = 0,
		/// <summary>
		/// base
		/// </summary>
		Base = 1,
		/// <summary>
		/// this
		/// </summary>
		This = 2
	}
	#endregion
}
