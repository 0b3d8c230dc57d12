namespace TelreTor.Networks
{
	/// <summary>
	/// Gender a student sends when registering, by number (the receiver's numbering).
	/// </summary>
	public enum Gender
	{
		None = 0,
		Male = 1,
		Mrs = 2,
		Female = 3,
	}
}
