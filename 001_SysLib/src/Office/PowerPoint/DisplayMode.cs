namespace SysLib.Office.PowerPoint
{
	/// <summary>
	/// None is 0 and is the default of an unset field.
	/// </summary>
	public enum DisplayMode
	{
		None,
		Design,
		Presentation,
	}
}
