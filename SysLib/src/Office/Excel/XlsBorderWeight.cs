/*
 * Border weights named after Excel constants; xlMedium is the negative value -4138.
 */
namespace SysLib.Office.Excel
{
	public enum XlsBorderWeight
	{
		xlHairline	= 1,
		xlMedium	= -4138,
		xlThick		= 4,
		xlThin		= 2,
	}
}
