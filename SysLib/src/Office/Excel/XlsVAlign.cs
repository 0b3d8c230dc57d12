/*
 * Vertical cell alignment values named after Excel constants; every one of them is negative.
 */
namespace SysLib.Office.Excel
{
	public enum XlsVAlign
	{
		xlVAlignBottom			= -4107,
		xlVAlignCenter			= -4108,
		xlVAlignDistributed		= -4117,
		xlVAlignJustify			= -4130,
		xlVAlignTop				= -4160,
	}
}
