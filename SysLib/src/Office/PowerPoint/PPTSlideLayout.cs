/*
 * Slide layouts; only the blank layout, value 12, is defined here.
 */
namespace SysLib.Office.PowerPoint
{
	public enum PPTSlideLayout
	{
		ppLayoutBlank = 12,
	}
}
