/*
 * PowerPoint placeholder kinds, declared out of numeric order. The real kinds fill 1 to 16 with no
 * gaps; ppPlaceholderNone is -99 and ppPlaceholderMixed is -2, so both fall outside that range.
 */
namespace SysLib.Office.PowerPoint
{
	public enum PPTPlaceholderType
	{
		ppPlaceholderNone				= -99,
		ppPlaceholderBody				= 2,
		ppPlaceholderCenterTitle		= 3,
		ppPlaceholderSubtitle			= 4,
		ppPlaceholderVerticalTitle		= 5,
		ppPlaceholderTitle				= 1,
		ppPlaceholderVerticalBody		= 6,
		ppPlaceholderBitmap				= 9,
		ppPlaceholderChart				= 8,
		ppPlaceholderDate				= 16,
		ppPlaceholderFooter				= 15,
		ppPlaceholderHeader				= 14,
		ppPlaceholderMediaClip			= 10,
		ppPlaceholderObject				= 7,
		ppPlaceholderOrgChart			= 11,
		ppPlaceholderSlideNumber		= 13,
		ppPlaceholderTable				= 12,
		ppPlaceholderMixed				= -2
	}
}
