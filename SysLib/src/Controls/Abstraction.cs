using System;

namespace SysLib.Controls
{
	/// <summary>
	/// File Dialog Type
	/// </summary>
	public enum FileDialogType
	{
		/// <summary>
		/// OpenFile Dialog
		/// </summary>
		OpenFileDialog, 
		
		/// <summary>
		/// SaveFile Dialog
		/// </summary>
		SaveFileDialog
	}

	/// <summary>
	/// Hit Test Result
	/// </summary>
	public enum HitTestResult 
	{
		/// <summary>
		/// Close Button
		/// </summary>
		CloseButton,
		/// <summary>
		/// Menu Glyph
		/// </summary>
		MenuGlyph,
		/// <summary>
		/// Tab Item
		/// </summary>
		TabItem,
		/// <summary>
		/// None
		/// </summary>
		None
	}

	/// <summary>
	/// Label Style
	/// </summary>
	public enum LabelStyle
	{
		/// <summary>
		/// Normal
		/// </summary>
		Normal, 
		
		/// <summary>
		/// Type Name
		/// </summary>
		TypeName, 
		
		/// <summary>
		/// Ellipsis
		/// </summary>
		Ellipsis
	}

	/// <summary>
	/// Vertical and Horizontal
	/// </summary>
	public enum ProgressDirection
	{
		/// <summary>
		/// Top-Down
		/// </summary>
		Vertical,
		/// <summary>
		/// Left-Eright
		/// </summary>
		Horizontal
	}

	/// <summary>
	/// TabEx Change Type
	/// </summary>
	public enum TabExItemChangeTypes
	{
		/// <summary>
		/// Add
		/// </summary>
		Added, 
		
		/// <summary>
		/// Remove
		/// </summary>
		Removed, 
		
		/// <summary>
		/// Change
		/// </summary>
		Changed, 
		
		/// <summary>
		/// selection change
		/// </summary>
		SelectionChanged
	}

	/// <summary>
	/// Theme Types
	/// </summary>
	public enum ThemeTypes
	{
		/// <summary>
		/// WindowsXP style, it will follow your system setting.
		/// </summary>
		WindowsXP,
		/// <summary>
		/// Office 2000 style
		/// </summary>
		Office2000,
		/// <summary>
		/// Office 2003 style
		/// </summary>
		Office2003
	}

	/// <summary>
	/// Visual Style
	/// </summary>
	public enum VisualStyles
	{
		/// <summary>
		/// Mozilla Style, Surrounded with round triangle
		/// </summary>
		Mozilla, 
		
		/// <summary>
		/// XPe, Surrounded with flat line
		/// </summary>
		XP, 
		
		/// <summary>
		/// Win9x, Surrounded with 3D shadow
		/// </summary>
		Win9x, 
		
		/// <summary>
		/// two dots surrounded like Win9x
		/// </summary>
		DoubleDots, 
		
		/// <summary>
		/// two lines surrounded like Win9x
		/// </summary>
		Lines
	}
}
