/*
 * Excel SaveAs access modes: no change, shared or exclusive, numbered 1 to 3.
 */
namespace SysLib.Office.Excel
{
	public enum XlsSaveAsAccessMode
	{
		xlNoChange	= 1,
		xlShared	= 2,
		xlExclusive = 3,
	}
}
