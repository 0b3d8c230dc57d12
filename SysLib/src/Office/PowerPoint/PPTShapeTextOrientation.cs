/*
 * Text orientations named after Office constants. The real orientations are numbered 1 to 6, and
 * -2 is kept for a mixed orientation.
 */
namespace SysLib.Office.PowerPoint
{
	public enum PPTShapeTextOrientation
	{
		msoTextOrientationHorizontal					= 1,
		msoTextOrientationUpward						= 2,
		msoTextOrientationDownward						= 3,
		msoTextOrientationVerticalFarEast				= 4,
		msoTextOrientationVertical						= 5,
		msoTextOrientationHorizontalRotatedFarEast		= 6,
		msoTextOrientationMixed							= -2
	}
}
