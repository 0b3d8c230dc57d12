using System;

namespace SysLib.Drawing
{
	/// <summary>
	/// The corners of a rectangle that RoundRectPath rounds; they combine as flags.
	/// </summary>
	[Flags]
	public enum RoundConners
	{
		None = 0,
		LeftTop = 1,
		RightTop = 2,
		LeftBottom = 4,
		RightBottom = 8
	}
}
