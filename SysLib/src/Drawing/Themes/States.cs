namespace SysLib.Drawing.Themes
{
	/// <summary>
	/// The state a themed control is painted in.
	/// </summary>
	public enum States
	{
		Normal,
		Disabled,
		Focused,
		MouseDown,
		MouseOver
	}
}
