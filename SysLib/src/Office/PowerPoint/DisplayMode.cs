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
		/// <summary>
		/// PowerPoint is not there, or has no presentation open.
		/// </summary>
		NoPPT,
	}
}
