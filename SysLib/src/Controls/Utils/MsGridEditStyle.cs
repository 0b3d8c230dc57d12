namespace SysLib.Controls.Utils
{
	/// <summary>
	/// MsGrid Edit Style
	/// </summary>
	public enum MsGridEditStyle
	{
		/// <summary>
		/// Editable
		/// </summary>
		Editable, 
		/// <summary>
		/// Readonly
		/// </summary>
		Readonly
	}
}
